<%@ Page Language="C#" Inherits="LordeRia.login" AutoEventWireup="false" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Table ID="Table1" runat="server">
<asp:TableRow><asp:TableCell ID="valsum" runat="server" ColumnSpan="2"><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell>User name:</asp:TableCell><asp:TableCell><asp:TextBox ID="txtUserName1" runat="server" MaxLength="50" />
<asp:RequiredFieldValidator ID="vUserName1" runat="server" ControlToValidate="txtUserName1" Display="None" />
<asp:RegularExpressionValidator ID="vregxUserName1" runat="server" ControlToValidate="txtUserName1" ValidationExpression="^[A-Za-z0-9_.@-]{1,50}$" Display="None" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell>Password:</asp:TableCell><asp:TableCell><asp:TextBox ID="txtPassword1" runat="server" TextMode="Password" MaxLength="50" />
<asp:RequiredFieldValidator ID="vPassword1" runat="server" ControlToValidate="txtPassword1" Display="None" />
<asp:RegularExpressionValidator ID="vregxPassword1" runat="server" ControlToValidate="txtPassword1" ValidationExpression="^.{1,50}$" Display="None" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell /><asp:TableCell><asp:CheckBox ID="cbxCheckBox1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell /><asp:TableCell><asp:Button ID="btnLogin1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Content>
