/*
 * Defines an ActiveReports report, derived from ActiveReport3, with report and page header and
 * footer sections and a detail section. It also holds the text boxes and labels laid out in those
 * sections, and its constructor takes a start and an end date.
 */
using System;


namespace LordeRia
{
    public class RptFileAccess : DataDynamics.ActiveReports.ActiveReport3
    {
        private DateTime dt1;
        private DateTime dt2;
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
        }
        #region ActiveReport Designer generated code
        /// <summary>
        /// Handler for the ActiveReports ReportStart event, which is raised before the report
        /// begins processing its data.
        /// </summary>
        private void ActiveReport_ReportStart(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Standard dispose pattern: disposing is true when called from Dispose() and false when
        /// called from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }
        #endregion
    }
}
