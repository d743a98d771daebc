namespace LordeRia
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Page class for the error page, with a title label and a message label.
	/// </summary>
	public class error : System.Web.UI.Page
	{
		private string errorText;
		
		protected System.Web.UI.WebControls.Label lblErrorTitle1;
		protected System.Web.UI.WebControls.Label lblErrorMessage1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			
			
		}
		
		/// <summary>
		/// The cast fails with InvalidCastException unless the page's master is a _default.
		/// </summary>
		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}
	}
}
