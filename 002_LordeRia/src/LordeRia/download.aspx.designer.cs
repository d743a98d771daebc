using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace LordeRia
{
    public partial class download : System.Web.UI.Page
    {
        protected Table Table1;
        protected Label lblFilesDesc1;
        protected Table Table2;
        protected ValidationSummary validationsummary1;
        protected Label lblOriginalFileName1;
        protected TextBox txtOriginalFileName1;
        protected CustomValidator vcustoriginalfilename1;
        protected AutoCompleteExtender autoComplete1;
        protected Label lblLastName1;
        protected TextBox txtLastName1;
        protected CustomValidator vcustLastName1;
        protected AutoCompleteExtender autoComplete2;
        protected Label lblEntityName1;
        protected Label lblFileSize2;
        protected TextBox txtEntityName1;
        protected CustomValidator vcustEntityName1;
        protected AutoCompleteExtender autoComplete3;
        protected DropDownList sltFileRange2;
        protected TextBox txtFileSize2;
        protected CustomValidator vcustfilesize2;
        protected Label lblDescription1;
        protected TextBox txtDescription1;
        protected CustomValidator vcustdescription1;
        protected AutoCompleteExtender autoComplete4;
        protected Label lblStartDate1;
        protected TextBox txtStartUploadDate1;
        protected CustomValidator vcuststartuploaddate1;
        protected ImageButton imgButton1;
        protected CalendarExtender calStartDate1;
        protected Label lblEndDate1;
        protected TextBox txtEndUploadDate1;
        protected CustomValidator vcustenduploaddate1;
        protected ImageButton imgButton2;
        protected CalendarExtender calEndDate1;
        protected Label lblFileSize1;
        protected DropDownList sltFileRange1;
        protected TextBox txtFileSize1;
        protected CustomValidator vcustfilesize1;
        protected Button btnSearch1;
        protected Table Table3;
        protected ValidationSummary validationsummary2;
        protected ValidationSummary validationsummary3;
        protected ValidationSummary validationsummary4;
        protected CustomValidator vcustGridview2;
        protected CustomValidator vcustGridview3;
        protected CustomValidator vcustGridview4;
        protected Table tblLinks;
        protected LinkButton lnkPrevious;
        protected Label lblSpacer2;
        protected LinkButton lnkNext;
        protected GridView gvFiles1;
        protected Table Table4;
        protected Button btnAssignFile1;
        protected Button btnDelete1;
        protected Table Table5;
    }
}
