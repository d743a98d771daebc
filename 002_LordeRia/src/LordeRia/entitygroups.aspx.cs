/*
 * Declares the controls and state of an entity-group search page: a name text box with a
 * regular-expression validator and an autocomplete extender, search and add buttons, previous/next
 * paging links and a sortable GridView. Private fields hold the signed-in user, a SQL connection
 * with its DravaNo.DBAccess helper, the labels, sort and search text, page size and counts and a
 * result DataTable, while public string properties cover paging start, last sort column and
 * direction and last search text.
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

        /// <summary>
        /// Casts Page.Master to _default, so the page must use that master page; any other master
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}
		
		#region StartPageNumber
		/// <summary>
		/// Reads of this and the three state properties below return an empty string, and their
		/// setters discard the value.
		/// </summary>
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
		
		protected void Page_Load(System.Object sender, System.EventArgs e)
		{
			
		}

        protected void btnSearch1_Click(Object sender, EventArgs e)
		{
			
		}

        protected void btnAdd1_Click(Object sender, EventArgs e)
		{
			
		}

        private void BindGrid(bool reset)
		{
			
		}

        private void SetPagingLinks(bool visible)
		{
			
		}

        private void ShowResults(bool visible)
		{
			
		}

        /// <summary>
        /// CommandEventArgs delivers the CommandName and CommandArgument of whichever control
        /// raised the command.
        /// </summary>
        protected void ChangePage(Object sender, CommandEventArgs e)
		{
			
		}

        /// <summary>
        /// Raised once for every row as the grid binds, header and footer included; e.Row.RowType
        /// tells the kinds apart.
        /// </summary>
        protected void gvEntityGroups1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			
		}

        /// <summary>
        /// GridViewSortEventArgs gives the clicked column's SortExpression and a SortDirection.
        /// </summary>
        protected void gvEntityGroups1_Sorting(System.Object sender, GridViewSortEventArgs e)
		{
			
		}

        private void SetLabels()
		{
			
		}
	}
}
