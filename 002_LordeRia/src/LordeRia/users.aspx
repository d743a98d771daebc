<%@ Page Language="C#" Inherits="LordeRia.users" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Table ID="Table1" runat="server"><asp:TableRow><asp:TableCell><asp:Label ID="lblUsersDesc1" runat="server" /></asp:TableCell></asp:TableRow></asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell ColumnSpan="2"><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblLastName1" runat="server" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtLastName1" runat="server" MaxLength="50" />
<asp:RegularExpressionValidator ID="vregxlastname1" runat="server" ControlToValidate="txtLastName1" Display="None" ValidationExpression="[\w .,'-]{0,50}" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtLastName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblUserName1" runat="server" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtUserName1" runat="server" MaxLength="50" />
<asp:RegularExpressionValidator ID="vregxusername1" runat="server" ControlToValidate="txtUserName1" Display="None" ValidationExpression="[\w.@-]{0,50}" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete2" runat="server" TargetControlID="txtUserName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell ColumnSpan="2"><asp:Button ID="btnSearch1" runat="server" OnClick="btnSearch1_Click" /><asp:Label ID="lblSpacer1" runat="server" Text=" " /><asp:Button ID="btnAdd1" runat="server" OnClick="btnAdd1_Click" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table3" runat="server" />
<asp:Table ID="tblLinks" runat="server"><asp:TableRow><asp:TableCell><asp:LinkButton ID="lnkPrevious" runat="server" OnCommand="ChangePage" CommandArgument="Previous" CausesValidation="false" /><asp:Label ID="lblSpacer2" runat="server" Text=" " /><asp:LinkButton ID="lnkNext" runat="server" OnCommand="ChangePage" CommandArgument="Next" CausesValidation="false" /></asp:TableCell></asp:TableRow></asp:Table>
<asp:GridView ID="gvUsers1" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gvUsers1_Sorting" OnRowDataBound="gvUsers1_RowDataBound">
<Columns>
<asp:BoundField DataField="strUserName" SortExpression="strUserName" />
<asp:BoundField DataField="strFirstName" SortExpression="strFirstName" />
<asp:BoundField DataField="strLastName" SortExpression="strLastName" />
<asp:BoundField DataField="intIsSystemAdmin" SortExpression="intIsSystemAdmin" />
<asp:TemplateField />
</Columns>
</asp:GridView>
</asp:Content>
