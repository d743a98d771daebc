<%@ Page Language="C#" Inherits="LordeRia.entgroupdetails" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<input type="hidden" id="hidID1" runat="server" />
<asp:Table ID="Table1" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblParagraph1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntityGroup1" runat="server" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEntityGroupName1" runat="server" MaxLength="50" />
<asp:RequiredFieldValidator ID="vEntityGroupName1" runat="server" ControlToValidate="txtEntityGroupName1" Display="None" />
<asp:RegularExpressionValidator ID="vregxEntityGroupName1" runat="server" ControlToValidate="txtEntityGroupName1" ValidationExpression="^[\w .&'()-]{1,50}$" Display="None" />
<asp:CustomValidator ID="vcustEntityGroupName1" runat="server" ControlToValidate="txtEntityGroupName1" OnServerValidate="CheckEntityGroupName" Display="None" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><%= labels.GetLabel("EntGroupDetailsDescription") %></asp:TableCell><asp:TableCell><asp:TextBox ID="txtDescription1" runat="server" TextMode="MultiLine" Rows="3" Columns="50" />
<asp:RegularExpressionValidator ID="vregxDescription1" runat="server" ControlToValidate="txtDescription1" ValidationExpression="^[^<>]{0,255}$" Display="None" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table3" runat="server">
<asp:TableRow><asp:TableCell><asp:Button ID="btnSubmit1" runat="server" OnClick="btnSubmit1_Click" /> <asp:Button ID="btnCancel1" runat="server" OnClick="btnCancel1_Click" CausesValidation="false" /></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Content>
