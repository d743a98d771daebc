<%@ Page Language="C#" Inherits="LordeRia.reportgen" %>
<form id="form1" runat="server"></form>
