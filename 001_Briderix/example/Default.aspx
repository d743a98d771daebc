<%@ Page Language="C#" %>
<%@ Register TagPrefix="pw" Namespace="Briderix.PowerWEB.FileUpload" Assembly="Briderix" %>
<html>
<head><title>Upload example</title></head>
<body>
<form id="Form1" runat="server">
    <pw:UploadManager ID="Manager" runat="server" SavePath="~/uploads" />
    <pw:Upload ID="File1" runat="server" Text="Browse" />
</form>
</body>
</html>
