<%@ Page Language="C#" Inherits="LordeRia.logout" %>
