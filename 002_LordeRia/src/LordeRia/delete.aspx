<%@ Page Language="C#" Inherits="LordeRia.delete" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<input type="hidden" id="hidID1" runat="server" /><input type="hidden" id="hidName1" runat="server" /><input type="hidden" id="hidLastName1" runat="server" /><input type="hidden" id="hidType1" runat="server" />
<asp:Table ID="tblSysUser1" runat="server">
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblParagraph1" runat="server" />
<asp:CustomValidator ID="vcustID1" runat="server" OnServerValidate="CheckCanDelete" Display="None" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="tblSysUser4" runat="server">
<asp:TableRow><asp:TableCell><asp:Button ID="btnSubmit1" runat="server" OnClick="btnSubmit1_Click" /> <asp:Button ID="btnCancel1" runat="server" OnClick="btnCancel1_Click" CausesValidation="false" /></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Content>
