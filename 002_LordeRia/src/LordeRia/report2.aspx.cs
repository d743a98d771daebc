/*
 * Code-behind for the filter form of a report on file access, which NavLinks links only for system
 * administrators. Its filters are a start and an end access date, each with a calendar pop-up and
 * a server-side check, then the original file name, last name and entity name with autocomplete,
 * and a list of access types. The user also picks a sort column, a direction and a report format.
 * Validation handlers cover the access type list, both dates and the file name, and SendEmail
 * takes the report format as a string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace LordeRia
{
    public class report2 : System.Web.UI.Page
    {
        DravaNo.User objUser;
        Report objReport;
        SqlConnection dbcConn1;
        DravaNo.DBAccess objDBAccess;
        DravaNo.Labels objLabels;
        string strAction;
        string strValidationError;
        DataTable dtUUG;
        DateTime dtStartDate1;
        DateTime dtEndDate1;
        int intSelectedCount;
        protected System.Web.UI.WebControls.Table Table1;
        protected System.Web.UI.WebControls.Label lblFilesDesc1;
        protected System.Web.UI.WebControls.Table Table2;
        protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
        protected System.Web.UI.WebControls.Label lblStartDate1;
        protected System.Web.UI.WebControls.TextBox txtStartAccessDate1;
        protected System.Web.UI.WebControls.CustomValidator vcuststartaccessdate1;
        protected System.Web.UI.WebControls.ImageButton imgButton1;
        protected AjaxControlToolkit.CalendarExtender calStartDate1;
        protected System.Web.UI.WebControls.Label lblEndDate1;
        protected System.Web.UI.WebControls.TextBox txtEndAccessDate1;
        protected System.Web.UI.WebControls.CustomValidator vcustendaccessdate1;
        protected System.Web.UI.WebControls.ImageButton imgButton2;
        protected AjaxControlToolkit.CalendarExtender calEndDate1;
        protected System.Web.UI.WebControls.Label lblOriginalFileName1;
        protected System.Web.UI.WebControls.TextBox txtOriginalFileName1;
        protected System.Web.UI.WebControls.CustomValidator vcustoriginalfilename1;
        protected AjaxControlToolkit.AutoCompleteExtender autoComplete1;
        protected System.Web.UI.WebControls.Label lblLastName1;
        protected System.Web.UI.WebControls.TextBox txtLastName1;
        protected System.Web.UI.WebControls.RegularExpressionValidator vregxlastname1;
        protected AjaxControlToolkit.AutoCompleteExtender autoComplete2;
        protected System.Web.UI.WebControls.Label lblAccessType1;
        /// <summary>
        /// Report.GetFileAccessReportData takes the selected access types as a DataTable.
        /// </summary>
        protected System.Web.UI.WebControls.ListBox lbAccessType1;
        protected System.Web.UI.WebControls.CustomValidator vcustAccessTypes1;
        protected System.Web.UI.WebControls.Label lblEntityName1;
        protected System.Web.UI.WebControls.TextBox txtEntityName1;
        protected System.Web.UI.WebControls.RegularExpressionValidator vregxentityname1;
        protected AjaxControlToolkit.AutoCompleteExtender autoComplete3;
        protected System.Web.UI.WebControls.Label lblSortBy1;
        protected System.Web.UI.WebControls.DropDownList sltOrderBy1;
        protected System.Web.UI.WebControls.DropDownList sltDirection1;
        protected System.Web.UI.WebControls.Label lblReportFormat1;
        protected System.Web.UI.WebControls.DropDownList sltReportFormat1;
        protected System.Web.UI.WebControls.Button btnSubmit1;
        protected System.Web.UI.WebControls.Table Table5;
        
       
        /// <summary>
        /// Cast with as, so the property is null rather than throwing when the master page is not a
        /// _default.
        /// </summary>
        public _default Master
        {
            get { return base.Master as _default; }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
        }
        
        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
        }
        
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// The verdict is whatever this handler sets on args.IsValid. It runs only for non-empty
        /// input unless ValidateEmptyText is set, and the checks below follow the same rule.
        /// </summary>
        protected void CheckATList(Object source, ServerValidateEventArgs args)
        {
        }

        /// <summary>
        /// The date text arrives in args.Value as a string and has to be parsed here.
        /// </summary>
        protected void CheckStartDate(Object source, ServerValidateEventArgs args)
        {

        }

        protected void CheckEndDate(Object source, ServerValidateEventArgs args)
        {

        }

        public void CheckFileName(Object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
        }
        
        
        private void SendEmail(string strRepFmt)
        {

        }
    }
}
