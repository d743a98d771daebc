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
    public class reportgen : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        RptFileUpload objRptFileUpload;
        RptFileAccess objRptFileAccess;
        RptLogin objRptLogin;
        byte[] objByte;
        DataTable dtData;
        int intTotalCount;
        string strReportType;
        DateTime dtStartDate;
        DateTime dtEndDate;
        string strOrderBy;
        

        /// <summary>
        /// Makes the report that a report page left in the session (rows, type, dates, order and
        /// format) and sends it as a file; for a format by e-mail (Server.Execute from the report
        /// page) it leaves the file in Context.Items["objByte"] for the page to mail.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["objUser"] == null)
            {
                Response.Redirect("login.aspx");
            }
            dtData = (DataTable)Session["dtReportData"];
            if (dtData == null)
            {
                Response.Redirect("reports.aspx");
            }
            strReportType = (string)Session["strReportType"];
            dtStartDate = (DateTime)Session["dtReportStartDate"];
            dtEndDate = (DateTime)Session["dtReportEndDate"];
            strOrderBy = (string)Session["strReportOrderBy"];
            string strFormat = (string)Session["strReportFormat"];
            dtData.DefaultView.Sort = strOrderBy;
            dtData = dtData.DefaultView.ToTable();
            if (strFormat.StartsWith("Excel"))
            {
                GenerateExcel();
            }
            else
            {
                GeneratePdf();
            }
            if (strFormat.EndsWith("Email"))
            {
                Context.Items["objByte"] = objByte;
                return;
            }
            Response.Clear();
            Response.ContentType = strFormat == "Excel" ? "application/vnd.ms-excel" : "application/pdf";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + strReportType + (strFormat == "Excel" ? ".xls" : ".pdf"));
            Response.BinaryWrite(objByte);
            Response.End();
        }
        
     
        
        /// <summary>
        /// Lays out the report of strReportType over dtData, as the ActiveReports object it runs.
        /// </summary>
        private DataDynamics.ActiveReports.ActiveReport3 RunReport()
        {
            DataDynamics.ActiveReports.ActiveReport3 objReport;
            if (strReportType == "FileUpload")
            {
                objReport = objRptFileUpload = new RptFileUpload(dtStartDate, dtEndDate);
            }
            else if (strReportType == "FileAccess")
            {
                objReport = objRptFileAccess = new RptFileAccess(dtStartDate, dtEndDate);
            }
            else
            {
                objReport = objRptLogin = new RptLogin(dtStartDate, dtEndDate);
            }
            objReport.DataSource = dtData;
            objReport.Run();
            return objReport;
        }

        /// <summary>
        /// Hands a report page's rows, with the report's type, dates, order and format, to
        /// reportgen.aspx through the session: for PDF or Excel the browser is sent there for the
        /// file; for a format by e-mail the page goes on to mail it (SendEmail).
        /// </summary>
        public static void HandReport(System.Web.UI.Page objPage, DataTable dtData, string strReportType, DateTime dtStart, DateTime dtEnd, string strOrderBy, string strFormat)
        {
            objPage.Session["dtReportData"] = dtData;
            objPage.Session["strReportType"] = strReportType;
            objPage.Session["dtReportStartDate"] = dtStart;
            objPage.Session["dtReportEndDate"] = dtEnd;
            objPage.Session["strReportOrderBy"] = strOrderBy;
            objPage.Session["strReportFormat"] = strFormat;
            if (!strFormat.EndsWith("Email"))
            {
                objPage.Response.Redirect("reportgen.aspx");
            }
        }

        /// <summary>
        /// Mails a report file that reportgen.aspx made, in the format strRepFmt, to strTo through
        /// web.config's mail settings; false, and nothing sent, when there is no address.
        /// </summary>
        public static bool SendReport(string strTo, byte[] objFile, string strRepFmt, string strReportType, string strSubject)
        {
            if (String.IsNullOrEmpty(strTo))
            {
                return false;
            }
            System.Net.Mail.MailMessage objMail = new System.Net.Mail.MailMessage();
            objMail.To.Add(strTo);
            objMail.Subject = strSubject;
            objMail.Body = strSubject;
            objMail.Attachments.Add(new System.Net.Mail.Attachment(new System.IO.MemoryStream(objFile), strReportType + (strRepFmt.StartsWith("Excel") ? ".xls" : ".pdf")));
            new System.Net.Mail.SmtpClient().Send(objMail);
            return true;
        }

        private void GenerateExcel()
        {
            System.IO.MemoryStream objStream = new System.IO.MemoryStream();
            new DataDynamics.ActiveReports.Export.Xls.XlsExport().Export(RunReport().Document, objStream);
            objByte = objStream.ToArray();
        }
        
        private void GeneratePdf()
        {
            System.IO.MemoryStream objStream = new System.IO.MemoryStream();
            new DataDynamics.ActiveReports.Export.Pdf.PdfExport().Export(RunReport().Document, objStream);
            objByte = objStream.ToArray();
        }
    }
}
