/*
 * Lets a user who may run report 3 set the criteria for the sign-in report. Two custom validators
 * parse the start and end dates into fields, and the submit handler passes them to the sign-in
 * query with the chosen status, last name and sort. Non-empty results go to reportgen.HandReport,
 * which redirects for a download format. For a mailed format SendEmail runs reportgen.aspx in the
 * same request and mails the file it leaves in Context.Items.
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
    public class report3 : System.Web.UI.Page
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
        /// Set by CheckEndDate; the submit handler passes it as the end of the range.
        /// </summary>
        DateTime dtEndDate1;
        int intSelectedCount;

        protected System.Web.UI.WebControls.Table Table1;
        protected System.Web.UI.WebControls.Label lblLoginDesc1;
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
        protected System.Web.UI.WebControls.Label lblLoginStatus1;
        protected System.Web.UI.WebControls.DropDownList sltLoginStatus1;
        protected System.Web.UI.WebControls.Label lblLastName1;
        protected System.Web.UI.WebControls.TextBox txtLastName1;
        protected System.Web.UI.WebControls.RegularExpressionValidator vregxlastname1;
        protected AjaxControlToolkit.AutoCompleteExtender autoComplete1;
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
        /// The sign-in report's criteria, for a user whom CanAccessReport lets in.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            objUser = (DravaNo.User)Session["objUser"];
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            objReport = new Report();
            // 3 is this page's report ID; administrators need no database check.
            if (!objReport.CanAccessReport(objUser, 3))
            {
                Response.Redirect("noaccess.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            Master.PageTitle = objLabels.GetLabel("Report3Title");
            if (!IsPostBack)
            {
                lblLoginDesc1.Text = objLabels.GetLabel("Report3Desc");
            }
            objDBAccess = new DravaNo.DBAccess();
            // Opened on every request and closed in OnUnload.
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
        }
        
        /// <summary>
        /// Gets the sign-ins asked for and hands them to reportgen.aspx, or mails the report.
        /// </summary>
        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            // The first name is passed empty, so only the last name filters users. The status
            // value picks succeeded sign-ins, failed ones or all of them.
            DataTable dtData = objReport.GetLoginReportData(dbcConn1, objDBAccess, new DataTable(), sltOrderBy1.SelectedValue,
                sltDirection1.SelectedValue, txtLastName1.Text, "", dtStartDate1, dtEndDate1, sltLoginStatus1.SelectedValue);
            // With no sign-ins found, a message replaces the description and no report is made.
            if (dtData.Rows.Count == 0)
            {
                lblLoginDesc1.Text = objLabels.GetLabel("ReportNotFound");
                return;
            }
            // Download formats redirect and end the request here, so SendEmail runs only for a
            // mailed format.
            reportgen.HandReport(this, dtData, "Login", dtStartDate1, dtEndDate1, sltOrderBy1.SelectedValue + " " + sltDirection1.SelectedValue, sltReportFormat1.SelectedValue);
            SendEmail(sltReportFormat1.SelectedValue);
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Only the two date validators are wired, because this page has no other custom checks.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.btnSubmit1.Click += new System.EventHandler(this.btnSubmit1_Click);
            this.vcuststartaccessdate1.ServerValidate += new ServerValidateEventHandler(this.CheckStartDate);
            this.vcustendaccessdate1.ServerValidate += new ServerValidateEventHandler(this.CheckEndDate);
        }

        protected override void OnUnload(EventArgs e)
        {
            // Guarded for requests that end before the connection is opened.
            if (dbcConn1 != null)
            {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }

        /// <summary>
        /// The start date must be a date.
        /// </summary>
        protected void CheckStartDate(Object source, ServerValidateEventArgs args)
        {
            // Parsed with the invariant culture, so numeric dates are read month first.
            args.IsValid = DateTime.TryParse(args.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtStartDate1);
        }

        /// <summary>
        /// The end date must be a date, not before the start date.
        /// </summary>
        protected void CheckEndDate(Object source, ServerValidateEventArgs args)
        {
            // Uses the start date parsed by CheckStartDate, which has to run first. Equal dates
            // pass.
            args.IsValid = DateTime.TryParse(args.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtEndDate1) && dtEndDate1 >= dtStartDate1;
        }


        /// <summary>
        /// Mails the report, made by reportgen.aspx in the format strRepFmt, to the signed-in user.
        /// </summary>
        private void SendEmail(string strRepFmt)
        {
            // Runs reportgen.aspx with this request's session. Its output is discarded, and the
            // file is read back from Context.Items["objByte"].
            Server.Execute("reportgen.aspx", new System.IO.StringWriter());
            // Returns false when the signed-in user has no e-mail address; the label then says so.
            bool blnSent = reportgen.SendReport(objUser.GetEmailAddress(dbcConn1, objDBAccess), (byte[])Context.Items["objByte"], strRepFmt, "Login", objLabels.GetLabel("Report3Title"));
            lblLoginDesc1.Text = objLabels.GetLabel(blnSent ? "ReportSent" : "ReportNoEmail");
        }
      
    }
}
