<%@ Page Language="C#" Inherits="LordeRia.entities" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="Panel1" runat="server" DefaultButton="btnSearch1">
<asp:Table ID="Table1" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntitiesDesc1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:TextBox ID="txtEntityName1" runat="server" MaxLength="150" />
<asp:Button ID="btnSearch1" runat="server" OnClick="btnSearch1_Click" /><asp:Label ID="lblSpacer1" runat="server" Text=" " />
<asp:Button ID="btnAdd1" runat="server" OnClick="btnAdd1_Click" CausesValidation="false" />
<asp:RegularExpressionValidator ID="vregxentityname1" runat="server" ControlToValidate="txtEntityName1" ValidationExpression="^[\w .,'&amp;()/-]{1,150}$" Display="None" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtEntityName1" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table3" runat="server">
<asp:TableRow><asp:TableCell><asp:LinkButton ID="lnkPrevious" runat="server" CommandArgument="Previous" OnCommand="ChangePage" CausesValidation="false" /><asp:Label ID="lblSpacer2" runat="server" Text=" " /><asp:LinkButton ID="lnkNext" runat="server" CommandArgument="Next" OnCommand="ChangePage" CausesValidation="false" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:GridView ID="gvEntities1" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gvEntities1_Sorting" OnRowDataBound="gvEntities1_RowDataBound">
<Columns>
<asp:BoundField DataField="EntityName" SortExpression="EntityName" />
<asp:BoundField DataField="Description" />
<asp:TemplateField />
</Columns>
</asp:GridView></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Panel>
</asp:Content>
