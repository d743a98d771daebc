<%@ Page Language="C#" Inherits="LordeRia.usergroups" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="Panel1" runat="server">
<asp:Table ID="Table1" runat="server"><asp:TableRow><asp:TableCell><asp:Label ID="lblUserGroupsDesc1" runat="server" /></asp:TableCell></asp:TableRow></asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:TextBox ID="txtUserGroupName1" runat="server" MaxLength="50" />
<asp:RegularExpressionValidator ID="vregxusergroupname1" runat="server" ControlToValidate="txtUserGroupName1" Display="None" ValidationExpression="[\w .,'&()-]{0,50}" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtUserGroupName1" />
<asp:Button ID="btnSearch1" runat="server" OnClick="btnSearch1_Click" /><asp:Label ID="lblSpacer1" runat="server" Text=" " /><asp:Button ID="btnAdd1" runat="server" OnClick="btnAdd1_Click" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table3" runat="server" />
<asp:LinkButton ID="lnkPrevious" runat="server" OnCommand="ChangePage" CommandArgument="Previous" CausesValidation="false" /><asp:Label ID="lblSpacer2" runat="server" Text=" " /><asp:LinkButton ID="lnkNext" runat="server" OnCommand="ChangePage" CommandArgument="Next" CausesValidation="false" />
<asp:GridView ID="gvUserGroups1" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gvUserGroups1_Sorting" OnRowDataBound="gvUserGroups1_RowDataBound">
<Columns>
<asp:TemplateField />
<asp:BoundField DataField="strUserGroupName" SortExpression="strUserGroupName" />
<asp:TemplateField />
<asp:BoundField DataField="totalUsers" />
<asp:TemplateField />
<asp:TemplateField />
</Columns>
</asp:GridView>
</asp:Panel>
</asp:Content>
