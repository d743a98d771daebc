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
		/// Runs for exceptions not handled by a page. With an empty body, it adds no handling of
		/// its own.
		/// </summary>
		protected void Application_Error(Object sender, EventArgs e)
		{

		}
	}
}
