/*
 * Lays out a sign-in report in ActiveReports: a title and date range at the start, column captions
 * on each page, one detail row per record bound by field name, the run time in each page footer
 * and an end label. The caller passes the start and end dates to the constructor. They are kept in
 * fields and written into the date range label when ReportStart fires, and InitializeComponent
 * subscribes that handler.
 */
using System;


namespace LordeRia
{
    /// <summary>
    /// ActiveReports 3 layout for the sign-in report, and it receives the date range it covers
    /// through its constructor.
    /// </summary>
    public class RptLogin : DataDynamics.ActiveReports.ActiveReport3
    {
        /// <summary>
        /// The two dates only feed the text of lblDateRange1; nothing in this class filters records
        /// by them.
        /// </summary>
        private DateTime dtStartDate;
        private DateTime dtEndDate;
        private DataDynamics.ActiveReports.ReportHeader ReportHeader;
        private DataDynamics.ActiveReports.PageHeader PageHeader;
        private DataDynamics.ActiveReports.Detail Detail;
        private DataDynamics.ActiveReports.PageFooter PageFooter;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter;
        private DataDynamics.ActiveReports.Label lblTitle1;
        private DataDynamics.ActiveReports.Label lblDateRange1;
        private DataDynamics.ActiveReports.Label lblUserName1;
        private DataDynamics.ActiveReports.Label lblLastName1;
        private DataDynamics.ActiveReports.Label lblFirstName1;
        private DataDynamics.ActiveReports.Label lblLoginDate1;
        private DataDynamics.ActiveReports.Label lblLoginStatus1;
        private DataDynamics.ActiveReports.TextBox txtUserName1;
        private DataDynamics.ActiveReports.TextBox txtLastName1;
        private DataDynamics.ActiveReports.TextBox txtFirstName1;
        private DataDynamics.ActiveReports.TextBox txtLoginDate1;
        private DataDynamics.ActiveReports.TextBox txtLoginStatus1;
        private DataDynamics.ActiveReports.ReportInfo ReportInfo1;
        private DataDynamics.ActiveReports.Label lblEnd1;


        public RptLogin(DateTime objStartDate1, DateTime objEndDate1)
        {
            dtStartDate = objStartDate1;
            dtEndDate = objEndDate1;
            InitializeComponent();
        }
        #region ActiveReport Designer generated code
        private void ActiveReport_ReportStart(object sender, EventArgs e)
        {
            // ToShortDateString follows the current thread culture, so the same range reads
            // differently on servers set to different cultures.
            lblDateRange1.Text = "From " + dtStartDate.ToShortDateString() + " to " + dtEndDate.ToShortDateString();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sections are added in the order report header, page header, detail, page footer, report
        /// footer, and each control belongs to exactly one of them.
        /// </summary>
        private void InitializeComponent()
        {
            this.ReportHeader = new DataDynamics.ActiveReports.ReportHeader();
            this.PageHeader = new DataDynamics.ActiveReports.PageHeader();
            this.Detail = new DataDynamics.ActiveReports.Detail();
            this.PageFooter = new DataDynamics.ActiveReports.PageFooter();
            this.ReportFooter = new DataDynamics.ActiveReports.ReportFooter();
            this.lblTitle1 = new DataDynamics.ActiveReports.Label();
            this.lblDateRange1 = new DataDynamics.ActiveReports.Label();
            this.lblUserName1 = new DataDynamics.ActiveReports.Label();
            this.lblLastName1 = new DataDynamics.ActiveReports.Label();
            this.lblFirstName1 = new DataDynamics.ActiveReports.Label();
            this.lblLoginDate1 = new DataDynamics.ActiveReports.Label();
            this.lblLoginStatus1 = new DataDynamics.ActiveReports.Label();
            this.txtUserName1 = new DataDynamics.ActiveReports.TextBox();
            this.txtLastName1 = new DataDynamics.ActiveReports.TextBox();
            this.txtFirstName1 = new DataDynamics.ActiveReports.TextBox();
            this.txtLoginDate1 = new DataDynamics.ActiveReports.TextBox();
            this.txtLoginStatus1 = new DataDynamics.ActiveReports.TextBox();
            this.ReportInfo1 = new DataDynamics.ActiveReports.ReportInfo();
            this.lblEnd1 = new DataDynamics.ActiveReports.Label();
            // ReportHeader
            this.ReportHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.lblTitle1,
            this.lblDateRange1});
            this.lblTitle1.Text = "Sign-in Report";
            // PageHeader
            this.PageHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.lblUserName1,
            this.lblLastName1,
            this.lblFirstName1,
            this.lblLoginDate1,
            this.lblLoginStatus1});
            this.lblUserName1.Text = "User Name";
            this.lblLastName1.Text = "Last Name";
            this.lblFirstName1.Text = "First Name";
            this.lblLoginDate1.Text = "Date";
            this.lblLoginStatus1.Text = "Status";
            // Detail
            this.Detail.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.txtUserName1,
            this.txtLastName1,
            this.txtFirstName1,
            this.txtLoginDate1,
            this.txtLoginStatus1});
            this.txtUserName1.DataField = "UserName";
            this.txtLastName1.DataField = "LastName";
            this.txtFirstName1.DataField = "FirstName";
            this.txtLoginDate1.DataField = "LoginDate";
            this.txtLoginDate1.OutputFormat = classes.RptLogin.txtLoginDate1_OutputFormat;
            this.txtLoginStatus1.DataField = "LoginStatus";
            this.txtLoginStatus1.OutputFormat = classes.RptLogin.txtLoginStatus1_OutputFormat;
            // PageFooter
            this.PageFooter.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.ReportInfo1});
            this.ReportInfo1.FormatString = "Run {RunDateTime}";
            // ReportFooter
            this.ReportFooter.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.lblEnd1});
            this.lblEnd1.Text = "End of Report";
            // RptLogin
            this.Sections.Add(this.ReportHeader);
            this.Sections.Add(this.PageHeader);
            this.Sections.Add(this.Detail);
            this.Sections.Add(this.PageFooter);
            this.Sections.Add(this.ReportFooter);
            this.ReportStart += new System.EventHandler(this.ActiveReport_ReportStart);
        }
        #endregion
    }
}
