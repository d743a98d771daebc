<%@ Page Language="C#" Inherits="LordeRia.help" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Table ID="tblInfo" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblIntro1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblContactInfo1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="tblAnswers" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblFileUploadTitle1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblFileDownloadTitle1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntityTitle1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntityGroupTitle1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblUserTitle1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblUserGroupTitle1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblReportTitle1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Content>
