/*
 * A page that holds one object for each of three report classes, a byte buffer, a DataTable with a
 * total count, a report type, a date range and a sort order. It has separate methods for Excel and
 * PDF output.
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
    public class reportgen : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        RptFileUpload objRev;
        RptFileAccess objRec;
        RptLogin objTra;
        byte[] objByte;
        DataTable dtData;
        int intTotalCount;
        string strReportType;
        DateTime dtStartDate;
        DateTime dtEndDate;
        string strOrderBy;
        

        protected void Page_Load(object sender, EventArgs e)
        {
        }
        
     
        
        private void GenerateExcel()
        {
        }
        
        private void GeneratePdf()
        {
        }
    }
}
