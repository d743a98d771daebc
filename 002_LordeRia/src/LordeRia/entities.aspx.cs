/*
 * Lists entities for a system administrator in a grid, ten at a time. The search, paging and
 * sorting handlers only change state that the view state keeps across postbacks. OnPreRender then
 * binds the grid once from that state, after every handler of the request has run. Without search
 * text, Entity.GetList returns just the page. With search text, every row is read and filtered
 * here. Each bound row gets its action links in RowDataBound. Page_Load opens the connection that
 * BindGrid uses, and OnUnload closes it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DravaNo;

namespace LordeRia
{
    /// <summary>
    /// The list of entities for a system administrator: searched by the start of the name, a page
    /// at a time, sorted by name, with links to edit, manage and delete each entity.
    /// </summary>
    public partial class entities : System.Web.UI.Page
    {
        /// <summary>
        /// Used as the page length for GetList, as the step for ChangePage and in the test that
        /// shows the Next link.
        /// </summary>
        const int intPageSize = 10;

        DravaNo.User objUser;
        DravaNo.Labels objLabels;
        SqlConnection dbcConn1;
        DravaNo.DBAccess objDBAccess;

        #region Paging, sorting and search state (kept in the view state)
        /// <summary>
        /// The index of the first row of the page shown.
        /// </summary>
        public int StartRowIndex
        {
            // Missing on the first request, so the list starts at row 0.
            get { return ViewState["StartRowIndex"] == null ? 0 : (int)ViewState["StartRowIndex"]; }
            set { ViewState["StartRowIndex"] = value; }
        }

        /// <summary>
        /// The list starts sorted by name, ascending.
        /// </summary>
        public string LastSortColumn
        {
            get { return (string)ViewState["LastSortColumn"] ?? "EntityName"; }
            set { ViewState["LastSortColumn"] = value; }
        }

        /// <summary>
        /// Of the sort state, only the direction is passed to GetList; LastSortColumn is used by
        /// gvEntities1_Sorting to decide whether to reverse.
        /// </summary>
        public string LastSortDirection
        {
            get { return (string)ViewState["LastSortDirection"] ?? "ASC"; }
            set { ViewState["LastSortDirection"] = value; }
        }

        /// <summary>
        /// An empty string means no search, and BindGrid then lets GetList do the paging.
        /// </summary>
        public string LastSearchText
        {
            get { return (string)ViewState["LastSearchText"] ?? ""; }
            set { ViewState["LastSearchText"] = value; }
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            objUser = (DravaNo.User)Session["objUser"];
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            if (objUser.IsSystemAdmin != 1)
            {
                Response.Redirect("noaccess.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            SetLabels();
            objDBAccess = new DBAccess();
            // OpenDBConnection returns the connection that BindGrid uses later in the request.
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
        }

        protected void btnSearch1_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            // Clearing the box and searching again removes the filter. The reset to row 0 shows
            // the new results from their first page.
            LastSearchText = txtEntityName1.Text.Trim();
            StartRowIndex = 0;
        }

        protected void btnAdd1_Click(object sender, EventArgs e)
        {
            Response.Redirect("entdetails.aspx");
        }

        protected void ChangePage(object sender, CommandEventArgs e)
        {
            // Any argument other than "Next" steps back. From row 10, "Next" gives 20 and the
            // other gives 0; from row 0, stepping back stays at 0.
            StartRowIndex = Math.Max(0, StartRowIndex + ((string)e.CommandArgument == "Next" ? intPageSize : -intPageSize));
        }

        /// <summary>
        /// The same column again reverses the direction; another column sorts ascending.
        /// </summary>
        protected void gvEntities1_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The direction is worked out before LastSortColumn is overwritten, because it
            // compares against the previous column. Sorting "EntityName" while it is "ASC" gives
            // "DESC", sorting it again gives "ASC", and any other column gives "ASC".
            LastSortDirection = (e.SortExpression == LastSortColumn && LastSortDirection == "ASC") ? "DESC" : "ASC";
            LastSortColumn = e.SortExpression;
            StartRowIndex = 0;
        }

        /// <summary>
        /// The grid is bound once a request, after the handlers have set the state.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            BindGrid();
            base.OnPreRender(e);
        }

        /// <summary>
        /// Shows the page of entities at StartRowIndex. Without a search, EntityGetList pages the
        /// rows itself; it has no name filter, so a search takes all the rows, in the same order,
        /// and keeps those whose name starts with the search text.
        /// </summary>
        private void BindGrid()
        {
            DravaNo.Entity objEntity = new DravaNo.Entity();
            DataTable dtEntities = new DataTable();
            // The three columns are the schema GetList fills. The grid shows them, and
            // gvEntities1_RowDataBound reads EntityID and EntityName.
            dtEntities.Columns.Add("EntityID", typeof(int));
            dtEntities.Columns.Add("EntityName", typeof(string));
            dtEntities.Columns.Add("Description", typeof(string));
            int intTotalItems = 0;
            if (LastSearchText == "")
            {
                dtEntities = objEntity.GetList(dbcConn1, objDBAccess, dtEntities, true, StartRowIndex, intPageSize, LastSortDirection);
                // The total count is what lets the Next link know whether more rows follow this
                // page.
                intTotalItems = objEntity.GetListCount(dbcConn1, objDBAccess);
            }
            else
            {
                // Clone copies only the schema, so dtEntities stays empty to receive the matching
                // rows of the page.
                DataTable dtAll = objEntity.GetList(dbcConn1, objDBAccess, dtEntities.Clone(), true, 0, 0, LastSortDirection);
                foreach (DataRow drEntity in dtAll.Rows)
                {
                    // Case-insensitive prefix match: "ac" matches "Acme" but not "Bacon".
                    if (!((string)drEntity["EntityName"]).StartsWith(LastSearchText, StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }
                    // intTotalItems counts the matches before this row, so it is the row's index
                    // among the matches. With StartRowIndex 10 and 25 matches, matches 10 to 19
                    // are imported and the count ends at 25.
                    if (intTotalItems >= StartRowIndex && dtEntities.Rows.Count < intPageSize)
                    {
                        dtEntities.ImportRow(drEntity);
                    }
                    intTotalItems++;
                }
            }
            gvEntities1.DataSource = dtEntities;
            gvEntities1.DataBind();
            // An empty page hides the grid and both links.
            bool boolFound = dtEntities.Rows.Count > 0;
            gvEntities1.Visible = boolFound;
            lnkPrevious.Visible = boolFound && StartRowIndex > 0;
            // At row 20 of 25 rows, 30 < 25 is false and Next is hidden. At row 10 it is shown.
            lnkNext.Visible = boolFound && StartRowIndex + intPageSize < intTotalItems;
            if (boolFound)
            {
                lblEntitiesDesc1.Text = objLabels.GetLabel("EntitiesDesc");
            }
            else if (LastSearchText != "")
            {
                // The search text is user input placed in label markup, hence HtmlEncode.
                lblEntitiesDesc1.Text = String.Format(objLabels.GetLabel("EntitiesSearchNotFound"), HttpUtility.HtmlEncode(LastSearchText));
            }
            else
            {
                lblEntitiesDesc1.Text = objLabels.GetLabel("EntitiesNotFound");
            }
        }

        /// <summary>
        /// Puts the links to edit the entity, its e-mail recipients, who may reach it, and to
        /// delete it in the row's last cell.
        /// </summary>
        protected void gvEntities1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header, footer and pager rows carry no entity.
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
                return;
            }
            DataRowView drvEntity = (DataRowView)e.Row.DataItem;
            string strID = drvEntity["EntityID"].ToString();
            // The links go in the last column, after the columns whose headers SetLabels sets.
            TableCell tcLinks = e.Row.Cells[e.Row.Cells.Count - 1];
            AddLink(tcLinks, "entdetails.aspx?id=" + strID, "EntitiesEdit");
            AddLink(tcLinks, "manageemail.aspx?id=" + strID + "&from=entity", "EntitiesEmail");
            AddLink(tcLinks, "managessg.aspx?id=" + strID + "&from=entity", "EntitiesAccess");
            // The name is URL-encoded because it goes into the query string, where a name such as
            // "A&B" would otherwise split into two parameters. The type is the enum's int value.
            AddLink(tcLinks, "delete.aspx?id=" + strID + "&name=" + HttpUtility.UrlEncode((string)drvEntity["EntityName"]) + "&type=" + (int)Enums.ObjectType.Entity, "EntitiesDelete");
        }

        private void AddLink(TableCell tcLinks, string strUrl, string strLabelName)
        {
            HyperLink hlLink = new HyperLink();
            hlLink.NavigateUrl = strUrl;
            hlLink.Text = objLabels.GetLabel(strLabelName);
            tcLinks.Controls.Add(hlLink);
            // Separates the links in the cell.
            tcLinks.Controls.Add(new LiteralControl(" "));
        }

        private void SetLabels()
        {
            Master.PageTitle = objLabels.GetLabel("EntitiesTitle");
            btnSearch1.Text = objLabels.GetLabel("EntitiesSearchButton");
            btnAdd1.Text = objLabels.GetLabel("EntitiesAddButton");
            vregxentityname1.ErrorMessage = objLabels.GetLabel("EntitiesNameInvalid");
            lnkPrevious.Text = objLabels.GetLabel("EntitiesPrevious");
            lnkNext.Text = objLabels.GetLabel("EntitiesNext");
            // Columns 0 and 1 are the name and description columns.
            gvEntities1.Columns[0].HeaderText = objLabels.GetLabel("EntitiesColumnName");
            gvEntities1.Columns[1].HeaderText = objLabels.GetLabel("EntitiesColumnDescription");
        }

        protected override void OnUnload(EventArgs e)
        {
            // Skips closing when no connection was opened.
            if (dbcConn1 != null)
            {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }

        /// <summary>
        /// Typed as _default so SetLabels can set PageTitle.
        /// </summary>
        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
