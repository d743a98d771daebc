<%@ Page Language="C#" Inherits="LordeRia.entdetails" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<input type="hidden" id="hidID1" runat="server" />
<asp:Table ID="Table1" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblParagraph1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2a" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntityName1" runat="server" /></asp:TableCell><asp:TableCell><asp:Label ID="lblEntityName2" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:TextBox ID="txtEntityName1" runat="server" MaxLength="150" />
<asp:RequiredFieldValidator ID="vEntityName1" runat="server" ControlToValidate="txtEntityName1" Display="None" />
<asp:RegularExpressionValidator ID="vregxEntityName1" runat="server" ControlToValidate="txtEntityName1" ValidationExpression="^[\w .,'&amp;()/-]{1,150}$" Display="None" /></asp:TableCell>
<asp:TableCell><asp:TextBox ID="txtEntityName2" runat="server" MaxLength="150" />
<asp:RequiredFieldValidator ID="vEntityName2" runat="server" ControlToValidate="txtEntityName2" Display="None" />
<asp:RegularExpressionValidator ID="vregxEntityName2" runat="server" ControlToValidate="txtEntityName2" ValidationExpression="^[\w .,'&amp;()/-]{1,150}$" Display="None" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2b" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblExternalID1" runat="server" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtExternalID1" runat="server" MaxLength="50" />
<asp:RequiredFieldValidator ID="vExternalID1" runat="server" ControlToValidate="txtExternalID1" Display="None" />
<asp:RegularExpressionValidator ID="vregxExternalID1" runat="server" ControlToValidate="txtExternalID1" ValidationExpression="^[\w.-]{1,50}$" Display="None" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2c" runat="server">
<asp:TableRow><asp:TableCell><%= objLabels.GetLabel("EntDetailsDescription") %></asp:TableCell><asp:TableCell><asp:TextBox ID="txtDescription1" runat="server" MaxLength="100" />
<asp:RegularExpressionValidator ID="vregxDescription1" runat="server" ControlToValidate="txtDescription1" ValidationExpression="^[^<>]{0,100}$" Display="None" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><%= objLabels.GetLabel("EntDetailsExpireFiles") %></asp:TableCell><asp:TableCell><asp:TextBox ID="txtExpireFiles1" runat="server" MaxLength="9" Text="0" />
<asp:CustomValidator ID="vcustexpirefiles1" runat="server" ControlToValidate="txtExpireFiles1" ValidateEmptyText="true" OnServerValidate="CheckExpireFiles" Display="None" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2d" runat="server">
<asp:TableRow><asp:TableCell><%= objLabels.GetLabel("EntDetailsMaxFileSize") %></asp:TableCell><asp:TableCell><asp:TextBox ID="txtMaxFileSize1" runat="server" MaxLength="15" Text="0" />
<asp:CustomValidator ID="vcustmaxfilesize1" runat="server" ControlToValidate="txtMaxFileSize1" ValidateEmptyText="true" OnServerValidate="CheckSize" Display="None" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><%= objLabels.GetLabel("EntDetailsMaxRequestSize") %></asp:TableCell><asp:TableCell><asp:TextBox ID="txtMaxRequestSize1" runat="server" MaxLength="15" Text="0" />
<asp:CustomValidator ID="vcustmaxrequestsize1" runat="server" ControlToValidate="txtMaxRequestSize1" ValidateEmptyText="true" OnServerValidate="CheckSize" Display="None" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2e" runat="server">
<asp:TableRow><asp:TableCell><%= objLabels.GetLabel("EntDetailsEncryptFiles") %></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltEncryptFiles1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><%= objLabels.GetLabel("EntDetailsEncryptionKeySize") %></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltEncryptionKeySize1" runat="server">
<asp:ListItem Value="128">128</asp:ListItem><asp:ListItem Value="192">192</asp:ListItem><asp:ListItem Value="256">256</asp:ListItem>
</asp:DropDownList></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table3" runat="server">
<asp:TableRow><asp:TableCell><asp:Button ID="btnSubmit1" runat="server" OnClick="btnSubmit1_Click" /> <asp:Button ID="btnCancel1" runat="server" OnClick="btnCancel1_Click" CausesValidation="false" /></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Content>
