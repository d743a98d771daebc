<%@ Page Language="C#" Inherits="LordeRia.download" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Table ID="Table1" runat="server">
<asp:TableRow><asp:TableCell><asp:Label ID="lblFilesDesc1" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell ColumnSpan="4"><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblOriginalFileName1" runat="server" Text="File name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtOriginalFileName1" runat="server" MaxLength="100" />
<asp:CustomValidator ID="vcustoriginalfilename1" runat="server" ControlToValidate="txtOriginalFileName1" Display="None" OnServerValidate="CheckName" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtOriginalFileName1" /></asp:TableCell>
<asp:TableCell><asp:Label ID="lblLastName1" runat="server" Text="Uploaded by (last name):" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtLastName1" runat="server" MaxLength="50" />
<asp:CustomValidator ID="vcustLastName1" runat="server" ControlToValidate="txtLastName1" Display="None" OnServerValidate="CheckName" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete2" runat="server" TargetControlID="txtLastName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntityName1" runat="server" Text="Entity:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEntityName1" runat="server" MaxLength="100" />
<asp:CustomValidator ID="vcustEntityName1" runat="server" ControlToValidate="txtEntityName1" Display="None" OnServerValidate="CheckName" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete3" runat="server" TargetControlID="txtEntityName1" /></asp:TableCell>
<asp:TableCell><asp:Label ID="lblFileSize2" runat="server" Text="Size (KB):" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltFileRange2" runat="server"><asp:ListItem Value="Max" Text="at most" /><asp:ListItem Value="Min" Text="at least" /></asp:DropDownList>
<asp:TextBox ID="txtFileSize2" runat="server" MaxLength="12" />
<asp:CustomValidator ID="vcustfilesize2" runat="server" ControlToValidate="txtFileSize2" Display="None" OnServerValidate="CheckFileSize" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblDescription1" runat="server" Text="Description:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtDescription1" runat="server" MaxLength="100" />
<asp:CustomValidator ID="vcustdescription1" runat="server" ControlToValidate="txtDescription1" Display="None" OnServerValidate="CheckName" />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete4" runat="server" TargetControlID="txtDescription1" /></asp:TableCell>
<asp:TableCell><asp:Label ID="lblFileSize1" runat="server" Text="Size (KB):" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltFileRange1" runat="server"><asp:ListItem Value="Min" Text="at least" /><asp:ListItem Value="Max" Text="at most" /></asp:DropDownList>
<asp:TextBox ID="txtFileSize1" runat="server" MaxLength="12" />
<asp:CustomValidator ID="vcustfilesize1" runat="server" ControlToValidate="txtFileSize1" Display="None" OnServerValidate="CheckFileSize" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblStartDate1" runat="server" Text="Uploaded from:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtStartUploadDate1" runat="server" MaxLength="20" />
<asp:CustomValidator ID="vcuststartuploaddate1" runat="server" ControlToValidate="txtStartUploadDate1" Display="None" OnServerValidate="CheckStartDate" />
<asp:ImageButton ID="imgButton1" runat="server" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="calStartDate1" runat="server" TargetControlID="txtStartUploadDate1" /></asp:TableCell>
<asp:TableCell><asp:Label ID="lblEndDate1" runat="server" Text="to:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEndUploadDate1" runat="server" MaxLength="20" />
<asp:CustomValidator ID="vcustenduploaddate1" runat="server" ControlToValidate="txtEndUploadDate1" Display="None" OnServerValidate="CheckEndDate" />
<asp:ImageButton ID="imgButton2" runat="server" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="calEndDate1" runat="server" TargetControlID="txtEndUploadDate1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell ColumnSpan="4"><asp:Button ID="btnSearch1" runat="server" Text="Search" OnClick="btnSearch1_Click" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table3" runat="server">
<asp:TableRow><asp:TableCell><asp:ValidationSummary ID="validationsummary2" runat="server" ValidationGroup="Delete" /><asp:ValidationSummary ID="validationsummary3" runat="server" ValidationGroup="Assign" /><asp:ValidationSummary ID="validationsummary4" runat="server" ValidationGroup="AssignSelect" />
<asp:CustomValidator ID="vcustGridview2" runat="server" Display="None" ValidationGroup="Delete" OnServerValidate="CheckOnAction" />
<asp:CustomValidator ID="vcustGridview3" runat="server" Display="None" ValidationGroup="Assign" OnServerValidate="CheckOnAction" />
<asp:CustomValidator ID="vcustGridview4" runat="server" Display="None" ValidationGroup="AssignSelect" OnServerValidate="CheckOnAction" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="tblLinks" runat="server">
<asp:TableRow><asp:TableCell><asp:LinkButton ID="lnkPrevious" runat="server" Text="Previous" CommandArgument="Previous" OnCommand="ChangePage" CausesValidation="false" /><asp:Label ID="lblSpacer2" runat="server" Text=" " /><asp:LinkButton ID="lnkNext" runat="server" Text="Next" CommandArgument="Next" OnCommand="ChangePage" CausesValidation="false" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:GridView ID="gvFiles1" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="10" DataKeyNames="FilesXEntitiesID,EntityID" OnSorting="gvFiles1_Sorting">
<PagerSettings Visible="false" />
<Columns>
<asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbxSelect1" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:HyperLinkField HeaderText="File" SortExpression="OriginalFileName" DataTextField="OriginalFileName" DataNavigateUrlFields="FilesXEntitiesID" DataNavigateUrlFormatString="download.aspx?FilesXEntitiesID={0}" />
<asp:BoundField HeaderText="Entity" SortExpression="EntityName" DataField="EntityName" />
<asp:BoundField HeaderText="Description" SortExpression="Description" DataField="Description" />
<asp:BoundField HeaderText="Size (bytes)" SortExpression="FileSize" DataField="FileSize" DataFormatString="{0:N0}" />
<asp:BoundField HeaderText="Uploaded" SortExpression="UploadDate" DataField="UploadDate" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
<asp:BoundField HeaderText="Uploaded by" SortExpression="LastName" DataField="LastName" />
<asp:BoundField HeaderText="Files kept (days)" DataField="ExpirationDays" Visible="false" />
</Columns>
</asp:GridView>
<asp:Table ID="Table4" runat="server">
<asp:TableRow><asp:TableCell><asp:Button ID="btnAssignFile1" runat="server" Text="Assign to Entities" ValidationGroup="Assign" OnClick="btnAssignFile1_Click" /> <asp:Button ID="btnDelete1" runat="server" Text="Delete" ValidationGroup="Delete" OnClick="btnDelete1_Click" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table5" runat="server">
<asp:TableRow><asp:TableCell><a href="upload.aspx">Upload a file</a></asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Content>
