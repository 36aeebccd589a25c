<%@ Control Language="C#" Inherits="Welririx.HITS.PTReleaseNote" %>
Release notes by <w:EditBox ID="EBReleaseNoteBy" runat="server" />
<w:Grid ID="Grid1" runat="server" />
