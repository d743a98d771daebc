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
        /// Page_Load is empty, so objUser and objLabels stay null and no session check runs here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
