<%@ Page Language="C#" Inherits="LordeRia.reports" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<input type="hidden" id="hidStartPageNumber1" runat="server" /><input type="hidden" id="hidLastSortColumn1" runat="server" /><input type="hidden" id="hidLastSortDirection1" runat="server" /><input type="hidden" id="hidLastSearchText1" runat="server" />
<asp:Table ID="Table1" runat="server"><asp:TableRow><asp:TableCell><asp:Label ID="lblReportDesc1" runat="server" /></asp:TableCell></asp:TableRow></asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary2" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:TextBox ID="txtReportName1" runat="server" MaxLength="50" /> <asp:Button ID="btnSearch1" runat="server" OnClick="btnSearch1_Click" />
<asp:RegularExpressionValidator ID="vregxreportname1" runat="server" ControlToValidate="txtReportName1" ValidationExpression="^[\w .,'&amp;()/-]{1,50}$" Display="None" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtReportName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:LinkButton ID="lnkPrevious" runat="server" CommandArgument="Previous" OnCommand="ChangePage" CausesValidation="false" /><asp:Label ID="lblSpacer2" runat="server" Text=" " /><asp:LinkButton ID="lnkNext" runat="server" CommandArgument="Next" OnCommand="ChangePage" CausesValidation="false" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:GridView ID="gvReport1" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gvReport1_Sorting" OnRowDataBound="gvReport1_RowDataBound">
<Columns>
<asp:BoundField DataField="ReportName" SortExpression="ReportName" />
<asp:BoundField DataField="Description" SortExpression="Description" />
<asp:TemplateField />
</Columns>
</asp:GridView>
<asp:Table ID="Table3" runat="server" />
</asp:Content>
