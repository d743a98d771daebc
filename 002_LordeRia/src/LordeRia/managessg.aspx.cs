namespace LordeRia
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Page class for the users and user groups that may reach an entity or an entity group, with
	/// search, paging, submit and cancel.
	/// </summary>
	public class managessg : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Table Table1;
		protected System.Web.UI.WebControls.Label lblDesc1;
		protected System.Web.UI.WebControls.Table Table2;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary2;
		protected System.Web.UI.WebControls.TextBox txtUUGName1;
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
		protected System.Web.UI.WebControls.GridView gvUUG1;
		protected System.Web.UI.WebControls.Table Table3;
		protected System.Web.UI.WebControls.Button btnSubmit1;
		protected System.Web.UI.WebControls.Button btnCancel1;

        private DravaNo.User currentUser;
        private DravaNo.Entity entity;
        private EntityGroup entityGroup;
        private System.Data.SqlClient.SqlConnection connection;
        private DravaNo.DBAccess dbAccess;
        private DravaNo.Labels labels;
        private int groupId;
        private string connectionString;
        private string sortExpression;
        private string searchFilter;
        private string statusText;
        private int pageSize;
        private int pageCount;
        private int recordCount;
        private System.Data.DataTable resultsTable;
        private string userName;
        private string groupName;
        private string description;
        private string entityName;
        private int entityId;
		
		#region hiddenid
		/// <summary>
		/// The id of the entity or entity group managed, from the query string, kept in the view
		/// state.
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
		
		#region hiddenfrom
		/// <summary>
		/// entity or entitygroup: what HiddenID is the id of, from the query string, kept in the view
		/// state.
		/// </summary>
		public string HiddenFrom
		{
			get
			{
                return (string)ViewState["HiddenFrom"];
			}
			
			set
			{
				ViewState["HiddenFrom"] = value;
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

		/// <summary>
		/// Throws InvalidCastException if the page's master is not a _default.
		/// </summary>
		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}

        /// <summary>
        /// The query string gives the id (id) and whether it is an entity's or an entity group's
        /// (from=entity or from=entitygroup, the default).
        /// </summary>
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
			SetLabels();
			if (!IsPostBack)
			{
				HiddenID = Request.QueryString["id"];
				HiddenFrom = Request.QueryString["from"] == "entity" ? "entity" : "entitygroup";
			}
			LoadGroup(IsPostBack ? null : "");
		}

        protected void btnSearch1_Click(Object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			BindGrid(txtUUGName1.Text.Trim(), true);
		}

        protected void btnAdd1_Click(Object sender, EventArgs e)
		{
			SetEditMode(true, "");
		}
		
        /// <summary>
        /// Gives the checked users and user groups access in the add view, takes it away in the
        /// assigned view. An entity group's access is a row for each of its entities.
        /// </summary>
        protected void btnSubmit1_Click(Object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			DataTable uug = SelectedUUG();
			bool assigning = PageStatus == "Unassigned";
			if (entity != null)
			{
				if (assigning)
				{
					entity.AssignUUGAccess(connection, dbAccess, uug);
				}
				else
				{
					entity.UnassignUUGAccess(connection, dbAccess, uug);
				}
			}
			else
			{
				DataTable entities = entityGroup.GetEntityList(connection, dbAccess, new DataTable(), 0, 0, "ASC", " ", " ", "Assigned");
				if (entities.Rows.Count == 0)
				{
					lblDesc1.Text = String.Format(labels.GetLabel("ManageSSGNoEntities"), HttpUtility.HtmlEncode(groupName));
					return;
				}
				DataTable access = new DataTable();
				foreach (string column in new string[] { "intEntityUserGroupAccessID", "intEntityGroupID", "intEntityID", "intUserGroupID", "intUserID", "bitFtpPostAccess", "bitFtpGetAccess", "bitHttpPostAccess" })
				{
					access.Columns.Add(column, typeof(int));
				}
				foreach (DataRow ent in entities.Rows)
				{
					foreach (DataRow row in uug.Rows)
					{
						if (assigning)
						{
							access.Rows.Add(DBNull.Value, groupId, ent["intEntityID"], row["UserGroupID"], row["UserID"], 1, 1, 1);
							continue;
						}
						// The access rows to delete: those of the group, the entity and the user or user group.
						System.Data.SqlClient.SqlParameter[] sqlParams1 = new System.Data.SqlClient.SqlParameter[] {
							new System.Data.SqlClient.SqlParameter("@intEntityGroupID", groupId),
							new System.Data.SqlClient.SqlParameter("@intUserGroupID", row["UserGroupID"]),
							new System.Data.SqlClient.SqlParameter("@intUserID", row["UserID"]),
							new System.Data.SqlClient.SqlParameter("@intEntityID", ent["intEntityID"]) };
						System.Data.SqlClient.SqlDataReader reader = dbAccess.GetDataReader(connection, "usp_GetEntityUserGroupAccessByEntityGroup", 0, sqlParams1);
						while (reader.Read())
						{
							access.Rows.Add(reader["intEntityUserGroupAccessID"]);
						}
						dbAccess.CloseDataReader(reader);
					}
				}
				if (assigning)
				{
					entityGroup.AssignUUGAccess(connection, dbAccess, access);
				}
				else
				{
					entityGroup.UnassignUUGAccess(connection, dbAccess, access);
				}
			}
			SetEditMode(false, "");
			lblDesc1.Text = String.Format(labels.GetLabel("ManageSSG" + (assigning ? DravaNo.Enums.CTMType.SuccessAssign : DravaNo.Enums.CTMType.SuccessUnassign)), HttpUtility.HtmlEncode(entity != null ? entityName : groupName));
		}
		
        protected void ChangePage(Object sender, CommandEventArgs e)
		{
			StartPageNumber = (Convert.ToInt32(StartPageNumber) + (e.CommandArgument.ToString() == "Next" ? 1 : -1)).ToString();
			BindGrid(LastSearchText, false);
		}
		
        /// <summary>
        /// Back from the add view to those who have access, or from these to the entities or the
        /// entity groups.
        /// </summary>
        protected void btnCancel1_Click(Object sender, EventArgs e)
		{
			if (PageStatus == "Unassigned")
			{
				SetEditMode(false, "");
				return;
			}
			Response.Redirect(entity != null ? "entities.aspx" : "entitygroups.aspx");
		}

        /// <summary>
        /// Shows the page StartPageNumber (the first when reset) of the users and user groups, with
        /// access or without it as PageStatus says, whose names begin with searchText ("last name,
        /// first name" for users). The texts are named after the page and CTMType's members.
        /// </summary>
        private void BindGrid(string searchText, bool reset)
		{
			if (reset)
			{
				StartPageNumber = "0";
			}
			LastSearchText = searchFilter = searchText;
			string[] names = (searchFilter + ",").Split(',');
			if (entity != null)
			{
				recordCount = entity.GetUserAndUserGroupListCount(connection, dbAccess, PageStatus);
				resultsTable = NewUUGTable();
				resultsTable = entity.GetUserAndUserGroupList(connection, dbAccess, resultsTable, names[0].Trim(), names[1].Trim(), 0, 0, LastSortDirection, PageStatus);
			}
			else
			{
				recordCount = entityGroup.GetUserAndUserGroupListCount(connection, dbAccess, PageStatus);
				resultsTable = entityGroup.GetUserAndUserGroupList(connection, dbAccess, new DataTable(), names[0].Trim(), names[1].Trim(), 0, 0, LastSortDirection, PageStatus);
				resultsTable.Columns["intUserGroupID"].ColumnName = "UserGroupID";
				resultsTable.Columns["intUserID"].ColumnName = "UserID";
				resultsTable.Columns.Add("Name", typeof(string), "IIF(strUserGroupName <> '', strUserGroupName, strUserLastName + ', ' + strUserFirstName)");
			}
			statusText = resultsTable.Rows.Count > 0 ? (searchFilter == "" ? "Found" : "SearchFound") : (recordCount > 0 && searchFilter != "" ? "SearchNotFound" : "NotFound");
			lblDesc1.Text = String.Format(labels.GetLabel("ManageSSG" + PageStatus + statusText), HttpUtility.HtmlEncode(entity != null ? entityName : groupName));
			sortExpression = LastSortColumn + " " + LastSortDirection;
			resultsTable.DefaultView.Sort = sortExpression;
			gvUUG1.PageSize = pageSize;
			gvUUG1.PageIndex = Convert.ToInt32(StartPageNumber);
			gvUUG1.DataSource = resultsTable.DefaultView;
			gvUUG1.DataBind();
			pageCount = gvUUG1.PageCount;
			gvUUG1.Visible = btnSubmit1.Visible = resultsTable.Rows.Count > 0;
			SetPagingLinks(gvUUG1.Visible);
		}
	
        /// <summary>
        /// The header of the check box column says whether checking gives access or takes it away.
        /// </summary>
        protected void gvUUG1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.Header)
			{
				e.Row.Cells[0].Text = labels.GetLabel("ManageSSG" + (PageStatus == "Unassigned" ? DravaNo.Enums.CTMType.CheckBoxAddHeader : DravaNo.Enums.CTMType.CheckBoxRemoveHeader));
			}
		}
		
        protected void gvUUG1_Sorting(System.Object sender, GridViewSortEventArgs e)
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

        /// <summary>
        /// The add view (editing) lists those without access, the other view those with it.
        /// </summary>
        private void SetEditMode(bool editing, string searchText)
		{
			PageStatus = editing ? "Unassigned" : "Assigned";
			btnAdd1.Visible = !editing;
			btnCancel2.Visible = editing;
			btnSubmit1.Text = labels.GetLabel(editing ? "ManageSSGAssignButton" : "ManageSSGUnassignButton");
			gvUUG1.Columns[1].HeaderText = labels.GetLabel("ManageSSG" + PageStatus + "ListTitle");
			txtUUGName1.Text = searchText;
			LastSortColumn = "Name";
			LastSortDirection = "ASC";
			BindGrid(searchText, true);
		}

        private void SetPagingLinks(bool visible)
		{
			lnkPrevious.Visible = visible && gvUUG1.PageIndex > 0;
			lnkNext.Visible = visible && gvUUG1.PageIndex < pageCount - 1;
		}
		
        private void SetLabels()
		{
			btnSearch1.Text = labels.GetLabel("ManageSSGSearch");
			btnAdd1.Text = labels.GetLabel("ManageSSG" + DravaNo.Enums.CTMType.AddNewButton);
			btnCancel1.Text = btnCancel2.Text = labels.GetLabel("ManageSSGCancel");
			vregxentname1.ErrorMessage = labels.GetLabel("ManageSSGSearchInvalid");
			vcustGridview2.ErrorMessage = labels.GetLabel("ManageSSGNothingChecked");
			lnkPrevious.Text = labels.GetLabel("ManageSSGPrevious");
			lnkNext.Text = labels.GetLabel("ManageSSGNext");
		}

        /// <summary>
        /// Loads the entity or entity group (HiddenFrom) whose id is HiddenID, named at the top of
        /// the page; given a search text, shows who has access to it.
        /// </summary>
        private void LoadGroup(string searchText)
		{
			if (HiddenFrom == "entity")
			{
				entityId = Convert.ToInt32(HiddenID);
				if (entityId == 0)
				{
					Response.Redirect("entities.aspx");
				}
				entity = new DravaNo.Entity();
				entity.EntityID = entityId;
				entity.GetData(connection, dbAccess);
				entityName = (entity.EntityName1 + " " + entity.EntityName2).Trim();
			}
			else
			{
				groupId = Convert.ToInt32(HiddenID);
				entityGroup = new EntityGroup();
				entityGroup.EntityGroupID = groupId;
				if (groupId == 0 || entityGroup.GetData(connection, dbAccess) != 0)
				{
					Response.Redirect("entitygroups.aspx");
				}
				groupName = entityGroup.EntityGroupName;
			}
			if (searchText != null)
			{
				SetEditMode(false, searchText);
			}
		}
		
        /// <summary>
        /// Validator callback for the grid: valid when a row is checked.
        /// </summary>
        public void CheckOnAssign(Object source, ServerValidateEventArgs args)
		{
			args.IsValid = SelectedUUG().Rows.Count > 0;
		}

        /// <summary>
        /// A table of the TMP_UUG / TMP_UUGList type: UserGroupID, UserID, Name.
        /// </summary>
        private DataTable NewUUGTable()
		{
			DataTable uug = new DataTable();
			uug.Columns.Add("UserGroupID", typeof(int));
			uug.Columns.Add("UserID", typeof(int));
			uug.Columns.Add("Name", typeof(string));
			return uug;
		}

        /// <summary>
        /// The checked rows, a user group or a user each (the other id null).
        /// </summary>
        private DataTable SelectedUUG()
		{
			DataTable uug = NewUUGTable();
			foreach (GridViewRow row in gvUUG1.Rows)
			{
				if (((CheckBox)row.FindControl("cbxSelect1")).Checked)
				{
					DataKey key = gvUUG1.DataKeys[row.RowIndex];
					uug.Rows.Add(Convert.ToString(key.Values["UserGroupID"]) == "" ? DBNull.Value : (object)Convert.ToInt32(key.Values["UserGroupID"]),
						Convert.ToString(key.Values["UserID"]) == "" ? DBNull.Value : (object)Convert.ToInt32(key.Values["UserID"]), HttpUtility.HtmlDecode(row.Cells[1].Text));
				}
			}
			return uug;
		}

        /// <summary>
        /// The title names the view shown, after every post-back.
        /// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			Master.PageTitle = String.Format(labels.GetLabel("ManageSSG" + PageStatus + "MasterPageTitle"), entity != null ? entityName : groupName);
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
