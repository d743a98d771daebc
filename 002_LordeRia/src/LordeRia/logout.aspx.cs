/*
 * Ends the session, dropping the stored user and labels, then sends the browser to login.aspx.
 */
namespace LordeRia
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class logout : System.Web.UI.Page
	{		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			Session.Abandon();
			Response.Redirect("login.aspx");
		}
	}
}
