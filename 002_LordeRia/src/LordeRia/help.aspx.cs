/*
 * Help page for signed-in users: it fills its titles from the DravaNo.Labels object kept in
 * session and builds a contact block that differs for system administrators. It relies on
 * Session["objUser"] and Session["objLabels"], which the sign-in page stores together after a
 * successful login.
 */
namespace LordeRia
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class help : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Table tblInfo;
		protected System.Web.UI.WebControls.Label lblIntro1;
		protected System.Web.UI.WebControls.Table tblAnswers;
		protected System.Web.UI.WebControls.Label lblContactInfo1;
		protected System.Web.UI.WebControls.Label lblFileUploadTitle1;
		protected System.Web.UI.WebControls.Label lblFileDownloadTitle1;
		protected System.Web.UI.WebControls.Label lblEntityTitle1;
		protected System.Web.UI.WebControls.Label lblEntityGroupTitle1;
		protected System.Web.UI.WebControls.Label lblUserTitle1;
		protected System.Web.UI.WebControls.Label lblUserGroupTitle1;
		protected System.Web.UI.WebControls.Label lblReportTitle1;

        private DravaNo.User currentUser;
		
		protected DravaNo.Labels objLabels;
		
		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			currentUser = (DravaNo.User)Session["objUser"];
			if (currentUser == null)
			{
				// Response.Redirect with one argument ends the response, so nothing below runs
				// without a signed-in user.
				Response.Redirect("login.aspx");
			}
			// Taken from session rather than reloaded, so no database connection is opened here.
			objLabels = (DravaNo.Labels)Session["objLabels"];
			Master.PageTitle = objLabels.GetLabel("HelpTitle");
			lblIntro1.Text = objLabels.GetLabel("HelpIntro");
			lblFileUploadTitle1.Text = objLabels.GetLabel("HelpFileUploadTitle");
			lblFileDownloadTitle1.Text = objLabels.GetLabel("HelpFileDownloadTitle");
			lblEntityTitle1.Text = objLabels.GetLabel("HelpEntityTitle");
			lblEntityGroupTitle1.Text = objLabels.GetLabel("HelpEntityGroupTitle");
			lblUserTitle1.Text = objLabels.GetLabel("HelpUserTitle");
			lblUserGroupTitle1.Text = objLabels.GetLabel("HelpUserGroupTitle");
			lblReportTitle1.Text = objLabels.GetLabel("HelpReportTitle");
			lblContactInfo1.Text = BuildContactInfo();
		}
		
        /// <summary>
        /// The contact for questions: the administrator's name, e-mail address and telephone from
        /// the labels, for a user who is not one; a system administrator is told so.
        /// </summary>
        private string BuildContactInfo()
		{
			// IsSystemAdmin is compared with 1, so any other value takes the contact path.
			if (currentUser.IsSystemAdmin == 1)
			{
				return objLabels.GetLabel("HelpContactAdmin");
			}
			string strEmail = objLabels.GetLabel("HelpContactEmail");
			// Label.Text is rendered without encoding, so the label values become two line breaks
			// and a mailto link; the e-mail label is used both as the link target and as its text.
			return objLabels.GetLabel("HelpContactName") + "<br /><a href=\"mailto:" + strEmail + "\">" + strEmail + "</a><br />" + objLabels.GetLabel("HelpContactPhone");
		}
	}
}
