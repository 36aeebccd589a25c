<%@ Control Language="C#" Inherits="Welririx.HITS.PTLookUp" %>
<w:NavigationBar ID="NavigationBar1" runat="server" />
<w:GroupBox ID="gbLookup" runat="server">
Request <w:EditBox ID="EBServiceRequestNumber" runat="server" Bind="HITSServiceRequest.ServiceRequestNumber" />
Taken by <w:EditBox ID="EBTakenBy" runat="server" Bind="HITSServiceRequest.TakenBy.EmployeeID" />
Agency <w:EditBox ID="EBAgency" runat="server" Bind="HITSServiceRequest.Agency" />
Priority <w:EditBox ID="EBPriority" runat="server" Bind="HITSServiceRequest.Priority.Code" />
Release priority <w:EditBox ID="EBReleasePriority" runat="server" Bind="HITSServiceRequest.ReleasePriority.Code" />
Responsibility <w:EditBox ID="EBResponsibility" runat="server" Bind="HITSServiceRequest.Responsibility.Code" />
Project <w:EditBox ID="EBProject" runat="server" Bind="HITSServiceRequest.Project.Code" />
Software change <w:EditBox ID="EBSoftwareChange" runat="server" Bind="HITSServiceRequest.SoftwareChange.PrimaryKey" />
System location <w:EditBox ID="EBSystemLocation" runat="server" Bind="HITSServiceRequest.SystemLocation.Code" />
Parent request <w:EditBox ID="EBParentServiceRequest" runat="server" Bind="HITSServiceRequest.ParentServiceRequest" />
<w:SearchRange ID="SearchRange1" runat="server" />
Problem <w:EditBox ID="ebProblem" runat="server" Bind="HITSServiceRequest.Problem.Code" />
Source <w:EditBox ID="ebSource" runat="server" Bind="HITSServiceRequest.HITSSource.Code" />
Fixed by <w:EditBox ID="ebFixedBy" runat="server" Bind="HITSServiceRequest.FixedBy.EmployeeID" />
Fixed on <w:SearchRange ID="srFixedDate" runat="server" Bind="HITSServiceRequest.FixedDateTime" />
Resolution <w:EditBox ID="ebResolution" runat="server" Bind="HITSServiceRequest.Resolution.Code" />
Resolved on <w:SearchRange ID="srResolutionDate" runat="server" Bind="HITSServiceRequest.ResolvedDateTime" />
Inspection type <w:EditBox ID="ebInspType" runat="server" Bind="HITSServiceRequest.InspectionLogs.InspectionType.Code" />
Inspected by <w:EditBox ID="ebInspBy" runat="server" Bind="HITSServiceRequest.InspectionLogs.InspectedBy.EmployeeID" />
Inspected on <w:SearchRange ID="srInspDate" runat="server" Bind="HITSServiceRequest.InspectionLogs.InspectedDateTime" />
Fixed <w:DropDownBox ID="ddbFixed" runat="server">
<w:DropDownItem ID="ddiFixedBoth" runat="server" Text="Both" Value="B" />
<w:DropDownItem ID="ddiFixedYes" runat="server" Text="Yes" Value="Y" />
<w:DropDownItem ID="ddiFixedNo" runat="server" Text="No" Value="N" />
</w:DropDownBox>
Resolved <w:DropDownBox ID="ddbResolved" runat="server">
<w:DropDownItem ID="ddiBoth" runat="server" Text="Both" Value="B" />
<w:DropDownItem ID="ddiYes" runat="server" Text="Yes" Value="Y" />
<w:DropDownItem ID="ddiNo" runat="server" Text="No" Value="N" />
</w:DropDownBox>
Received <w:DropDownBox ID="ddbReceived" runat="server">
<w:DropDownItem runat="server" Text="" Value="" />
<w:DropDownItem runat="server" Text="All" Value="All" />
<w:DropDownItem runat="server" Text="QA" Value="QA" />
<w:DropDownItem runat="server" Text="SE" Value="SE" />
<w:DropDownItem runat="server" Text="Not" Value="Not" />
</w:DropDownBox>
</w:GroupBox>
<w:GroupArea ID="gaComments" runat="server">
Comments <w:EditBox ID="ebComments" runat="server" />
<w:CheckBox ID="cbCaller" runat="server" Text="Caller notes" />
<w:CheckBox ID="cbError" runat="server" Text="Error code" />
<w:CheckBox ID="cbRes" runat="server" Text="Resolution notes" />
<w:CheckBox ID="cbInsp" runat="server" Text="Inspection comments" />
<w:CheckBox ID="cbContains" runat="server" Text="Contains" />
</w:GroupArea>
<w:MenuCommand ID="menuReceive" runat="server" Text="Receive" />
<w:MenuCommand ID="menuAssign" runat="server" Text="Assign" />
<w:MenuCommand ID="menuRecvAssgn" runat="server" Text="Receive and assign" />
<w:MenuCommand ID="menuCommand2" runat="server" />
<w:MenuCommand ID="menuCommand3" runat="server" />
<w:MenuCommand ID="menuCommand4" runat="server" />
<w:Grid ID="Grid1" runat="server">
<w:GridColumn ID="GridColumn" runat="server" Bind="HITSServiceRequest.ServiceRequestNumber" />
<w:GridColumn ID="gcInspLogKey" runat="server" Bind="LSTRECINSP" />
<w:GridColumn ID="gcInspectedBy" runat="server" Bind="FIXEDBY" />
</w:Grid>
