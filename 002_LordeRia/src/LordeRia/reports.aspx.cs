/*
 * Lists the reports the signed-in user may run in a sorted, paged grid that can be searched by the
 * start of a name. Each rebuild (CreateGV) reads reports from the database by counting up from ID
 * 1 and keeps those CanAccessReport allows. It then sorts them in memory by the column and
 * direction kept in hidden fields and binds one ten-row page. Page number, sort and last search
 * survive postbacks in hidden fields. Row binding turns each name into a link to that report's
 * page and, for an administrator, adds a link for managing who may run it.
 */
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
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidStartPageNumber1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidLastSortColumn1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidLastSortDirection1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidLastSearchText1;
        /// <summary>
        /// Rows per page; for example, page 1 covers rows 10 to 19 of the sorted table.
        /// </summary>
        const int intPageSize = 10;

        int intAccessLevel = 0;

        private string tblCols1;
        private string tblRows1;
        private string strMsg;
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
        /// The reports that the signed-in user may run, first sorted by name.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // No user in the session sends the request to sign-in.
            objUser = (DravaNo.User)Session["objUser"];
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            // These texts are set on every request, not only the first.
            Master.PageTitle = objLabels.GetLabel("ReportsTitle");
            btnSearch1.Text = objLabels.GetLabel("ReportsSearchButton");
            vregxreportname1.ErrorMessage = objLabels.GetLabel("ReportsNameInvalid");
            lnkPrevious.Text = objLabels.GetLabel("ReportsPrevious");
            lnkNext.Text = objLabels.GetLabel("ReportsNext");
            gvReport1.Columns[0].HeaderText = objLabels.GetLabel("ReportsColumnName");
            gvReport1.Columns[1].HeaderText = objLabels.GetLabel("ReportsColumnDescription");
            objDBAccess = new DravaNo.DBAccess();
            // Opened on every request because CreateGV reads reports through it; OnUnload closes
            // it.
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            // The defaults are set only on the first request; postbacks keep them in the hidden
            // fields.
            if (!IsPostBack)
            {
                StartPageNumber = "0";
                LastSortColumn = "ReportName";
                LastSortDirection = "ASC";
                CreateGV(false);
            }
        }

        protected override void OnUnload(EventArgs e)
        {
            if (dbcConn1 != null)
            {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }

        protected void btnSearch1_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            // Stored trimmed, so a search of only spaces lists every report.
            LastSearchText = txtReportName1.Text.Trim();
            StartPageNumber = "0";
            CreateGV(LastSearchText != "");
        }
        
        protected void ChangePage(object sender, CommandEventArgs e)
        {
            // Math.Max keeps the page at 0 or above; for example, Previous on page 0 stays on page
            // 0.
            StartPageNumber = Math.Max(0, Convert.ToInt32(StartPageNumber) + ((string)e.CommandArgument == "Next" ? 1 : -1)).ToString();
            CreateGV(LastSearchText != "");
        }

        /// <summary>
        /// Puts in dtReport the reports that CanAccessReport lets the user run, those whose name
        /// starts with the search text when blnSearch.
        /// </summary>
        private void FillReportTable(bool blnSearch)
        {
            // The table is rebuilt on every call, so each paging, sort or search step reads the
            // reports again.
            dtReport = new DataTable();
            dtReport.Columns.Add("ReportID", typeof(int));
            dtReport.Columns.Add("ReportName", typeof(string));
            dtReport.Columns.Add("Description", typeof(string));
            Report objReport = new Report();
            // Counts up from ID 1 while GetData finds a report, and stops at the first ID it does
            // not find, so the IDs have to run without gaps.
            for (objReport.ReportID = 1; objReport.GetData(dbcConn1, objDBAccess) == 1; objReport.ReportID++)
            {
                // For a user who is not an administrator, CanAccessReport opens its own connection
                // for each report.
                if (objReport.CanAccessReport(objUser, objReport.ReportID)
                    && (!blnSearch || objReport.ReportName.StartsWith(LastSearchText, StringComparison.CurrentCultureIgnoreCase)))
                {
                    dtReport.Rows.Add(objReport.ReportID, objReport.ReportName, objReport.Description);
                }
            }
        }

        /// <summary>
        /// Binds the page StartPageNumber of dtReport, with the paging links where there is a page
        /// to go to, or says that nothing was found.
        /// </summary>
        private void BindReportPage(bool blnSearch)
        {
            // For example, page 2 starts at row 20.
            int intStart = Convert.ToInt32(StartPageNumber) * intPageSize;
            // Clone copies the columns but not the rows, so only this page's rows are imported.
            DataTable dtPage = dtReport.Clone();
            // Stops at the end of the table or after ten rows, whichever comes first.
            for (intGVReportIndex = intStart; intGVReportIndex < dtReport.Rows.Count && intGVReportIndex < intStart + intPageSize; intGVReportIndex++)
            {
                dtPage.ImportRow(dtReport.Rows[intGVReportIndex]);
            }
            gvReport1.DataSource = dtPage;
            gvReport1.DataBind();
            // An empty page hides the grid and, with it, both paging links.
            gvReport1.Visible = dtPage.Rows.Count > 0;
            lnkPrevious.Visible = gvReport1.Visible && intStart > 0;
            // For example, with 12 reports on page 1, 20 < 12 is false, so Next is hidden.
            lnkNext.Visible = gvReport1.Visible && intStart + intPageSize < dtReport.Rows.Count;
            if (gvReport1.Visible)
                lblReportDesc1.Text = objLabels.GetLabel("ReportsDesc");
            else
                lblReportDesc1.Text = blnSearch ? String.Format(objLabels.GetLabel("ReportsSearchNotFound"), HttpUtility.HtmlEncode(LastSearchText)) : objLabels.GetLabel("ReportsNotFound");
        }

        private void CreateGV(bool blnSearch)
        {
            // Sorting comes before paging, so each page is a slice of the whole sorted list.
            FillReportTable(blnSearch);
            SortGV();
            BindReportPage(blnSearch);
        }

        /// <summary>
        /// The same column again reverses the direction; another column sorts ascending.
        /// </summary>
        protected void gvReport1_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Clicking the same column while it is ascending flips it to DESC; every other click
            // sorts ASC.
            LastSortDirection = (e.SortExpression == LastSortColumn && LastSortDirection == "ASC") ? "DESC" : "ASC";
            LastSortColumn = e.SortExpression;
            // A new sort returns to the first page.
            StartPageNumber = "0";
            CreateGV(LastSearchText != "");
        }

        private void SortGV()
        {
            // Sorts on the grid's sort expression and direction, as in "ReportName ASC".
            dtReport.DefaultView.Sort = LastSortColumn + " " + LastSortDirection;
            // ToTable copies the rows in view order, so BindReportPage can index them in sorted
            // order.
            dtReport = dtReport.DefaultView.ToTable();
        }

        /// <summary>
        /// The report's name opens its page (report<ReportID>.aspx); a system administrator also
        /// gets a link to say who may run it.
        /// </summary>
        protected void gvReport1_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
                return;
            }
            DataRowView drvReport = (DataRowView)e.Row.DataItem;
            // The link target is built from the ID, for example report2.aspx for ID 2. The name is
            // encoded for the cell's HTML.
            e.Row.Cells[0].Text = "<a href=\"report" + drvReport["ReportID"] + ".aspx\">" + HttpUtility.HtmlEncode((string)drvReport["ReportName"]) + "</a>";
            if (objUser.IsSystemAdmin == 1)
            {
                // Column 2 is filled only for a system administrator (IsSystemAdmin equal to 1).
                e.Row.Cells[2].Text = "<a href=\"managereport.aspx?id=" + drvReport["ReportID"] + "\">" + objLabels.GetLabel("ReportsManage") + "</a>";
            }
        }


        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
