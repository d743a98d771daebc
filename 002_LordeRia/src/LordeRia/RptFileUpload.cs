/*
 * An ActiveReports 3 file-upload report. It prints a title and the covered date range once, column
 * labels on each page, and one detail row per data row bound by field name. Each page ends with
 * the run time, and the report ends with an end marker. The constructor stores the range, and the
 * ReportStart handler fills the range label from it.
 */
using System;


namespace LordeRia
{
    /// <summary>
    /// ActiveReports 3 layout for the file-upload report, and it receives the date range it covers
    /// through its constructor.
    /// </summary>
    public class RptFileUpload : DataDynamics.ActiveReports.ActiveReport3
    {
        /// <summary>
        /// These dates are set only in the constructor and read only by the ReportStart handler.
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
        private DataDynamics.ActiveReports.Label lblOriginalFileName1;
        private DataDynamics.ActiveReports.Label lblLastName1;
        private DataDynamics.ActiveReports.Label lblDescription1;
        private DataDynamics.ActiveReports.Label lblUploadDate1;
        private DataDynamics.ActiveReports.Label lblFileSize1;
        private DataDynamics.ActiveReports.Label lblAssigned1;
        private DataDynamics.ActiveReports.TextBox txtOriginalFileName1;
        private DataDynamics.ActiveReports.TextBox txtLastName1;
        private DataDynamics.ActiveReports.TextBox txtDescription1;
        private DataDynamics.ActiveReports.TextBox txtUploadDate1;
        private DataDynamics.ActiveReports.TextBox txtFileSize1;
        private DataDynamics.ActiveReports.TextBox txtAssigned1;
        private DataDynamics.ActiveReports.ReportInfo ReportInfo1;
        private DataDynamics.ActiveReports.Label lblEnd1;


        public RptFileUpload(DateTime objStartDate1, DateTime objEndDate1)
        {
            dtStartDate = objStartDate1;
            dtEndDate = objEndDate1;
            InitializeComponent();
        }
        #region ActiveReport Designer generated code
        private void ActiveReport_ReportStart(object sender, EventArgs e)
        {
            // ToShortDateString follows the current thread culture, so the label's date format
            // depends on the server's settings.
            lblDateRange1.Text = "From " + dtStartDate.ToShortDateString() + " to " + dtEndDate.ToShortDateString();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The sections run in the order they are added: report header, page header, detail, page
        /// footer, report footer. "#,##0" prints a file size of 1234567 as 1,234,567.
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
            this.lblOriginalFileName1 = new DataDynamics.ActiveReports.Label();
            this.lblLastName1 = new DataDynamics.ActiveReports.Label();
            this.lblDescription1 = new DataDynamics.ActiveReports.Label();
            this.lblUploadDate1 = new DataDynamics.ActiveReports.Label();
            this.lblFileSize1 = new DataDynamics.ActiveReports.Label();
            this.lblAssigned1 = new DataDynamics.ActiveReports.Label();
            this.txtOriginalFileName1 = new DataDynamics.ActiveReports.TextBox();
            this.txtLastName1 = new DataDynamics.ActiveReports.TextBox();
            this.txtDescription1 = new DataDynamics.ActiveReports.TextBox();
            this.txtUploadDate1 = new DataDynamics.ActiveReports.TextBox();
            this.txtFileSize1 = new DataDynamics.ActiveReports.TextBox();
            this.txtAssigned1 = new DataDynamics.ActiveReports.TextBox();
            this.ReportInfo1 = new DataDynamics.ActiveReports.ReportInfo();
            this.lblEnd1 = new DataDynamics.ActiveReports.Label();
            // ReportHeader
            this.ReportHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.lblTitle1,
            this.lblDateRange1});
            this.lblTitle1.Text = "File Upload Report";
            // PageHeader
            this.PageHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.lblOriginalFileName1,
            this.lblLastName1,
            this.lblDescription1,
            this.lblUploadDate1,
            this.lblFileSize1,
            this.lblAssigned1});
            this.lblOriginalFileName1.Text = "File Name";
            this.lblLastName1.Text = "Last Name";
            this.lblDescription1.Text = "Description";
            this.lblUploadDate1.Text = "Uploaded";
            this.lblFileSize1.Text = "Size";
            this.lblAssigned1.Text = "Assigned To";
            // Detail
            this.Detail.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.txtOriginalFileName1,
            this.txtLastName1,
            this.txtDescription1,
            this.txtUploadDate1,
            this.txtFileSize1,
            this.txtAssigned1});
            this.txtOriginalFileName1.DataField = "OriginalFileName";
            this.txtLastName1.DataField = "LastName";
            this.txtDescription1.DataField = "Description";
            this.txtDescription1.OutputFormat = classes.RptFileUpload.txtDescription1_OutputFormat;
            this.txtUploadDate1.DataField = "UploadDate";
            this.txtUploadDate1.OutputFormat = classes.RptFileUpload.txtUploadDate1_OutputFormat;
            this.txtFileSize1.DataField = "FileSize";
            this.txtFileSize1.OutputFormat = "#,##0";
            this.txtAssigned1.DataField = "EntityName";
            this.txtAssigned1.OutputFormat = classes.RptFileUpload.txtAssigned1_OutputFormat;
            // PageFooter
            this.PageFooter.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.ReportInfo1});
            this.ReportInfo1.FormatString = "Run {RunDateTime}";
            // ReportFooter
            this.ReportFooter.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.lblEnd1});
            this.lblEnd1.Text = "End of Report";
            // RptFileUpload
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
