<%@ Page Language="C#" Inherits="LordeRia.report1" AutoEventWireup="false" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Table ID="Table1" runat="server"><asp:TableRow><asp:TableCell><asp:Label ID="lblFilesDesc1" runat="server" /></asp:TableCell></asp:TableRow></asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell ColumnSpan="2"><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblOriginalFileName1" runat="server" Text="File name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtOriginalFileName1" runat="server" MaxLength="255" />
<asp:CustomValidator ID="vcustoriginalfilename1" runat="server" ControlToValidate="txtOriginalFileName1" Display="None" ErrorMessage="A file name has none of the characters \ / : * ? &quot; &lt; &gt; |." />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtOriginalFileName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblLastName1" runat="server" Text="Last name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtLastName1" runat="server" MaxLength="50" />
<asp:RegularExpressionValidator ID="vregxlastname1" runat="server" ControlToValidate="txtLastName1" ValidationExpression="^[^<>]{0,50}$" Display="None" ErrorMessage="A last name has at most 50 characters and no &lt; or &gt;." />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete2" runat="server" TargetControlID="txtLastName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntityName1" runat="server" Text="Entity:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEntityName1" runat="server" MaxLength="100" />
<asp:RegularExpressionValidator ID="vregxentityname1" runat="server" ControlToValidate="txtEntityName1" ValidationExpression="^[^<>]{0,100}$" Display="None" ErrorMessage="An entity name has at most 100 characters and no &lt; or &gt;." />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete3" runat="server" TargetControlID="txtEntityName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblDescription1" runat="server" Text="Description:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtDescription1" runat="server" MaxLength="255" />
<asp:RegularExpressionValidator ID="vregxdescription1" runat="server" ControlToValidate="txtDescription1" ValidationExpression="^[^<>]{0,255}$" Display="None" ErrorMessage="A description has at most 255 characters and no &lt; or &gt;." />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete4" runat="server" TargetControlID="txtDescription1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblStartDate1" runat="server" Text="Start date:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtStartUploadDate1" runat="server" MaxLength="10" />
<asp:CustomValidator ID="vcuststartuploaddate1" runat="server" ControlToValidate="txtStartUploadDate1" ValidateEmptyText="true" Display="None" ErrorMessage="Enter the start date as MM/DD/YYYY." />
<asp:ImageButton ID="imgButton1" runat="server" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="calStartDate1" runat="server" TargetControlID="txtStartUploadDate1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblEndDate1" runat="server" Text="End date:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEndUploadDate1" runat="server" MaxLength="10" />
<asp:CustomValidator ID="vcustenduploaddate1" runat="server" ControlToValidate="txtEndUploadDate1" ValidateEmptyText="true" Display="None" ErrorMessage="Enter the end date as MM/DD/YYYY, not before the start date." />
<asp:ImageButton ID="imgButton2" runat="server" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="calEndDate1" runat="server" TargetControlID="txtEndUploadDate1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblUploadType1" runat="server" Text="Upload types:" /></asp:TableCell><asp:TableCell><asp:ListBox ID="lbUploadType1" runat="server" SelectionMode="Multiple" Rows="2" />
<asp:CustomValidator ID="vcustUploadTypes1" runat="server" Display="None" ErrorMessage="Choose at least one upload type." /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblFileSize1" runat="server" Text="Size:" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltFileRange1" runat="server">
<asp:ListItem Value="Any">Any</asp:ListItem><asp:ListItem Value="Over">At least</asp:ListItem><asp:ListItem Value="Under">At most</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtFileSize1" runat="server" MaxLength="12" /> KB
<asp:CustomValidator ID="vcustfilesize1" runat="server" ControlToValidate="txtFileSize1" ValidateEmptyText="true" Display="None" ErrorMessage="Enter the size as a whole number of KB." /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblSortBy1" runat="server" Text="Sort by:" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltOrderBy1" runat="server">
<asp:ListItem Value="UploadDate">Date</asp:ListItem><asp:ListItem Value="OriginalFileName">File name</asp:ListItem><asp:ListItem Value="LastName">Last name</asp:ListItem><asp:ListItem Value="EntityName">Entity</asp:ListItem><asp:ListItem Value="Description">Description</asp:ListItem><asp:ListItem Value="FileSize">Size</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="sltDirection1" runat="server"><asp:ListItem Value="ASC">Ascending</asp:ListItem><asp:ListItem Value="DESC">Descending</asp:ListItem></asp:DropDownList></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblReportFormat1" runat="server" Text="Format:" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltReportFormat1" runat="server">
<asp:ListItem Value="PDF">PDF</asp:ListItem><asp:ListItem Value="Excel">Excel</asp:ListItem><asp:ListItem Value="PDFEmail">PDF by e-mail</asp:ListItem><asp:ListItem Value="ExcelEmail">Excel by e-mail</asp:ListItem></asp:DropDownList></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table5" runat="server"><asp:TableRow><asp:TableCell><asp:Button ID="btnSubmit1" runat="server" Text="Run Report" /></asp:TableCell></asp:TableRow></asp:Table>
</asp:Content>
