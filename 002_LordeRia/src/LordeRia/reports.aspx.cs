using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace LordeRia
{
    public partial class reports : System.Web.UI.Page
    {
        DravaNo.User objUser;
        SqlConnection dbcConn1;
        DravaNo.DBAccess objDBAccess;
        DravaNo.Labels objLabels;
        DataTable dtReport;
        protected System.Web.UI.WebControls.Table Table1;
        protected System.Web.UI.WebControls.Label lblReportDesc1;
        protected System.Web.UI.WebControls.Table Table2;
        protected System.Web.UI.WebControls.ValidationSummary validationsummary2;
        protected System.Web.UI.WebControls.TextBox txtReportName1;
        protected System.Web.UI.WebControls.Button btnSearch1;
        protected System.Web.UI.WebControls.RegularExpressionValidator vregxreportname1;
        protected AjaxControlToolkit.AutoCompleteExtender autoComplete1;
        protected System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected System.Web.UI.WebControls.Label lblSpacer2;
        protected System.Web.UI.WebControls.LinkButton lnkNext;
        protected System.Web.UI.WebControls.GridView gvReport1;
        protected System.Web.UI.WebControls.Table Table3;

        /// <summary>
        /// Set to 0 explicitly, but no method shown on this page reads the value.
        /// </summary>
        int intAccessLevel = 0;

        private string tblCols1;
        private string tblRows1;
        private string strMsg;
        /// <summary>
        /// Counts the entries newly shown in gvReport1.
        /// </summary>
        private int intGVReportIndex;   //  GVReport new Shown entries
        private int intPreviousPageRows;    //  Defaults number of entries in GVReport1 when Previous was clicked


        // This hidden field will carry the start page number when Previous or Next are clicked.
        public string StartPageNumber
        {
            get { return this.hidStartPageNumber1.Value; }
            set { this.hidStartPageNumber1.Value = value; }
        }

        // This hidden field will carry the column used when sorting the gridview.
        public string LastSortColumn
        {
            get { return this.hidLastSortColumn1.Value; }
            set { this.hidLastSortColumn1.Value = value; }
        }

        // This hidden field will carry the direction of a gridview sorting
        public string LastSortDirection
        {
            get { return this.hidLastSortDirection1.Value; }
            set { this.hidLastSortDirection1.Value = value; }
        }

        // This hidden field will carry the search term, when a user made a search report
        public string LastSearchText
        {
            get { return this.hidLastSearchText1.Value; }
            set { this.hidLastSearchText1.Value = value; }
        } 

        /// <summary>
        /// Page_Load and all the grid methods have empty bodies, so gvReport1 is never bound.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSearch1_Click(object sender, EventArgs e)
        {
        }
        
        protected void ChangePage(object sender, CommandEventArgs e)
        {
        }

        private void CreateGV1(bool blnSearch)
        {
        }

        private void CreateGV2(bool blnSearch)
        {
        }

        private void CreateGV(bool blnSearch)
        {
        }

        protected void gvReport1_Sorting(object sender, GridViewSortEventArgs e)
        {
        }

        private void SortGV()
        {
        }

        protected void gvReport1_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
        }


        /// <summary>
        /// Returns null when the master page is not a _default.
        /// </summary>
        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
