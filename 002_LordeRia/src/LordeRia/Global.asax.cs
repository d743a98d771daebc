namespace LordeRia
{
	using System;
	using System.Web;
	using System.Web.SessionState;

	/// <summary>
	/// Application class that receives the session and application lifetime events and unhandled
	/// errors.
	/// </summary>
	public class Global : System.Web.HttpApplication
	{		
		protected void Session_Start(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{

		}

		protected void Application_Start(Object sender, EventArgs e)
		{

		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Runs for exceptions not handled by a page: hands the error to error.aspx.
		/// </summary>
		protected void Application_Error(Object sender, EventArgs e)
		{
			Context.Items["LastError"] = Server.GetLastError();
			Server.ClearError();
			Server.Transfer("~/error.aspx");
		}
	}
}
