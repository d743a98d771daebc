namespace LordeRia
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Page class for reports, with search, paging and an edit mode for submit and cancel.
	/// </summary>
	public class managereport : System.Web.UI.Page
	{
        private DravaNo.User currentUser;
		private Report report;
        private System.Data.SqlClient.SqlConnection connection;
        private DravaNo.DBAccess dbAccess;
        private DravaNo.Labels labels;
        private int reportId;
        private string connectionString;
        private string sortExpression;
        private string searchFilter;
        private int pageSize;
        private int pageCount;
        private int recordCount;
        private System.Data.DataTable resultsTable;
        private string fileName;
        private string displayName;
        private string filePath;
		
		protected System.Web.UI.WebControls.Table Table1;
		protected System.Web.UI.WebControls.Label lblReportDesc1;
		protected System.Web.UI.WebControls.Table Table2;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary2;
		protected System.Web.UI.WebControls.TextBox txtReportName1;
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
		protected System.Web.UI.WebControls.GridView gvReport1;
		protected System.Web.UI.WebControls.Table Table3;
		protected System.Web.UI.WebControls.Button btnSubmit1;
		protected System.Web.UI.WebControls.Button btnCancel1;

		#region hiddenid
		/// <summary>
		/// The id of the report managed, from the query string, kept in the view state.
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
		/// The index of the grid's page shown, kept in the view state.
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
		/// The cast throws unless the master is a _default.
		/// </summary>
		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}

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
			dbAccess = new DravaNo.DBAccess();
			connection = dbAccess.OpenDBConnection(connection);
			pageSize = 10;
			if (!IsPostBack)
			{
				HiddenID = Request.QueryString["id"];
			}
			reportId = Convert.ToInt32(HiddenID);
			report = new Report();
			report.ReportID = reportId;
			if (report.GetData(connection, dbAccess) != 1)
			{
				Response.Redirect("reports.aspx");
			}
			SetLabels();
			if (!IsPostBack)
			{
				SetEditMode(false, "");
			}
		}

		protected override void OnUnload(EventArgs e)
		{
			if (connection != null)
			{
				dbAccess.CloseDBConnection(connection);
			}
			base.OnUnload(e);
		}

        protected void btnSearch1_Click(Object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			LoadReport(txtReportName1.Text.Trim());
		}

        protected void btnAdd1_Click(Object sender, EventArgs e)
		{
			SetEditMode(true, "");
		}
		
        /// <summary>
        /// Lets the checked users and groups run the report in the add view, takes it from them in
        /// the assigned view; then shows who may run it and says what was done.
        /// </summary>
        protected void btnSubmit1_Click(Object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			bool assigning = PageStatus == "Unassigned";
			if (assigning)
			{
				report.AssignUUGAccess(connection, dbAccess, SelectedUUG());
			}
			else
			{
				report.UnassignUUGAccess(connection, dbAccess, SelectedUUG());
			}
			SetEditMode(false, "");
			lblReportDesc1.Text = String.Format(labels.GetLabel("ManageReport" + (assigning ? DravaNo.Enums.CTMType.SuccessAssign : DravaNo.Enums.CTMType.SuccessUnassign)), HttpUtility.HtmlEncode(report.ReportName));
		}
		
        protected void ChangePage(Object sender, CommandEventArgs e)
		{
			StartPageNumber = (Convert.ToInt32(StartPageNumber) + (e.CommandArgument.ToString() == "Next" ? 1 : -1)).ToString();
			BindGrid(LastSearchText, false);
		}
		
        /// <summary>
        /// Back from the add view to who may run the report, or from there to the reports.
        /// </summary>
        protected void btnCancel1_Click(Object sender, EventArgs e)
		{
			if (PageStatus == "Unassigned")
			{
				SetEditMode(false, "");
				return;
			}
			Response.Redirect("reports.aspx");
		}

        /// <summary>
        /// Shows the page StartPageNumber (the first when reset) of the users and user groups who may
        /// run the report, or may not, as PageStatus says, whose names begin with searchText.
        /// </summary>
        private void BindGrid(string searchText, bool reset)
		{
			if (reset)
			{
				StartPageNumber = "0";
			}
			LastSearchText = searchFilter = searchText;
			recordCount = report.GetUserAndUserGroupListCount(connection, dbAccess, PageStatus);
			resultsTable = new DataTable();
			resultsTable.Columns.Add("UserGroupID", typeof(int));
			resultsTable.Columns.Add("UserID", typeof(int));
			resultsTable.Columns.Add("Name", typeof(string));
			resultsTable = report.GetUserAndUserGroupList(connection, dbAccess, resultsTable, searchFilter, "", 0, 0, LastSortDirection, PageStatus);
			// A row is a user group or a user: the other id, null, is kept as 0 in the grid's keys.
			foreach (DataRow row in resultsTable.Rows)
			{
				row[row.IsNull("UserGroupID") ? "UserGroupID" : "UserID"] = 0;
			}
			string found = resultsTable.Rows.Count > 0 ? (searchFilter == "" ? "Found" : "SearchFound") : (recordCount > 0 && searchFilter != "" ? "SearchNotFound" : "NotFound");
			lblReportDesc1.Text = String.Format(labels.GetLabel("ManageReport" + PageStatus + found), HttpUtility.HtmlEncode(report.ReportName));
			sortExpression = LastSortColumn + " " + LastSortDirection;
			resultsTable.DefaultView.Sort = sortExpression;
			gvReport1.PageSize = pageSize;
			gvReport1.PageIndex = Convert.ToInt32(StartPageNumber);
			gvReport1.DataSource = resultsTable.DefaultView;
			gvReport1.DataBind();
			pageCount = gvReport1.PageCount;
			gvReport1.Visible = btnSubmit1.Visible = resultsTable.Rows.Count > 0;
			SetPagingLinks(gvReport1.Visible);
		}

        private void SetPagingLinks(bool visible)
		{
			lnkPrevious.Visible = visible && gvReport1.PageIndex > 0;
			lnkNext.Visible = visible && gvReport1.PageIndex < pageCount - 1;
		}

        /// <summary>
        /// The add view (editing) lists the users and groups who may not run the report, the other
        /// view those who may.
        /// </summary>
        private void SetEditMode(bool editing, string searchText)
		{
			PageStatus = editing ? "Unassigned" : "Assigned";
			btnAdd1.Visible = !editing;
			btnCancel2.Visible = editing;
			btnSubmit1.Text = labels.GetLabel(editing ? "ManageReportAssignButton" : "ManageReportUnassignButton");
			gvReport1.Columns[1].HeaderText = labels.GetLabel("ManageReport" + PageStatus + "ListTitle");
			txtReportName1.Text = searchText;
			LastSortColumn = "Name";
			LastSortDirection = "ASC";
			LoadReport(searchText);
		}
		
        /// <summary>
        /// The header of the check box column says whether checking adds or removes.
        /// </summary>
        protected void gvReport1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.Header)
			{
				e.Row.Cells[0].Text = labels.GetLabel("ManageReport" + (PageStatus == "Unassigned" ? DravaNo.Enums.CTMType.CheckBoxAddHeader : DravaNo.Enums.CTMType.CheckBoxRemoveHeader));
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
        /// The checked rows, as the TMP_UUGList table that AssignUUGAccess and UnassignUUGAccess take.
        /// </summary>
        private DataTable SelectedUUG()
		{
			DataTable uug = new DataTable();
			uug.Columns.Add("UserGroupID", typeof(int));
			uug.Columns.Add("UserID", typeof(int));
			uug.Columns.Add("Name", typeof(string));
			foreach (GridViewRow row in gvReport1.Rows)
			{
				if (((CheckBox)row.FindControl("cbxSelect1")).Checked)
				{
					DataKey key = gvReport1.DataKeys[row.RowIndex];
					uug.Rows.Add((int)key["UserGroupID"] == 0 ? DBNull.Value : key["UserGroupID"], (int)key["UserID"] == 0 ? DBNull.Value : key["UserID"], row.Cells[1].Text);
				}
			}
			return uug;
		}

        protected void gvReport1_Sorting(System.Object sender, GridViewSortEventArgs e)
		{
			LastSortDirection = LastSortDirection == "ASC" ? "DESC" : "ASC";
			BindGrid(LastSearchText, true);
		}
		
        private void SetLabels()
		{
			btnSearch1.Text = labels.GetLabel("ManageReportSearchButton");
			btnAdd1.Text = labels.GetLabel("ManageReport" + DravaNo.Enums.CTMType.AddNewButton);
			btnCancel1.Text = btnCancel2.Text = labels.GetLabel("ManageReportCancelButton");
			vcustGridview2.ErrorMessage = labels.GetLabel("ManageReportNoneChecked");
			vregxentname1.ErrorMessage = labels.GetLabel("ManageReportNameInvalid");
			lnkPrevious.Text = labels.GetLabel("ManageReportPrevious");
			lnkNext.Text = labels.GetLabel("ManageReportNext");
		}

        /// <summary>
        /// Names the report in the page and lists who may run it, or may not, whose names begin with
        /// searchText.
        /// </summary>
        private void LoadReport(string searchText)
		{
			Master.PageTitle = String.Format(labels.GetLabel("ManageReport" + (PageStatus == "Unassigned" ? DravaNo.Enums.CTMType.UnassignedMasterPageTitle : DravaNo.Enums.CTMType.AssignedMasterPageTitle)), report.ReportName);
			BindGrid(searchText, true);
		}
	}
}
