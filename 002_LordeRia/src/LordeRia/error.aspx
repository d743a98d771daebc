<%@ Page Language="C#" Inherits="LordeRia.error" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p><asp:Label ID="lblErrorTitle1" runat="server" /></p>
<p><asp:Label ID="lblErrorMessage1" runat="server" /></p>
</asp:Content>
