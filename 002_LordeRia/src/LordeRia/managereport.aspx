<%@ Page Language="C#" Inherits="LordeRia.managereport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Table ID="Table1" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblReportDesc1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary1" runat="server" /><asp:ValidationSummary ID="validationsummary2" runat="server" ValidationGroup="Assign" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:TextBox ID="txtReportName1" runat="server" MaxLength="30" /> <asp:Button ID="btnSearch1" runat="server" OnClick="btnSearch1_Click" /><asp:Label ID="lblSpacer1" runat="server" Text=" " /><asp:Button ID="btnAdd1" runat="server" OnClick="btnAdd1_Click" CausesValidation="false" /><asp:Button ID="btnCancel2" runat="server" OnClick="btnCancel1_Click" CausesValidation="false" />
<asp:CustomValidator ID="vcustGridview2" runat="server" ValidationGroup="Assign" OnServerValidate="CheckOnAssign" Display="None" />
<asp:RegularExpressionValidator ID="vregxentname1" runat="server" ControlToValidate="txtReportName1" ValidationExpression="^[\w .&'()-]{0,30}$" Display="None" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtReportName1" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:LinkButton ID="lnkPrevious" runat="server" CommandArgument="Previous" OnCommand="ChangePage" CausesValidation="false" /><asp:Label ID="lblSpacer2" runat="server" Text=" " /><asp:LinkButton ID="lnkNext" runat="server" CommandArgument="Next" OnCommand="ChangePage" CausesValidation="false" />
<asp:GridView ID="gvReport1" runat="server" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true" PagerSettings-Visible="false" DataKeyNames="UserGroupID,UserID" OnRowDataBound="gvReport1_RowDataBound" OnSorting="gvReport1_Sorting">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbxSelect1" runat="server" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="Name" SortExpression="Name" /></Columns>
</asp:GridView>
<asp:Table ID="Table3" runat="server">
<asp:TableRow><asp:TableCell><asp:Button ID="btnSubmit1" runat="server" OnClick="btnSubmit1_Click" ValidationGroup="Assign" /> <asp:Button ID="btnCancel1" runat="server" OnClick="btnCancel1_Click" CausesValidation="false" /></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Content>
