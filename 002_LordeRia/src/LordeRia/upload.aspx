<%@ Page Language="C#" %>
<%@ Register TagPrefix="pw" Namespace="Briderix.PowerWEB.FileUpload" Assembly="Briderix" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<pw:UploadManager ID="Manager" runat="server" SavePath="~/App_Data" />
<pw:Upload ID="File1" runat="server" Text="Browse" />
</asp:Content>
