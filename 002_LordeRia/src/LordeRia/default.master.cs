namespace LordeRia
{
	using System;
	using System.Web.UI.WebControls;

	/// <summary>
	/// The master page of every page: the page's title, and for a signed-in user the links that
	/// NavLinks builds, help and signing out.
	/// </summary>
	public class _default : System.Web.UI.MasterPage
	{
		protected System.Web.UI.WebControls.Label lblPageTitle1;
		protected System.Web.UI.WebControls.Literal litNavLinks1;
		protected System.Web.UI.WebControls.PlaceHolder phSignedIn1;

		/// <summary>
		/// The title that the page shows above its content and in the browser.
		/// </summary>
		public string PageTitle
		{
			get { return lblPageTitle1.Text; }
			set { lblPageTitle1.Text = value; Page.Title = value; }
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// Context.Session is null where a request has no session, as for an error page
			// shown in place of a page that was not found.
			DravaNo.User objUser = Context.Session == null ? null : (DravaNo.User)Context.Session["objUser"];
			DravaNo.Labels objLabels = objUser == null ? null : (DravaNo.Labels)Context.Session["objLabels"];
			phSignedIn1.Visible = objUser != null;
			if (objUser != null)
			{
				litNavLinks1.Text = new NavLinks().CreateNavLinks(objLabels, objUser);
			}
		}
	}
}
