namespace LordeRia
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Page class for the help page, with section titles for uploads, downloads, entities, groups,
	/// users and reports.
	/// </summary>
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
		
		/// <summary>
		/// Returns null when no master is set and throws if the master is not a _default.
		/// </summary>
		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			
		}
		
        /// <summary>
        /// Always returns the same constant string, whatever the current user or labels hold.
        /// </summary>
        private string BuildContactInfo()
		{
			return "";
		}
	}
}
