/*
 * Defines the file-access report as an ActiveReports layout. The report header holds the title and
 * the date range, and the page header holds the column captions. The detail section prints one row
 * per data row, bound by field name. Each page footer shows the run time, and the report footer
 * holds an end marker. The constructor stores the range before InitializeComponent wires
 * ReportStart, which writes the range into Label5 when the report runs.
 */
using System;


namespace LordeRia
{
    public class RptFileAccess : DataDynamics.ActiveReports.ActiveReport3
    {
        private DateTime dtStartDate;
        private DateTime dtEndDate;
        private DataDynamics.ActiveReports.PageHeader PageHeader;
        private DataDynamics.ActiveReports.Detail Detail;
        private DataDynamics.ActiveReports.PageFooter PageFooter;
        private DataDynamics.ActiveReports.TextBox OriginalFileName1;
        private DataDynamics.ActiveReports.TextBox Lastname1;
        private DataDynamics.ActiveReports.Label TextBox8;
        private DataDynamics.ActiveReports.Label Label1;
        private DataDynamics.ActiveReports.Label Label4;
        private DataDynamics.ActiveReports.TextBox TransDate1;
        private DataDynamics.ActiveReports.TextBox TransTime1;
        private DataDynamics.ActiveReports.ReportInfo ReportInfo1;
        private DataDynamics.ActiveReports.ReportHeader ReportHeader;
        private DataDynamics.ActiveReports.Label label2;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter;
        private DataDynamics.ActiveReports.Label Label5;
        private DataDynamics.ActiveReports.Label Label6;
        private DataDynamics.ActiveReports.Label Label7;
        private DataDynamics.ActiveReports.Label Label8;
        private DataDynamics.ActiveReports.TextBox Access1;


        public RptFileAccess(DateTime objStartDate1, DateTime objEndDate1)
        {
            dtStartDate = objStartDate1;
            dtEndDate = objEndDate1;
            // The dates are stored first because ReportStart, which is wired here, reads them when
            // the report runs.
            InitializeComponent();
        }
        #region ActiveReport Designer generated code
        private void ActiveReport_ReportStart(object sender, EventArgs e)
        {
            // Only the date parts are shown, in the current culture's short date format.
            Label5.Text = "From " + dtStartDate.ToShortDateString() + " to " + dtEndDate.ToShortDateString();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// TransDate1 and TransTime1 both bind FileAccessDate and differ only in output format, so
        /// one value fills a date column and a 12-hour time column.
        /// </summary>
        private void InitializeComponent()
        {
            this.ReportHeader = new DataDynamics.ActiveReports.ReportHeader();
            this.PageHeader = new DataDynamics.ActiveReports.PageHeader();
            this.Detail = new DataDynamics.ActiveReports.Detail();
            this.PageFooter = new DataDynamics.ActiveReports.PageFooter();
            this.ReportFooter = new DataDynamics.ActiveReports.ReportFooter();
            this.label2 = new DataDynamics.ActiveReports.Label();
            this.Label5 = new DataDynamics.ActiveReports.Label();
            this.Label1 = new DataDynamics.ActiveReports.Label();
            this.TextBox8 = new DataDynamics.ActiveReports.Label();
            this.Label4 = new DataDynamics.ActiveReports.Label();
            this.Label6 = new DataDynamics.ActiveReports.Label();
            this.Label7 = new DataDynamics.ActiveReports.Label();
            this.OriginalFileName1 = new DataDynamics.ActiveReports.TextBox();
            this.Lastname1 = new DataDynamics.ActiveReports.TextBox();
            this.TransDate1 = new DataDynamics.ActiveReports.TextBox();
            this.TransTime1 = new DataDynamics.ActiveReports.TextBox();
            this.Access1 = new DataDynamics.ActiveReports.TextBox();
            this.ReportInfo1 = new DataDynamics.ActiveReports.ReportInfo();
            this.Label8 = new DataDynamics.ActiveReports.Label();
            // ReportHeader
            this.ReportHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.label2,
            this.Label5});
            this.label2.Text = "File Access Report";
            // PageHeader
            this.PageHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.Label1,
            this.TextBox8,
            this.Label4,
            this.Label6,
            this.Label7});
            this.Label1.Text = "File Name";
            this.TextBox8.Text = "Last Name";
            this.Label4.Text = "Date";
            this.Label6.Text = "Time";
            this.Label7.Text = "Access";
            // Detail
            this.Detail.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.OriginalFileName1,
            this.Lastname1,
            this.TransDate1,
            this.TransTime1,
            this.Access1});
            this.OriginalFileName1.DataField = "OriginalFileName";
            this.Lastname1.DataField = "LastName";
            this.TransDate1.DataField = "FileAccessDate";
            this.TransDate1.OutputFormat = classes.RptFileAccess.txtAccessDate1_OutputFormat;
            this.TransTime1.DataField = "FileAccessDate";
            this.TransTime1.OutputFormat = "hh:mm tt";
            this.Access1.DataField = "AccessType";
            // PageFooter
            this.PageFooter.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.ReportInfo1});
            this.ReportInfo1.FormatString = "Run {RunDateTime}";
            // ReportFooter
            this.ReportFooter.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.Label8});
            this.Label8.Text = "End of Report";
            // RptFileAccess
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
