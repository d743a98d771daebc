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
    public class AgreementPage : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Table Table1;
        DravaNo.Labels objLabels;
        SqlConnection dbcConn1;
        DravaNo.DBAccess objDBAccess;
        protected System.Web.UI.WebControls.Label lblDesc1;
        protected System.Web.UI.WebControls.TextBox txtMSA1;
        protected System.Web.UI.WebControls.Label lblAgree1;
        protected System.Web.UI.WebControls.Button btnSubmit1;
        protected System.Web.UI.WebControls.Button btnCancel1;


        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns null when the master page is not a _default, so callers must check the result
        /// before use.
        /// </summary>
        public _default Master
        {
            get { return base.Master as _default; }
        }

        /// <summary>
        /// Submit and cancel have empty bodies, so accepting the agreement records nothing.
        /// </summary>
        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
        }

        protected void btnCancel1_Click(object sender, EventArgs e)
        {
        }
    }
}
