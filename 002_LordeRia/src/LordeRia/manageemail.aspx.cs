namespace LordeRia
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Page class for the e-mail recipients of an entity or of an entity group, with search, paging,
	/// submit and cancel.
	/// </summary>
	public class manageemail : System.Web.UI.Page
	{
        private DravaNo.User currentUser;
		private DravaNo.Entity entity;
		private EntityGroup entityGroup;
        private System.Data.SqlClient.SqlConnection connection;
        private DravaNo.DBAccess dbAccess;
		private DravaNo.Labels labels;
		private int entityGroupId;
        private string connectionString;
        private string sortExpression;
        private int pageSize;
        private System.Data.DataTable resultsTable;
		private string emailAddress;
        private string searchFilter;
        private string fromAddress;
		private int pageCount;
		private int recordCount;
		private string managedName;
		
		protected System.Web.UI.WebControls.Table Table1;
		protected System.Web.UI.WebControls.Label lblEmailDesc1;
		protected System.Web.UI.WebControls.Table Table2;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary2;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary3;
		protected System.Web.UI.WebControls.TextBox txtEmailAddress1;
		protected System.Web.UI.WebControls.Button btnSearch1;
		protected System.Web.UI.WebControls.Label lblSpacer1;
		protected System.Web.UI.WebControls.Button btnAdd1;
		protected System.Web.UI.WebControls.Button btnCancel2;
		protected System.Web.UI.WebControls.CustomValidator vcustGridview2;
		protected System.Web.UI.WebControls.RegularExpressionValidator vregxemailaddress1;
		protected AjaxControlToolkit.AutoCompleteExtender autoComplete1;
		protected System.Web.UI.WebControls.Table Table3;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.Label lblSpacer2;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.GridView gvEmail1;
		protected System.Web.UI.WebControls.Table Table4;
		protected System.Web.UI.WebControls.Button btnSubmit1;
		protected System.Web.UI.WebControls.Button btnCancel1;
		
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
		/// Throws InvalidCastException if the master page is not a _default.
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
			if (!IsPostBack)
			{
				HiddenID = Request.QueryString["id"];
				HiddenFrom = Request.QueryString["from"] == "entity" ? "entity" : "entitygroup";
			}
			entityGroupId = Convert.ToInt32(HiddenID);
			if (HiddenFrom == "entity")
			{
				entity = new DravaNo.Entity();
				entity.EntityID = entityGroupId;
				if (entityGroupId == 0)
				{
					Response.Redirect("entities.aspx");
				}
				entity.GetData(connection, dbAccess);
				managedName = (entity.EntityName1 + " " + entity.EntityName2).Trim();
			}
			else
			{
				entityGroup = new EntityGroup();
				entityGroup.EntityGroupID = entityGroupId;
				if (entityGroupId == 0 || entityGroup.GetData(connection, dbAccess) != 0)
				{
					Response.Redirect("entitygroups.aspx");
				}
				managedName = entityGroup.EntityGroupName;
			}
			SetLabels();
			if (!IsPostBack)
			{
				SetEditMode(false, "");
			}
		}

        protected void btnSearch1_Click(Object sender, EventArgs e)
		{
			BindGrid(txtEmailAddress1.Text.Trim(), true);
		}

        protected void btnAdd1_Click(Object sender, EventArgs e)
		{
			SetEditMode(true, "");
		}
		
        /// <summary>
        /// Assigns the checked addresses in the add view, unassigns them in the assigned view. In
        /// the add view with none checked, the address typed (which no row shows) is added and
        /// assigned, once vregxemailaddress1 accepts it.
        /// </summary>
        protected void btnSubmit1_Click(Object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			DataTable addresses = SelectedAddresses();
			bool assigning = PageStatus == "Unassigned";
			emailAddress = txtEmailAddress1.Text.Trim();
			if (assigning && addresses.Rows.Count == 0)
			{
				vregxemailaddress1.Validate();
				if (!vregxemailaddress1.IsValid)
				{
					return;
				}
				if (entity != null)
				{
					entity.AddAndAssignEmailAddress(connection, dbAccess, emailAddress);
				}
				else
				{
					entityGroup.AddAndAssignEmailAddress(connection, dbAccess, emailAddress);
				}
			}
			else if (entity != null)
			{
				if (assigning)
				{
					entity.AssignEmailAddresses(connection, dbAccess, addresses);
				}
				else
				{
					entity.UnassignEmailAddresses(connection, dbAccess, addresses);
				}
			}
			else
			{
				// EntityGroup reads the id from a column of its own name.
				addresses.Columns["EmailAddressID"].ColumnName = "intEmailAddressID";
				if (assigning)
				{
					entityGroup.AssignEmailAddresses(connection, dbAccess, addresses);
				}
				else
				{
					entityGroup.UnassignEmailAddresses(connection, dbAccess, addresses);
				}
			}
			SetEditMode(false, "");
			lblEmailDesc1.Text = String.Format(labels.GetLabel("ManageEmail" + (assigning ? DravaNo.Enums.MGMType.SuccessAssign : DravaNo.Enums.MGMType.SuccessUnassign)), HttpUtility.HtmlEncode(managedName));
		}

        protected void ChangePage(Object sender, CommandEventArgs e)
		{
			StartPageNumber = (Convert.ToInt32(StartPageNumber) + (e.CommandArgument.ToString() == "Next" ? 1 : -1)).ToString();
			BindGrid(LastSearchText, false);
		}

        /// <summary>
        /// Back from the add view to the assigned addresses, or from these to the entities or the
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
        /// Shows the page StartPageNumber (the first when reset) of the addresses, assigned or not
        /// as PageStatus says, that begin with searchText. The texts are named after the page and
        /// MGMType's members.
        /// </summary>
        private void BindGrid(string searchText, bool reset)
		{
			if (reset)
			{
				StartPageNumber = "0";
			}
			LastSearchText = searchFilter = searchText;
			if (entity != null)
			{
				recordCount = entity.GetEmailAddressesCount(connection, dbAccess, PageStatus);
				resultsTable = new DataTable();
				resultsTable.Columns.Add("EmailAddressID", typeof(int));
				resultsTable.Columns.Add("EmailAddress", typeof(string));
				resultsTable = entity.GetEmailAddresses(connection, dbAccess, resultsTable, 0, 0, LastSortDirection, searchFilter, PageStatus);
			}
			else
			{
				recordCount = entityGroup.GetEmailAddressesCount(connection, dbAccess, PageStatus);
				resultsTable = entityGroup.GetEmailAddresses(connection, dbAccess, new DataTable(), 0, 0, LastSortDirection, searchFilter, PageStatus);
				resultsTable.Columns["intEmailAddressID"].ColumnName = "EmailAddressID";
				resultsTable.Columns["strEmailAddress"].ColumnName = "EmailAddress";
			}
			string found = resultsTable.Rows.Count > 0 ? (searchFilter == "" ? "Found" : "SearchFound") : (recordCount > 0 && searchFilter != "" ? "SearchNotFound" : "NotFound");
			lblEmailDesc1.Text = String.Format(labels.GetLabel("ManageEmail" + PageStatus + found), HttpUtility.HtmlEncode(managedName));
			sortExpression = LastSortColumn + " " + LastSortDirection;
			resultsTable.DefaultView.Sort = sortExpression;
			gvEmail1.PageSize = pageSize;
			gvEmail1.PageIndex = Convert.ToInt32(StartPageNumber);
			gvEmail1.DataSource = resultsTable.DefaultView;
			gvEmail1.DataBind();
			pageCount = gvEmail1.PageCount;
			gvEmail1.Visible = resultsTable.Rows.Count > 0;
			btnSubmit1.Visible = gvEmail1.Visible || PageStatus == "Unassigned";
			SetPagingLinks(gvEmail1.Visible);
		}

        private void SetPagingLinks(bool visible)
		{
			lnkPrevious.Visible = visible && gvEmail1.PageIndex > 0;
			lnkNext.Visible = visible && gvEmail1.PageIndex < pageCount - 1;
		}

        /// <summary>
        /// The add view (editing) lists the addresses not assigned, the other view those assigned.
        /// </summary>
        private void SetEditMode(bool editing, string searchText)
		{
			PageStatus = editing ? "Unassigned" : "Assigned";
			btnAdd1.Visible = !editing;
			btnCancel2.Visible = editing;
			btnSubmit1.Text = labels.GetLabel(editing ? "ManageEmailAssignButton" : "ManageEmailUnassignButton");
			gvEmail1.Columns[1].HeaderText = labels.GetLabel("ManageEmail" + PageStatus + "ListTitle");
			txtEmailAddress1.Text = searchText;
			LastSortColumn = "EmailAddress";
			LastSortDirection = "ASC";
			BindGrid(searchText, true);
		}
		
        /// <summary>
        /// Validator callback for the grid: valid when a row is checked, or in the add view when an
        /// address is typed.
        /// </summary>
        public void CheckOnAssign(Object source, ServerValidateEventArgs args)
		{
			args.IsValid = SelectedAddresses().Rows.Count > 0 || (PageStatus == "Unassigned" && txtEmailAddress1.Text.Trim() != "");
		}

        /// <summary>
        /// The checked rows, as the TMP_UEA table (EmailAddressID, EmailAddress) that Entity takes.
        /// </summary>
        private DataTable SelectedAddresses()
		{
			DataTable addresses = new DataTable();
			addresses.Columns.Add("EmailAddressID", typeof(int));
			addresses.Columns.Add("EmailAddress", typeof(string));
			foreach (GridViewRow row in gvEmail1.Rows)
			{
				if (((CheckBox)row.FindControl("cbxSelect1")).Checked)
				{
					addresses.Rows.Add(Convert.ToInt32(gvEmail1.DataKeys[row.RowIndex].Value), HttpUtility.HtmlDecode(row.Cells[1].Text));
				}
			}
			return addresses;
		}

        protected void gvEmail1_Sorting(System.Object sender, GridViewSortEventArgs e)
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
			btnSearch1.Text = labels.GetLabel("ManageEmailSearch");
			btnAdd1.Text = labels.GetLabel("ManageEmail" + DravaNo.Enums.MGMType.AddNewButton);
			btnCancel1.Text = btnCancel2.Text = labels.GetLabel("ManageEmailCancel");
			vregxemailaddress1.ErrorMessage = labels.GetLabel("ManageEmailAddressInvalid");
			vcustGridview2.ErrorMessage = labels.GetLabel("ManageEmailNothingChecked");
			lnkPrevious.Text = labels.GetLabel("ManageEmailPrevious");
			lnkNext.Text = labels.GetLabel("ManageEmailNext");
		}

        /// <summary>
        /// The header of the check box column says whether checking adds or removes.
        /// </summary>
        protected void gvEmail1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.Header)
			{
				e.Row.Cells[0].Text = labels.GetLabel("ManageEmail" + (PageStatus == "Unassigned" ? DravaNo.Enums.MGMType.CheckBoxAddHeader : DravaNo.Enums.MGMType.CheckBoxRemoveHeader));
			}
		}

        /// <summary>
        /// The title names the view shown, after every post-back.
        /// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			Master.PageTitle = String.Format(labels.GetLabel("ManageEmail" + PageStatus + "MasterPageTitle"), managedName);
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
