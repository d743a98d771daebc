<%@ Application Inherits="LordeRia.Global" %>
