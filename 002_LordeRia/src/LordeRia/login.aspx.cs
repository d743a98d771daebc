/*
 * Signs a user in. Page_Load opens a connection and loads the label texts from the database on
 * each request. btnLogin1_Click checks the name and password through CheckForValidUser and records
 * the attempt. On success it puts the user and labels in the session that the other pages read,
 * then sends the user on. A cookie remembers the user name when the box is checked, and
 * ShowLoginError reports a failure through the validation summary.
 */
namespace LordeRia
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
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

		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["LordeRia"].ConnectionString;
			dbAccess = new DravaNo.DBAccess();
			connection = dbAccess.OpenDBConnection(new System.Data.SqlClient.SqlConnection(connectionString));
			// The labels are read from the database here, and the filled object is put in the
			// session after a successful sign-in.
			labels = new DravaNo.Labels();
			labels.GetData(connection, dbAccess);
			SetLabels();
			// This runs only on the first request, so a post-back keeps what the user typed.
			if (!IsPostBack && Request.Cookies["UserName"] != null)
			{
				// Remember me: the user name of the last sign-in on this browser.
				txtUserName1.Text = Request.Cookies["UserName"].Value;
				cbxCheckBox1.Checked = true;
			}
		}

		protected void btnLogin1_Click(object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			// The validator callback is called directly with its own args; it also sets
			// currentUser, which AddLogin below needs.
			ServerValidateEventArgs args = new ServerValidateEventArgs(txtUserName1.Text, true);
			CheckForValidUser(btnLogin1, args);
			// The attempt is recorded for a failure as well as a success.
			currentUser.AddLogin(connection, dbAccess, args.IsValid);
			if (!args.IsValid)
			{
				ShowLoginError();
				return;
			}
			HttpCookie cookie = new HttpCookie("UserName", txtUserName1.Text);
			// When unchecked, the expiry is a date already past, so the browser drops any earlier
			// cookie.
			cookie.Expires = cbxCheckBox1.Checked ? DateTime.Now.AddDays(30) : DateTime.Now.AddDays(-1);
			Response.Cookies.Add(cookie);
			Session["objUser"] = currentUser;
			Session["objLabels"] = labels;
			// Users whose AgreedToMSA is anything other than 1 go to msa.aspx first.
			Response.Redirect(currentUser.AgreedToMSA == 1 ? "download.aspx" : "msa.aspx");
		}
		
		/// <summary>
		/// Server-side validator callback: valid when the user name and password match a user, who
		/// is then currentUser.
		/// </summary>
		protected void CheckForValidUser(Object source, ServerValidateEventArgs args)
		{
			currentUser = new DravaNo.User();
			currentUser.UserName = txtUserName1.Text;
			args.IsValid = currentUser.Login(connection, dbAccess, txtPassword1.Text);
		}
		
        private void SetLabels()
		{
			Master.PageTitle = labels.GetLabel("LoginTitle");
			vUserName1.ErrorMessage = labels.GetLabel("LoginUserNameRequired");
			vregxUserName1.ErrorMessage = labels.GetLabel("LoginUserNameInvalid");
			vPassword1.ErrorMessage = labels.GetLabel("LoginPasswordRequired");
			vregxPassword1.ErrorMessage = labels.GetLabel("LoginPasswordInvalid");
			cbxCheckBox1.Text = labels.GetLabel("LoginRememberMe");
			btnLogin1.Text = labels.GetLabel("LoginButton");
		}
		
        /// <summary>
        /// Shows the wrong-password message in the validation summary.
        /// </summary>
        private void ShowLoginError()
		{
			// An invalid validator added to Page.Validators makes the validation summary list its
			// message without any control to check.
			CustomValidator vLoginError = new CustomValidator();
			vLoginError.IsValid = false;
			vLoginError.ErrorMessage = labels.GetLabel("LoginError");
			Page.Validators.Add(vLoginError);
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

        private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.btnLogin1.Click += new System.EventHandler(this.btnLogin1_Click);
		}

		protected override void OnUnload(EventArgs e)
		{
			ReleaseResources();
			base.OnUnload(e);
		}

        private void ReleaseResources()
		{
			// connection stays null when Page_Load ended before opening it.
			if (connection != null)
			{
				dbAccess.CloseDBConnection(connection);
			}
		}
	}
}
