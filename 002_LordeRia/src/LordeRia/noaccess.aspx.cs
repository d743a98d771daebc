using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace LordeRia
{
    public class noaccess : System.Web.UI.Page
    {
        // Used for page gen and user session check
        DravaNo.User objUser;
        DravaNo.Labels objLabels;
        protected System.Web.UI.WebControls.Table Table1;
        protected System.Web.UI.WebControls.Label lblDesc1;

        /// <summary>
        /// Sends a user who is not signed in to login; tells a signed-in one that the page asked
        /// for is not theirs to open.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            objUser = (DravaNo.User)Session["objUser"];
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            Master.PageTitle = objLabels.GetLabel("NoAccessTitle");
            lblDesc1.Text = objLabels.GetLabel("NoAccessDesc");
        }

        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
