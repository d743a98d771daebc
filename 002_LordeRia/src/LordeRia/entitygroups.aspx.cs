/*
 * Lists the entity groups for system administrators, with a name search, column sorting and
 * Previous/Next paging over a grid of ten rows. Each request opens a database connection in
 * Page_Load and closes it in OnUnload. The search text, sort column, sort direction and page index
 * are kept in the view state, so every post-back rebuilds the grid through BindGrid from them.
 * Searching, sorting and the first load go back to page 0, while ChangePage moves one page and
 * keeps the rest. Each row links to the pages that edit the group, its entities, e-mail recipients
 * and access, and to its deletion.
 */
namespace LordeRia
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class entitygroups : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Table Table1;
		protected System.Web.UI.WebControls.Label lblEntityGroupsDesc1;
		protected System.Web.UI.WebControls.Table Table2;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
		protected System.Web.UI.WebControls.TextBox txtEntityGroupName1;
		protected System.Web.UI.WebControls.Button btnSearch1;
		protected System.Web.UI.WebControls.Label lblSpacer1;
		protected System.Web.UI.WebControls.Button btnAdd1;
		protected System.Web.UI.WebControls.RegularExpressionValidator vregxentitygroupname1;
		protected AjaxControlToolkit.AutoCompleteExtender autoComplete1;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.Label lblSpacer2;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.GridView gvEntityGroups1;
		protected System.Web.UI.WebControls.Table Table3;
		
        private DravaNo.User currentUser;
        private System.Data.SqlClient.SqlConnection connection;
        private DravaNo.DBAccess dbAccess;
        private DravaNo.Labels labels;
        private string connectionString;
        private string sortExpression;
        private string searchFilter;
        private int pageSize;
        private int pageCount;
        private int recordCount;
        private System.Data.DataTable resultsTable;

        public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}
		
		#region StartPageNumber
		/// <summary>
		/// The index of the grid's page shown, kept in the view state so Previous and Next move on
		/// from it.
		/// </summary>
		public string StartPageNumber
		{
			get
			{
                return (string)ViewState["StartPageNumber"];
			}
			
			set
			{
				ViewState["StartPageNumber"] = value;
			}
		}
		#endregion
		
		#region LastSortColumn
		/// <summary>
		/// The column the grid is sorted by, kept in the view state.
		/// </summary>
		public string LastSortColumn
		{
			get
			{
                return (string)ViewState["LastSortColumn"];
			}
			set
			{
				ViewState["LastSortColumn"] = value;
			}
		}
		#endregion
		
		#region LastSortDirection
		/// <summary>
		/// ASC or DESC, kept in the view state; the same header again reverses it.
		/// </summary>
		public string LastSortDirection
		{
			get
			{
                return (string)ViewState["LastSortDirection"];
			}
			set
			{
				ViewState["LastSortDirection"] = value;
			}
		}
		#endregion
		
		#region LastSearchText
		/// <summary>
		/// The text of the last search, kept in the view state so paging and sorting keep it.
		/// </summary>
		public string LastSearchText
		{
			get
			{
                return (string)ViewState["LastSearchText"];
			}
			set
			{
				ViewState["LastSearchText"] = value;
			}
		}
		#endregion
		
		protected void Page_Load(System.Object sender, System.EventArgs e)
		{
			// The user and labels come from the session that the login page fills;
			// Response.Redirect ends the request, so the lines below run only for a signed-in
			// system administrator.
			currentUser = (DravaNo.User)Session["objUser"];
			if (currentUser == null)
			{
				Response.Redirect("login.aspx");
			}
			if (currentUser.IsSystemAdmin != 1)
			{
				Response.Redirect("noaccess.aspx");
			}
			labels = (DravaNo.Labels)Session["objLabels"];
			connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["LordeRia"].ConnectionString;
			dbAccess = new DravaNo.DBAccess();
			connection = dbAccess.OpenDBConnection(new System.Data.SqlClient.SqlConnection(connectionString));
			pageSize = 10;
			// SetLabels runs on every request, before any binding, so the texts are set whichever
			// event follows.
			SetLabels();
			if (!IsPostBack)
			{
				// These defaults are set on the first request only; post-backs read them back from
				// the view state.
				LastSearchText = "";
				LastSortColumn = "strEntityGroupName";
				LastSortDirection = "ASC";
				BindGrid(true);
			}
		}

        protected void btnSearch1_Click(Object sender, EventArgs e)
		{
			// When a validator rejects the input, the grid keeps its last results and
			// LastSearchText is left unchanged.
			if (!Page.IsValid)
			{
				return;
			}
			LastSearchText = txtEntityGroupName1.Text.Trim();
			BindGrid(true);
		}

        protected void btnAdd1_Click(Object sender, EventArgs e)
		{
			Response.Redirect("entgroupdetails.aspx");
		}

        /// <summary>
        /// Shows the page StartPageNumber (the first when reset) of the groups whose names begin
        /// with LastSearchText, sorted by LastSortColumn; GetList takes no search text, so the
        /// rows are filtered here.
        /// </summary>
        private void BindGrid(bool reset)
		{
			if (reset)
			{
				StartPageNumber = "0";
			}
			EntityGroup entityGroup = new EntityGroup();
			// recordCount counts all groups, not the filtered ones, and is used only to choose the
			// empty message below.
			recordCount = entityGroup.GetListCount(connection, dbAccess);
			searchFilter = LastSearchText;
			resultsTable = entityGroup.GetList(connection, dbAccess, new DataTable(), 0, 0, LastSortDirection);
			// Select() returns an array of the rows, so rows can be marked deleted during the
			// loop. An empty LastSearchText matches every name and deletes none. For example, a
			// search for "ab" keeps "Abc" and "ABx", because case is ignored, and drops "xab".
			foreach (DataRow row in resultsTable.Select())
			{
				if (!row["strEntityGroupName"].ToString().StartsWith(searchFilter, StringComparison.OrdinalIgnoreCase))
				{
					row.Delete();
				}
			}
			// AcceptChanges removes the deleted rows, so Rows.Count below counts only the matches.
			resultsTable.AcceptChanges();
			if (resultsTable.Rows.Count == 0)
			{
				// When nothing matches and there are no groups at all (recordCount 0), the
				// not-found text is shown; otherwise the search-not-found text. For example, 5
				// groups and a search matching none give AssignedSearchNotFound.
				lblEntityGroupsDesc1.Text = labels.GetLabel("EntityGroups" + (recordCount == 0 ? DravaNo.Enums.ILType.AssignedNotFound : DravaNo.Enums.ILType.AssignedSearchNotFound));
				ShowResults(false);
				return;
			}
			lblEntityGroupsDesc1.Text = labels.GetLabel("EntityGroups" + (searchFilter == "" ? DravaNo.Enums.ILType.AssignedFound : DravaNo.Enums.ILType.AssignedSearchFound));
			// For example, "strEntityGroupName DESC": the view sorts the filtered rows, and the
			// grid pages over the sorted view.
			sortExpression = LastSortColumn + " " + LastSortDirection;
			resultsTable.DefaultView.Sort = sortExpression;
			gvEntityGroups1.PageSize = pageSize;
			gvEntityGroups1.PageIndex = Convert.ToInt32(StartPageNumber);
			gvEntityGroups1.DataSource = resultsTable.DefaultView;
			gvEntityGroups1.DataBind();
			// PageCount is known only after DataBind, and SetPagingLinks needs it. For example, 23
			// rows at 10 a page give 3 pages, so on index 2 only Previous shows.
			pageCount = gvEntityGroups1.PageCount;
			ShowResults(true);
		}

        private void SetPagingLinks(bool visible)
		{
			lnkPrevious.Visible = visible && gvEntityGroups1.PageIndex > 0;
			lnkNext.Visible = visible && gvEntityGroups1.PageIndex < pageCount - 1;
		}

        private void ShowResults(bool visible)
		{
			gvEntityGroups1.Visible = visible;
			SetPagingLinks(visible);
		}

        protected void ChangePage(Object sender, CommandEventArgs e)
		{
			// A CommandArgument of "Next" adds one to the page index and any other value subtracts
			// one; BindGrid(false) keeps that index instead of resetting it to 0.
			StartPageNumber = (Convert.ToInt32(StartPageNumber) + (e.CommandArgument.ToString() == "Next" ? 1 : -1)).ToString();
			BindGrid(false);
		}

        /// <summary>
        /// Puts on each group's row the links to edit it, its entities, its e-mail recipients, its
        /// users and user groups, and to delete it.
        /// </summary>
        protected void gvEntityGroups1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			// Header, footer and pager rows keep their content; only data rows get links.
			if (e.Row.RowType != DataControlRowType.DataRow)
			{
				return;
			}
			DataRowView row = (DataRowView)e.Row.DataItem;
			string id = row["intEntityGroupID"].ToString();
			// Cell 1 gets five links that share the group id. Only the name in the delete link is
			// URL-encoded, and &amp; is the HTML form of & between query parameters.
			e.Row.Cells[1].Text = String.Format("<a href=\"entgroupdetails.aspx?id={0}\">{1}</a> | <a href=\"manageeg.aspx?id={0}\">{2}</a> | "
				+ "<a href=\"manageemail.aspx?id={0}&amp;from=entitygroup\">{3}</a> | <a href=\"managessg.aspx?id={0}&amp;from=entitygroup\">{4}</a> | "
				+ "<a href=\"delete.aspx?id={0}&amp;name={5}&amp;type={6}\">{7}</a>", id, labels.GetLabel("EntityGroupsEdit"),
				labels.GetLabel("EntityGroupsEntities"), labels.GetLabel("EntityGroupsEmail"), labels.GetLabel("EntityGroupsAccess"),
				HttpUtility.UrlEncode(row["strEntityGroupName"].ToString()), (int)DravaNo.Enums.ObjectType.EntityGroup, labels.GetLabel("EntityGroupsDelete"));
		}

        protected void gvEntityGroups1_Sorting(System.Object sender, GridViewSortEventArgs e)
		{
			// Clicking the sorted column again switches between ASC and DESC; another column
			// starts at ASC, and any sort goes back to page 0.
			if (e.SortExpression == LastSortColumn)
			{
				LastSortDirection = LastSortDirection == "ASC" ? "DESC" : "ASC";
			}
			else
			{
				LastSortColumn = e.SortExpression;
				LastSortDirection = "ASC";
			}
			BindGrid(true);
		}

        private void SetLabels()
		{
			// Label keys join the page prefix with the name of an ILType member.
			Master.PageTitle = labels.GetLabel("EntityGroups" + DravaNo.Enums.ILType.AssignedPageAndMasterTitle);
			btnSearch1.Text = labels.GetLabel("EntityGroupsSearch");
			btnAdd1.Text = labels.GetLabel("EntityGroups" + DravaNo.Enums.ILType.AddNewButton);
			vregxentitygroupname1.ErrorMessage = labels.GetLabel("EntityGroupsSearchInvalid");
			lnkPrevious.Text = labels.GetLabel("EntityGroupsPrevious");
			lnkNext.Text = labels.GetLabel("EntityGroupsNext");
			gvEntityGroups1.Columns[0].HeaderText = labels.GetLabel("EntityGroups" + DravaNo.Enums.ILType.ColumnHeaderText1);
		}

		protected override void OnUnload(EventArgs e)
		{
			// connection stays null when Page_Load ended before opening it.
			if (connection != null)
			{
				dbAccess.CloseDBConnection(connection);
			}
			base.OnUnload(e);
		}
	}
}
