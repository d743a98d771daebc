/*
 * Sets up a report management page: a name search with autocomplete feeds a sortable, paged
 * GridView (gvReport1), and an edit mode has submit and cancel buttons, a second validation
 * summary and a custom validator. Fields hold the signed-in user, a Report and its id, a SQL
 * connection with its DravaNo.DBAccess helper, the labels, a file name, display name and file
 * path, sort and search text, page size and counts and a result DataTable.
 */
namespace LordeRia
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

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
		/// <summary>
		/// A RegularExpressionValidator passes an empty text box; only a RequiredFieldValidator
		/// rejects empty input.
		/// </summary>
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
		/// Reads of this and every state property below return an empty string; assigned values are
		/// discarded.
		/// </summary>
		public string HiddenID
		{
			get
			{
                return "";
			}
			
			set
			{
			}
		}		
		#endregion
		
		#region PageStatus
		public string PageStatus
		{
			get
			{
                return "";
			}
			
			set
			{
			}
		}
		#endregion
		
		#region StartPageNumber
		public string StartPageNumber
		{
			get
			{
                return "";
			}
			
			set
			{
			}
		}
		#endregion
		
		#region LastSortColumn
		public string LastSortColumn
		{
			get
			{
                return "";
			}
			
			set
			{
			}
		}
		#endregion
		
		#region LastSortDirection
		public string LastSortDirection
		{
			get
			{
                return "";
			}
			set
			{
			}
		}
		#endregion
		
		#region LastSearchText
		public string LastSearchText
		{
			get
			{
                return "";
			}
			set
			{
			}
		}
		#endregion
		
		/// <summary>
		/// Casts Page.Master to _default; hosting this page in any other master page makes the cast
		/// throw InvalidCastException.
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
		
        /// <summary>
        /// CommandEventArgs carries the CommandName and CommandArgument of the link that raised the
        /// command.
        /// </summary>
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
        /// Called for each row as the grid binds, header and footer rows included; check
        /// e.Row.RowType first.
        /// </summary>
        protected void gvReport1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			
		}

        /// <summary>
        /// Server validation callback: setting args.IsValid to false fails its validator and makes
        /// Page.IsValid false.
        /// </summary>
        public void CheckOnAssign(Object source, ServerValidateEventArgs args)
		{
			
		}

        /// <summary>
        /// GridViewSortEventArgs supplies the clicked column's SortExpression and a SortDirection.
        /// </summary>
        protected void gvReport1_Sorting(System.Object sender, GridViewSortEventArgs e)
		{
			
		}
		
        private void SetLabels()
		{
			
		}

        private void LoadReport(string searchText)
		{
			
		}
	}
}
