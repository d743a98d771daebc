/*
 * Lays out a page that searches e-mail addresses with an autocomplete text box and lists them in a
 * sortable, paged GridView (gvEmail1), with an edit mode that uses submit and cancel buttons,
 * three validation summaries and a custom validator. Fields hold the signed-in user, a
 * DravaNo.Entity, an EntityGroup with its id, a SQL connection with its DravaNo.DBAccess helper,
 * the labels, an e-mail and a from address, sort and search text, page size and counts and a
 * result DataTable.
 */
namespace LordeRia
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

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
		/// <summary>
		/// A RegularExpressionValidator passes an empty text box; only a RequiredFieldValidator
		/// rejects empty input.
		/// </summary>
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
		
		#region hiddenfrom
		public string HiddenFrom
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
        /// Server validation callback: setting args.IsValid to false fails its validator and makes
        /// Page.IsValid false.
        /// </summary>
        public void CheckOnAssign(Object source, ServerValidateEventArgs args)
		{
		}

        /// <summary>
        /// GridViewSortEventArgs supplies the clicked column's SortExpression and a SortDirection.
        /// </summary>
        protected void gvEmail1_Sorting(System.Object sender, GridViewSortEventArgs e)
		{
			
		}
		
        private void SetLabels()
		{
			
		}

        /// <summary>
        /// Called for each row as the grid binds, header and footer rows included; check
        /// e.Row.RowType first.
        /// </summary>
        protected void gvEmail1_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			
		}
	}
}
