namespace LordeRia
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Page class for the e-mail recipients of an entity group, with search, paging, submit and
	/// cancel.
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
		/// The id of the entity group (or entity) managed, from the query string, kept in the view state.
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

		protected void Page_Load(System.Object sender, System.EventArgs e)
		{
			
		}

        protected void btnSearch1_Click(Object sender, EventArgs e)
		{
			
		}

        protected void btnAdd1_Click(Object sender, EventArgs e)
		{
			
		}
		
        protected void btnSubmit1_Click(Object sender, EventArgs e)
		{
			
		}

        protected void ChangePage(Object sender, CommandEventArgs e)
		{
			
		}

        protected void btnCancel1_Click(Object sender, EventArgs e)
		{
			
		}

        private void BindGrid(string searchText, bool reset)
		{
			
		}

        private void SetPagingLinks(bool visible)
		{
			
		}

        private void SetEditMode(bool editing, string searchText)
		{
			
		}
		
        /// <summary>
        /// Validator callback that leaves args.IsValid unchanged.
        /// </summary>
        public void CheckOnAssign(Object source, ServerValidateEventArgs args)
		{
		}

        protected void gvEmail1_Sorting(System.Object sender, GridViewSortEventArgs e)
		{
			
		}
		
        private void SetLabels()
		{
			
		}

        protected void gvEmail1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			
		}
	}
}
