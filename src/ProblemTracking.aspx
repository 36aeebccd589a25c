<%@ Page Language="C#" Inherits="Welririx.HITS.ProblemTracking" %>
<html><body><form runat="server">
<w:NavigationBar ID="NBProblemTracking" runat="server" />
<w:GroupBox ID="GroupBox1" runat="server">
Agency <w:EditBox ID="EBAgency" runat="server" Bind="HITSServiceRequest.Agency" />
Taken by <w:EditBox ID="EBTakenBy" runat="server" Bind="HITSServiceRequest.TakenBy.EmployeeID" />
Initiated <w:EditBox ID="EBInitiatedDateTime" runat="server" Bind="HITSServiceRequest.InitiatedDateTime" />
Problem <w:EditBox ID="EBProblem" runat="server" Bind="HITSServiceRequest.Problem.Code" />
Priority <w:EditBox ID="EBPriority" runat="server" Bind="HITSServiceRequest.Priority.Code" />
Release priority <w:EditBox ID="EBReleasePriority" runat="server" Bind="HITSServiceRequest.ReleasePriority.Code" />
Responsibility <w:EditBox ID="EBResponsibility" runat="server" Bind="HITSServiceRequest.Responsibility.Code" />
Project <w:EditBox ID="EBProject" runat="server" Bind="HITSServiceRequest.Project.Code" />
SC# <w:EditBox ID="EBSoftwareChange" runat="server" Bind="HITSServiceRequest.SoftwareChange.PrimaryKey" />
System location <w:EditBox ID="EBSystemLocation" runat="server" Bind="HITSServiceRequest.SystemLocation.Code" />
Source <w:EditBox ID="EBHITSSource" runat="server" Bind="HITSServiceRequest.HITSSource.Code" />
Parent request <w:EditBox ID="EBParentLink" runat="server" Bind="HITSServiceRequest.ParentServiceRequest" />
</w:GroupBox>
<w:GroupBox ID="GroupBox2" runat="server">
Comments <w:HTMLComments ID="HTMLCComments" runat="server" TextMode="MultiLine" Bind="HITSServiceRequest.Comments" />
<w:AttachmentsCtl ID="AttachmentsCtl1" runat="server" />
</w:GroupBox>
<w:Button ID="button1" runat="server" Text="Save" />
<w:Button ID="button2" runat="server" Text="Restart" />
<w:Button ID="button3" runat="server" Text="Cancel" />
</form></body></html>
