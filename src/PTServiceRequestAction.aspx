<%@ Page Language="C#" Inherits="Welririx.HITS.PTServiceRequestAction" %>
<html><body><form runat="server">
<w:NavigationBar ID="NBServiceRequestAction" runat="server" />
<w:GroupBox ID="GroupBox1" runat="server">
<w:Label ID="Label1" runat="server" Text="Log an inspection on the selected requests" />
Type <w:EditBox ID="EBInspectionType" runat="server" Bind="InspectionLog.InspectionType.Code" />
Inspected on <w:EditBox ID="EBInspectedDateTime" runat="server" Bind="InspectionLog.InspectedDateTime" />
Inspected by <w:EditBox ID="EBInspectedBy" runat="server" Bind="InspectionLog.InspectedBy.EmployeeID" />
<w:CheckBox ID="CBShowInspectionNote" runat="server" Text="Show inspection note" />
Comments <w:HTMLComments ID="HTMLCComments" runat="server" TextMode="MultiLine" Bind="InspectionLog.Comments" />
</w:GroupBox>
</form></body></html>
