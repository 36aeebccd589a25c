<%@ Page Language="C#" Inherits="Welririx.HITS.PTInspectionLog" %>
<html><body><form runat="server">
<w:NavigationBar ID="NBPTInspectionLog" runat="server" />
<w:GroupBox ID="GroupBox1" runat="server">
<w:Label ID="Label1" runat="server" Text="Inspection log" />
Type <w:EditBox ID="EBInspectionType" runat="server" Bind="InspectionLog.InspectionType.Code" />
Inspected on <w:EditBox ID="EBInspectedDateTime" runat="server" Bind="InspectionLog.InspectedDateTime" />
Inspected by <w:EditBox ID="EBInspectedBy" runat="server" Bind="InspectionLog.InspectedBy.EmployeeID" />
Comments <w:HTMLComments ID="HTMLCComments" runat="server" TextMode="MultiLine" Bind="InspectionLog.Comments" />
</w:GroupBox>
</form></body></html>
