/*
 * Lets a user who may run report 2 set the criteria for the file-access report. Custom validators
 * parse the start and end dates into fields and check the file name and the access types. The
 * submit handler builds the entity table and the type table, queries the accesses, and passes
 * non-empty results to reportgen.HandReport. That call redirects for a download format; for a
 * mailed format SendEmail runs reportgen.aspx in the same request and mails the resulting file.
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
        /// <summary>
        /// The dates of the criteria, which the date validators read.
        /// </summary>
        DateTime dtStartDate1;
        /// <summary>
        /// Set by CheckEndDate during validation and passed to both the query and the report.
        /// </summary>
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
        
       
        public _default Master
        {
            get { return base.Master as _default; }
        }


        /// <summary>
        /// The file-access report's criteria, for a user whom CanAccessReport lets in.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            objUser = (DravaNo.User)Session["objUser"];
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            objReport = new Report();
            // 2 is this page's report ID. Administrators are let in without a database query.
            if (!objReport.CanAccessReport(objUser, 2))
            {
                Response.Redirect("noaccess.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            Master.PageTitle = objLabels.GetLabel("Report2Title");
            // Access types are listed only on the first request; view state keeps the items and
            // their selection on postbacks.
            if (!IsPostBack)
            {
                lblFilesDesc1.Text = objLabels.GetLabel("Report2Desc");
                foreach (DravaNo.Enums.AccessType objType in Enum.GetValues(typeof(DravaNo.Enums.AccessType)))
                {
                    // Each item shows the member's name and carries its number, which the submit
                    // handler converts back to an int.
                    lbAccessType1.Items.Add(new ListItem(objType.ToString(), ((int)objType).ToString()));
                }
            }
            objDBAccess = new DravaNo.DBAccess();
            // Every request opens a connection, and OnUnload closes it.
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
        }
        
        /// <summary>
        /// Gets the accesses asked for, in the entities the user may reach, and hands them to
        /// reportgen.aspx, or mails the report.
        /// </summary>
        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            // Filled only for users who are not administrators. An administrator's empty table is
            // fine, since the query's administrator flag covers every entity.
            DataTable dtAllowed = new DataTable();
            dtAllowed.Columns.Add("EntityID", typeof(int));
            dtAllowed.Columns.Add("EntityName", typeof(string));
            dtAllowed.Columns.Add("Description", typeof(string));
            if (objUser.IsSystemAdmin != 1)
            {
                objReport.GetAllowedEntities(dbcConn1, objDBAccess, dtAllowed, objUser.UserID, false);
            }
            // One row per selected access type, as TMP_AccessType expects; CheckATList requires at
            // least one.
            DataTable dtTypes = new DataTable();
            dtTypes.Columns.Add("AccessType", typeof(int));
            foreach (ListItem objItem in lbAccessType1.Items)
            {
                if (objItem.Selected)
                    dtTypes.Rows.Add(Convert.ToInt32(objItem.Value));
            }
            // The first name is passed empty, so users are filtered by last name alone. The
            // validated dates bound the access date.
            DataTable dtData = objReport.GetFileAccessReportData(dbcConn1, objDBAccess, new DataTable(), sltOrderBy1.SelectedValue,
                sltDirection1.SelectedValue, txtOriginalFileName1.Text, txtLastName1.Text, "", txtEntityName1.Text, dtStartDate1,
                dtEndDate1, objUser.IsSystemAdmin, dtAllowed, dtTypes);
            // No matching access produces no report, only a message.
            if (dtData.Rows.Count == 0)
            {
                lblFilesDesc1.Text = objLabels.GetLabel("ReportNotFound");
                return;
            }
            // A download format redirects inside HandReport and ends the request, so SendEmail
            // runs only for a mailed format.
            reportgen.HandReport(this, dtData, "FileAccess", dtStartDate1, dtEndDate1, sltOrderBy1.SelectedValue + " " + sltDirection1.SelectedValue, sltReportFormat1.SelectedValue);
            SendEmail(sltReportFormat1.SelectedValue);
        }

        protected override void OnInit(EventArgs e)
        {
            // Load, the submit click and the four custom validators are wired here.
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.btnSubmit1.Click += new System.EventHandler(this.btnSubmit1_Click);
            this.vcuststartaccessdate1.ServerValidate += new ServerValidateEventHandler(this.CheckStartDate);
            this.vcustendaccessdate1.ServerValidate += new ServerValidateEventHandler(this.CheckEndDate);
            this.vcustoriginalfilename1.ServerValidate += new ServerValidateEventHandler(this.CheckFileName);
            this.vcustAccessTypes1.ServerValidate += new ServerValidateEventHandler(this.CheckATList);
        }

        protected override void OnUnload(EventArgs e)
        {
            // Skipped when the request ended before Page_Load opened the connection.
            if (dbcConn1 != null)
            {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }

        /// <summary>
        /// At least one access type must be chosen.
        /// </summary>
        protected void CheckATList(Object source, ServerValidateEventArgs args)
        {
            // At least one access type has to be selected.
            args.IsValid = lbAccessType1.GetSelectedIndices().Length > 0;
        }

        /// <summary>
        /// The start date must be a date.
        /// </summary>
        protected void CheckStartDate(Object source, ServerValidateEventArgs args)
        {
            // The invariant culture reads numeric dates month first, whatever the browser's
            // language.
            args.IsValid = DateTime.TryParse(args.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtStartDate1);
        }

        /// <summary>
        /// The end date must be a date, not before the start date.
        /// </summary>
        protected void CheckEndDate(Object source, ServerValidateEventArgs args)
        {
            // Needs dtStartDate1 from CheckStartDate, so the start validator has to come first. An
            // end date equal to the start date passes.
            args.IsValid = DateTime.TryParse(args.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtEndDate1) && dtEndDate1 >= dtStartDate1;
        }

        /// <summary>
        /// The start of a file name: no character that a file name can't have.
        /// </summary>
        public void CheckFileName(Object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // At most 255 characters, and none of \ / : * ? " < > |.
            args.IsValid = args.Value.Length <= 255 && args.Value.IndexOfAny("\\/:*?\"<>|".ToCharArray()) < 0;
        }
        
        
        /// <summary>
        /// Mails the report, made by reportgen.aspx in the format strRepFmt, to the signed-in user.
        /// </summary>
        private void SendEmail(string strRepFmt)
        {
            // reportgen.aspx runs in this request, so it sees the session values that HandReport
            // stored. Its page output is thrown away, and the file is left in Context.Items.
            Server.Execute("reportgen.aspx", new System.IO.StringWriter());
            // Sent to the address stored for the signed-in user; false means there was none.
            bool blnSent = reportgen.SendReport(objUser.GetEmailAddress(dbcConn1, objDBAccess), (byte[])Context.Items["objByte"], strRepFmt, "FileAccess", objLabels.GetLabel("Report2Title"));
            lblFilesDesc1.Text = objLabels.GetLabel(blnSent ? "ReportSent" : "ReportNoEmail");
        }
    }
}
