<%@ Page Language="C#" Inherits="LordeRia.password" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<input type="hidden" id="hidSysUserID1" runat="server" /><input type="hidden" id="hidFirstName1" runat="server" /><input type="hidden" id="hidLastName1" runat="server" />
<asp:Table ID="tblSysUser1" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblParagraph1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary1" runat="server" /><asp:ValidationSummary ID="validationsummary2" runat="server" ShowSummary="false" ShowMessageBox="true" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="tblSysUser3" runat="server">
<asp:TableRow><asp:TableCell>New password:</asp:TableCell><asp:TableCell><asp:TextBox ID="txtPassword1" runat="server" TextMode="Password" MaxLength="50" />
<asp:RequiredFieldValidator ID="vpassword1" runat="server" ControlToValidate="txtPassword1" Display="None" ErrorMessage="Enter the new password." />
<asp:CustomValidator ID="vcustconfirmpassword1" runat="server" ControlToValidate="txtPassword1" Display="None" OnServerValidate="CheckPasswordLength" ErrorMessage="The password must have at least 8 characters." />
<asp:CustomValidator ID="vcustconfirmpassword2" runat="server" ControlToValidate="txtPassword1" Display="None" OnServerValidate="CheckPasswordComplexity" ErrorMessage="The password must have a lower-case letter, an upper-case letter and a digit." /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell>Confirm password:</asp:TableCell><asp:TableCell><asp:TextBox ID="txtConfirmPassword1" runat="server" TextMode="Password" MaxLength="50" />
<asp:RequiredFieldValidator ID="vconfirmpassword1" runat="server" ControlToValidate="txtConfirmPassword1" Display="None" ErrorMessage="Confirm the new password." />
<asp:CompareValidator ID="vregxconfirmpassword1" runat="server" ControlToValidate="txtConfirmPassword1" ControlToCompare="txtPassword1" Display="None" ErrorMessage="The passwords do not match." /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="tblSysUser4" runat="server">
<asp:TableRow><asp:TableCell><asp:Button ID="btnSubmit1" runat="server" Text="Change Password" OnClick="btnSubmit1_Click" /> <asp:Button ID="btnCancel1" runat="server" Text="Cancel" OnClick="btnCancel1_Click" CausesValidation="false" /></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Content>
