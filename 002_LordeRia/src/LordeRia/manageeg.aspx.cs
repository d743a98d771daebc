namespace LordeRia
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Page class for assigning entities to an entity group through a searchable, paged grid with
	/// submit and cancel.
	/// </summary>
	public class manageeg : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Table Table1;
		protected System.Web.UI.WebControls.Label lblEntGroupDesc1;
		protected System.Web.UI.WebControls.Table Table2;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary2;
		protected System.Web.UI.WebControls.TextBox txtEntName1;
		protected System.Web.UI.WebControls.Button btnSearch1;
		protected System.Web.UI.WebControls.Label lblSpacer1;
		protected System.Web.UI.WebControls.Button btnAdd1;
		protected System.Web.UI.WebControls.Button btnCancel2;
		protected System.Web.UI.WebControls.CustomValidator vcustGridview2;
		protected System.Web.UI.WebControls.RegularExpressionValidator vregxentname1;
		protected AjaxControlToolkit.AutoCompleteExtender autoComplete1;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.Label lblSpacer2;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.GridView gvEnt1;
		protected System.Web.UI.WebControls.Table Table3;
		protected System.Web.UI.WebControls.Button btnSubmit1;
		protected System.Web.UI.WebControls.Button btnCancel1;

        private DravaNo.User currentUser;
        private EntityGroup entityGroup;
        private System.Data.SqlClient.SqlConnection connection;
        private DravaNo.DBAccess dbAccess;
        private DravaNo.Labels labels;
        private int entityGroupId;
        private string connectionString;
        private string sortExpression;
        private string searchFilter;
        private int pageSize;
        private int pageCount;
        private int recordCount;
        private System.Data.DataTable resultsTable;
		
		/// <summary>
		/// Throws InvalidCastException if the master page is not a _default.
		/// </summary>
		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}
		
		#region hiddenid
		/// <summary>
		/// The id of the entity group managed, from the query string, kept in the view state.
		/// </summary>
		public string HiddenID
		{
			get
			{
                return (string)ViewState["HiddenID"];
			}
			
			set
			{
				ViewState["HiddenID"] = value;
			}
		}
		#endregion
		
		#region PageStatus
		/// <summary>
		/// The view shown, and the QueryType of its list: Assigned, or Unassigned while adding; kept in
		/// the view state.
		/// </summary>
		public string PageStatus
		{
			get
			{
                return (string)ViewState["PageStatus"];
			}
			
			set
			{
				ViewState["PageStatus"] = value;
			}
		}
		#endregion
		
		#region StartPageNumber
		/// <summary>
		/// The index of the grid's page shown, kept in the view state so Previous and Next move on from
		/// it.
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
			if (!IsPostBack)
			{
				HiddenID = Request.QueryString["id"];
			}
			entityGroupId = Convert.ToInt32(HiddenID);
			entityGroup = new EntityGroup();
			entityGroup.EntityGroupID = entityGroupId;
			if (entityGroupId == 0 || entityGroup.GetData(connection, dbAccess) != 0)
			{
				Response.Redirect("entitygroups.aspx");
			}
			SetLabels();
			if (!IsPostBack)
			{
				SetEditMode(false, "");
			}
		}

        protected void btnSearch1_Click(Object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			BindGrid(txtEntName1.Text.Trim(), true);
		}

        protected void btnAdd1_Click(Object sender, EventArgs e)
		{
			SetEditMode(true, "");
		}
		
        /// <summary>
        /// Assigns the checked entities to the group in the add view, removes them from it in the
        /// assigned view; then shows the assigned entities and says what was done.
        /// </summary>
        protected void btnSubmit1_Click(Object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			DataTable entities = SelectedEntities();
			bool assigning = PageStatus == "Unassigned";
			if (assigning)
			{
				entityGroup.AssignEntities(connection, dbAccess, entities);
			}
			else
			{
				entityGroup.UnassignEntities(connection, dbAccess, entities);
			}
			SetEditMode(false, "");
			lblEntGroupDesc1.Text = String.Format(labels.GetLabel("ManageEG" + (assigning ? DravaNo.Enums.STGType.SuccessAssign : DravaNo.Enums.STGType.SuccessUnassign)), HttpUtility.HtmlEncode(entityGroup.EntityGroupName));
		}
		
        protected void ChangePage(Object sender, CommandEventArgs e)
		{
			StartPageNumber = (Convert.ToInt32(StartPageNumber) + (e.CommandArgument.ToString() == "Next" ? 1 : -1)).ToString();
			BindGrid(LastSearchText, false);
		}
		
        /// <summary>
        /// Back from the add view to the assigned entities, or from these to the entity groups.
        /// </summary>
        protected void btnCancel1_Click(Object sender, EventArgs e)
		{
			if (PageStatus == "Unassigned")
			{
				SetEditMode(false, "");
				return;
			}
			Response.Redirect("entitygroups.aspx");
		}

        /// <summary>
        /// Shows the page StartPageNumber (the first when reset) of the group's entities, assigned
        /// or not as PageStatus says, whose names begin with searchText. The texts are named after
        /// the page and STGType's members.
        /// </summary>
        private void BindGrid(string searchText, bool reset)
		{
			if (reset)
			{
				StartPageNumber = "0";
			}
			LastSearchText = searchFilter = searchText;
			recordCount = entityGroup.GetEntityListCount(connection, dbAccess, PageStatus);
			resultsTable = entityGroup.GetEntityList(connection, dbAccess, new DataTable(), 0, 0, LastSortDirection, searchFilter, " ", PageStatus);
			string found = resultsTable.Rows.Count > 0 ? (searchFilter == "" ? "Found" : "SearchFound") : (recordCount > 0 && searchFilter != "" ? "SearchNotFound" : "NotFound");
			lblEntGroupDesc1.Text = String.Format(labels.GetLabel("ManageEG" + PageStatus + found), HttpUtility.HtmlEncode(entityGroup.EntityGroupName));
			sortExpression = LastSortColumn + " " + LastSortDirection;
			resultsTable.DefaultView.Sort = sortExpression;
			gvEnt1.PageSize = pageSize;
			gvEnt1.PageIndex = Convert.ToInt32(StartPageNumber);
			gvEnt1.DataSource = resultsTable.DefaultView;
			gvEnt1.DataBind();
			pageCount = gvEnt1.PageCount;
			gvEnt1.Visible = btnSubmit1.Visible = resultsTable.Rows.Count > 0;
			SetPagingLinks(gvEnt1.Visible);
		}

        private void SetPagingLinks(bool visible)
		{
			lnkPrevious.Visible = visible && gvEnt1.PageIndex > 0;
			lnkNext.Visible = visible && gvEnt1.PageIndex < pageCount - 1;
		}

        /// <summary>
        /// The add view (editing) lists the entities not in the group, the other view those in it.
        /// </summary>
        private void SetEditMode(bool editing, string searchText)
		{
			PageStatus = editing ? "Unassigned" : "Assigned";
			btnAdd1.Visible = !editing;
			btnCancel2.Visible = editing;
			btnSubmit1.Text = labels.GetLabel(editing ? "ManageEGAssignButton" : "ManageEGUnassignButton");
			gvEnt1.Columns[1].HeaderText = labels.GetLabel("ManageEG" + PageStatus + "ListTitle");
			txtEntName1.Text = searchText;
			LastSortColumn = "strEntityName";
			LastSortDirection = "ASC";
			BindGrid(searchText, true);
		}

        /// <summary>
        /// The header of the check box column says whether checking adds or removes.
        /// </summary>
        protected void gvEnt1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.Header)
			{
				e.Row.Cells[0].Text = labels.GetLabel("ManageEG" + (PageStatus == "Unassigned" ? DravaNo.Enums.STGType.CheckBoxAddHeader : DravaNo.Enums.STGType.CheckBoxRemoveHeader));
			}
		}
		
        /// <summary>
        /// Public validator callback for the grid: valid when a row is checked.
        /// </summary>
        public void CheckOnAssign(Object source, ServerValidateEventArgs args)
		{
			args.IsValid = SelectedEntities().Rows.Count > 0;
		}

        /// <summary>
        /// The checked rows, as the intEntityID table that AssignEntities and UnassignEntities take.
        /// </summary>
        private DataTable SelectedEntities()
		{
			DataTable entities = new DataTable();
			entities.Columns.Add("intEntityID", typeof(int));
			foreach (GridViewRow row in gvEnt1.Rows)
			{
				if (((CheckBox)row.FindControl("cbxSelect1")).Checked)
				{
					entities.Rows.Add(Convert.ToInt32(gvEnt1.DataKeys[row.RowIndex].Value));
				}
			}
			return entities;
		}

        protected void gvEnt1_Sorting(System.Object sender, GridViewSortEventArgs e)
		{
			if (e.SortExpression == LastSortColumn)
			{
				LastSortDirection = LastSortDirection == "ASC" ? "DESC" : "ASC";
			}
			else
			{
				LastSortColumn = e.SortExpression;
				LastSortDirection = "ASC";
			}
			BindGrid(LastSearchText, true);
		}
		
        private void SetLabels()
		{
			btnSearch1.Text = labels.GetLabel("ManageEGSearch");
			btnAdd1.Text = labels.GetLabel("ManageEG" + DravaNo.Enums.STGType.AddNewButton);
			btnCancel1.Text = btnCancel2.Text = labels.GetLabel("ManageEGCancel");
			vregxentname1.ErrorMessage = labels.GetLabel("ManageEGSearchInvalid");
			vcustGridview2.ErrorMessage = labels.GetLabel("ManageEGNothingChecked");
			lnkPrevious.Text = labels.GetLabel("ManageEGPrevious");
			lnkNext.Text = labels.GetLabel("ManageEGNext");
		}

        /// <summary>
        /// The title names the view shown, after every post-back.
        /// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			Master.PageTitle = String.Format(labels.GetLabel("ManageEG" + PageStatus + "MasterPageTitle"), entityGroup.EntityGroupName);
			base.OnPreRender(e);
		}

		protected override void OnUnload(EventArgs e)
		{
			if (connection != null)
			{
				dbAccess.CloseDBConnection(connection);
			}
			base.OnUnload(e);
		}
	}
}
