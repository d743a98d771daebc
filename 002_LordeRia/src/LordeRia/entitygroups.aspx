<%@ Page Language="C#" Inherits="LordeRia.entitygroups" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="Panel1" runat="server" DefaultButton="btnSearch1">
<asp:Table ID="Table1" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntityGroupsDesc1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:TextBox ID="txtEntityGroupName1" runat="server" MaxLength="50" /> <asp:Button ID="btnSearch1" runat="server" OnClick="btnSearch1_Click" /><asp:Label ID="lblSpacer1" runat="server" Text=" " /><asp:Button ID="btnAdd1" runat="server" OnClick="btnAdd1_Click" CausesValidation="false" />
<asp:RegularExpressionValidator ID="vregxentitygroupname1" runat="server" ControlToValidate="txtEntityGroupName1" ValidationExpression="^[\w .&'()-]{0,50}$" Display="None" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtEntityGroupName1" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:LinkButton ID="lnkPrevious" runat="server" CommandArgument="Previous" OnCommand="ChangePage" CausesValidation="false" /><asp:Label ID="lblSpacer2" runat="server" Text=" " /><asp:LinkButton ID="lnkNext" runat="server" CommandArgument="Next" OnCommand="ChangePage" CausesValidation="false" />
<asp:GridView ID="gvEntityGroups1" runat="server" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true" PagerSettings-Visible="false" OnRowDataBound="gvEntityGroups1_RowDataBound" OnSorting="gvEntityGroups1_Sorting">
<Columns><asp:BoundField DataField="strEntityGroupName" SortExpression="strEntityGroupName" /><asp:TemplateField /></Columns>
</asp:GridView>
<asp:Table ID="Table3" runat="server" />
</asp:Panel>
</asp:Content>
