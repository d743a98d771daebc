namespace LordeRia
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	/// <summary>
	/// Page class for the login form, with required and pattern validators on the user name and
	/// password.
	/// </summary>
	public class login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Table Table1;
		protected System.Web.UI.WebControls.TableCell valsum;
		protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
		protected System.Web.UI.WebControls.TextBox txtUserName1;
		protected System.Web.UI.WebControls.RequiredFieldValidator vUserName1;
		protected System.Web.UI.WebControls.RegularExpressionValidator vregxUserName1;
		protected System.Web.UI.WebControls.TextBox txtPassword1;
		protected System.Web.UI.WebControls.RequiredFieldValidator vPassword1;
		protected System.Web.UI.WebControls.RegularExpressionValidator vregxPassword1;
		protected System.Web.UI.WebControls.CheckBox cbxCheckBox1;
		protected System.Web.UI.WebControls.Button btnLogin1;
		
		private System.Data.SqlClient.SqlConnection connection;
		private DravaNo.DBAccess dbAccess;
		private DravaNo.User currentUser;
		private DravaNo.Labels labels;
		private string connectionString;

		/// <summary>
		/// Casting to _default throws if this page is given any other master type.
		/// </summary>
		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		protected void btnLogin1_Click(object sender, EventArgs e)
		{
			
		}
		
		/// <summary>
		/// Server-side validator callback. It leaves args.IsValid untouched, so the validator keeps
		/// its default result.
		/// </summary>
		protected void CheckForValidUser(Object source, ServerValidateEventArgs args)
		{
			
		}
		
        private void SetLabels()
		{
			
		}
		
        private void ShowLoginError()
		{
			
		}

		/// <summary>
		/// Overrides OnInit without calling base.OnInit, so the base class's Init handling does not
		/// run here.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			
			
		}

        private void InitializeComponent()
		{
			
		}

		/// <summary>
		/// Overrides OnUnload without calling base.OnUnload, so the base unload step is skipped for
		/// this page.
		/// </summary>
		protected override void OnUnload(EventArgs e)
		{
			
			
		}

        private void ReleaseResources()
		{
			
		}
	}
}
