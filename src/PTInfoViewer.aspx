<%@ Page Language="C#" Inherits="Welririx.HITS.PTInfoViewer" %>
<html><body><form runat="server">
<w:NavigationBar ID="NBPTInfoViewerApplet" runat="server" />
<w:GroupBox ID="GroupBox1" runat="server">
Number <w:EditBox ID="EBServiceRequestNumber" runat="server" Bind="HITSServiceRequest.ServiceRequestNumber" />
Taken by <w:EditBox ID="EBTakenBy" runat="server" Bind="HITSServiceRequest.TakenBy.Name" />
Initiated <w:EditBox ID="EBInitiatedDateTime" runat="server" Bind="HITSServiceRequest.InitiatedDateTime" />
Agency <w:EditBox ID="EBAgency" runat="server" Bind="HITSServiceRequest.Agency" />
Priority <w:EditBox ID="EBPriority" runat="server" Bind="HITSServiceRequest.Priority.Code" />
Release priority <w:EditBox ID="EBReleasePriority" runat="server" Bind="HITSServiceRequest.ReleasePriority.Code" />
Responsibility <w:EditBox ID="EBResponsibility" runat="server" Bind="HITSServiceRequest.Responsibility.Code" />
Project <w:EditBox ID="EBProject" runat="server" Bind="HITSServiceRequest.Project.Code" />
SC# <w:EditBox ID="EBSoftwareChange" runat="server" Bind="HITSServiceRequest.SoftwareChange.PrimaryKey" />
System location <w:EditBox ID="EBSystemLocation" runat="server" Bind="HITSServiceRequest.SystemLocation.Code" />
Parent request <w:EditBox ID="EBParentServiceRequest" runat="server" Bind="HITSServiceRequest.ParentServiceRequest" />
Comments <w:HTMLComments ID="HTMLCComments" runat="server" TextMode="MultiLine" Bind="HITSServiceRequest.Comments" />
</w:GroupBox>
<w:GroupBox ID="GroupBox2" runat="server">
Fixed by <w:EditBox ID="EBFixedBy" runat="server" Bind="HITSServiceRequest.FixedBy.EmployeeID" />
Fixed on <w:EditBox ID="EBFixedDateTime" runat="server" Bind="HITSServiceRequest.FixedDateTime" />
Fix hours <w:EditBox ID="EBFixHours" runat="server" Bind="HITSServiceRequest.FixHours" />
Resolution <w:EditBox ID="EBResolution" runat="server" Bind="HITSServiceRequest.Resolution.Code" />
Resolved on <w:EditBox ID="EBResolvedDateTime" runat="server" Bind="HITSServiceRequest.ResolvedDateTime" />
Resolution notes <w:HTMLComments ID="HTMLCResolutionNotes" runat="server" TextMode="MultiLine" Bind="HITSServiceRequest.ResolutionNotes" />
</w:GroupBox>
Inspection logs <w:Grid ID="GDPTInfoViewerApplet0" runat="server" Bind="InspectionLog" Columns="CustomerInspectionKey,InspectionType.Code,InspectedBy.Name,InspectedDateTime,Comments" />
Release notes <w:Grid ID="Grid1" runat="server" Bind="ServReqRelNote" Columns="ReleaseNoteKey.ReleaseNoteKey,ReleaseNoteKey.Note" />
<w:GroupBox ID="GroupBox3" runat="server">
Child requests <w:Grid ID="GDChildServiceRequest" runat="server" Bind="HITSServiceRequestCollection" Columns="ServiceRequestNumber,Problem.Code,Comments" />
</w:GroupBox>
<w:AttachmentsCtl ID="AttachmentsCtl1" runat="server" />
<w:Button ID="button1" runat="server" Text="Save" />
<w:Button ID="button2" runat="server" Text="Close" />
<w:Button ID="button3" runat="server" Text="Add log" />
<w:Button ID="button4" runat="server" Text="Delete log" />
<w:Button ID="button5" runat="server" Text="Add release notes" />
<w:Button ID="button6" runat="server" Text="Delete release note" />
</form></body></html>
