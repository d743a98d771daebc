<%@ Page Language="C#" Inherits="LordeRia.noaccess" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Table ID="Table1" runat="server"><asp:TableRow><asp:TableCell><asp:Label ID="lblDesc1" runat="server" /></asp:TableCell></asp:TableRow></asp:Table>
</asp:Content>
