/*
 * Error page reached through Server.Transfer, which keeps the same HttpContext, so Context.Items
 * still holds the exception stored before the transfer.
 */
namespace LordeRia
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class error : System.Web.UI.Page
	{
		private string errorText;
		
		protected System.Web.UI.WebControls.Label lblErrorTitle1;
		protected System.Web.UI.WebControls.Label lblErrorMessage1;

		/// <summary>
		/// Shows the error that Global.Application_Error handed over.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			Exception ex = Context.Items["LastError"] as Exception;
			// ASP.NET wraps page exceptions in HttpUnhandledException, so the inner exception's
			// message is the useful one; a direct request with no stored error shows an empty
			// message.
			errorText = ex == null ? "" : (ex.InnerException ?? ex).Message;
			Master.PageTitle = "Error";
			lblErrorTitle1.Text = "An error occurred while processing your request.";
			// Encoded because exception text may contain markup characters.
			lblErrorMessage1.Text = HttpUtility.HtmlEncode(errorText);
		}
		
		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}
	}
}
