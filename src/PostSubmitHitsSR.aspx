<%@ Page Language="C#" Inherits="Welririx.HITS.PostSubmitHitsSR" %>
<html><body><form runat="server">
<w:NavigationBar ID="NavigationBar1" runat="server" />
<w:GroupBox ID="GroupBox1" runat="server">
<w:Label ID="Label1" runat="server" Text="Service request" />
<w:Label ID="lbServReqNo" runat="server" />
<w:Label ID="lbMessage" runat="server" />
<w:SubProcessBox ID="SummarySubProcessBox" runat="server" />
<w:TextTemplate ID="TextTemplate1" runat="server" />
</w:GroupBox>
</form></body></html>
