<%@ Page Language="C#" Inherits="LordeRia.report2" AutoEventWireup="false" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Table ID="Table1" runat="server"><asp:TableRow><asp:TableCell><asp:Label ID="lblFilesDesc1" runat="server" /></asp:TableCell></asp:TableRow></asp:Table>
<asp:Table ID="Table2" runat="server">
<asp:TableRow><asp:TableCell ColumnSpan="2"><asp:ValidationSummary ID="validationsummary1" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblStartDate1" runat="server" Text="Start date:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtStartAccessDate1" runat="server" MaxLength="10" />
<asp:CustomValidator ID="vcuststartaccessdate1" runat="server" ControlToValidate="txtStartAccessDate1" ValidateEmptyText="true" Display="None" ErrorMessage="Enter the start date as MM/DD/YYYY." />
<asp:ImageButton ID="imgButton1" runat="server" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="calStartDate1" runat="server" TargetControlID="txtStartAccessDate1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblEndDate1" runat="server" Text="End date:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEndAccessDate1" runat="server" MaxLength="10" />
<asp:CustomValidator ID="vcustendaccessdate1" runat="server" ControlToValidate="txtEndAccessDate1" ValidateEmptyText="true" Display="None" ErrorMessage="Enter the end date as MM/DD/YYYY, not before the start date." />
<asp:ImageButton ID="imgButton2" runat="server" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="calEndDate1" runat="server" TargetControlID="txtEndAccessDate1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblOriginalFileName1" runat="server" Text="File name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtOriginalFileName1" runat="server" MaxLength="255" />
<asp:CustomValidator ID="vcustoriginalfilename1" runat="server" ControlToValidate="txtOriginalFileName1" Display="None" ErrorMessage="A file name has none of the characters \ / : * ? &quot; &lt; &gt; |." />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete1" runat="server" TargetControlID="txtOriginalFileName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblLastName1" runat="server" Text="Last name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtLastName1" runat="server" MaxLength="50" />
<asp:RegularExpressionValidator ID="vregxlastname1" runat="server" ControlToValidate="txtLastName1" ValidationExpression="^[^<>]{0,50}$" Display="None" ErrorMessage="A last name has at most 50 characters and no &lt; or &gt;." />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete2" runat="server" TargetControlID="txtLastName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblAccessType1" runat="server" Text="Access types:" /></asp:TableCell><asp:TableCell><asp:ListBox ID="lbAccessType1" runat="server" SelectionMode="Multiple" Rows="3" />
<asp:CustomValidator ID="vcustAccessTypes1" runat="server" Display="None" ErrorMessage="Choose at least one access type." /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblEntityName1" runat="server" Text="Entity:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEntityName1" runat="server" MaxLength="100" />
<asp:RegularExpressionValidator ID="vregxentityname1" runat="server" ControlToValidate="txtEntityName1" ValidationExpression="^[^<>]{0,100}$" Display="None" ErrorMessage="An entity name has at most 100 characters and no &lt; or &gt;." />
<ajaxToolkit:AutoCompleteExtender ID="autoComplete3" runat="server" TargetControlID="txtEntityName1" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblSortBy1" runat="server" Text="Sort by:" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltOrderBy1" runat="server">
<asp:ListItem Value="FileAccessDate">Date</asp:ListItem><asp:ListItem Value="OriginalFileName">File name</asp:ListItem><asp:ListItem Value="LastName">Last name</asp:ListItem><asp:ListItem Value="EntityName">Entity</asp:ListItem><asp:ListItem Value="AccessType">Access type</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="sltDirection1" runat="server"><asp:ListItem Value="ASC">Ascending</asp:ListItem><asp:ListItem Value="DESC">Descending</asp:ListItem></asp:DropDownList></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell><asp:Label ID="lblReportFormat1" runat="server" Text="Format:" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="sltReportFormat1" runat="server">
<asp:ListItem Value="PDF">PDF</asp:ListItem><asp:ListItem Value="Excel">Excel</asp:ListItem><asp:ListItem Value="PDFEmail">PDF by e-mail</asp:ListItem><asp:ListItem Value="ExcelEmail">Excel by e-mail</asp:ListItem></asp:DropDownList></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table ID="Table5" runat="server"><asp:TableRow><asp:TableCell><asp:Button ID="btnSubmit1" runat="server" Text="Run Report" /></asp:TableCell></asp:TableRow></asp:Table>
</asp:Content>
