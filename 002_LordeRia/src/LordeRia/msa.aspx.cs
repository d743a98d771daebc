/*
 * Fills every text on the page from the Labels object kept in session and sends anyone who is not
 * signed in to login.aspx. The agree handler opens a database connection only for the session
 * user's AgreeToMSA call and closes it before redirecting.
 */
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
            // Response.Redirect with one argument ends the response by throwing
            // ThreadAbortException, so the lookups below never run without a signed-in user.
            if (Session["objUser"] == null)
            {
                Response.Redirect("login.aspx");
            }
            // Expects the session to hold the labels as well; when it does not, the next line
            // throws NullReferenceException.
            objLabels = (DravaNo.Labels)Session["objLabels"];
            Master.PageTitle = objLabels.GetLabel("MSATitle");
            lblDesc1.Text = objLabels.GetLabel("MSADesc");
            txtMSA1.Text = objLabels.GetLabel("MSAText");
            lblAgree1.Text = objLabels.GetLabel("MSAAgree");
            btnSubmit1.Text = objLabels.GetLabel("MSAAgreeButton");
            btnCancel1.Text = objLabels.GetLabel("MSACancelButton");
        }

        public _default Master
        {
            get { return base.Master as _default; }
        }

        /// <summary>
        /// Agreeing records it for the signed-in user and goes on to the home page; cancelling
        /// signs the user out.
        /// </summary>
        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
            objDBAccess = new DravaNo.DBAccess();
            // A new page instance serves each request, so dbcConn1 is still null here; the
            // connection used is the one OpenDBConnection returns.
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            ((DravaNo.User)Session["objUser"]).AgreeToMSA(dbcConn1, objDBAccess);
            // Closed before the redirect, because the redirect ends the request and nothing after
            // it runs.
            objDBAccess.CloseDBConnection(dbcConn1);
            Response.Redirect("download.aspx");
        }

        protected void btnCancel1_Click(object sender, EventArgs e)
        {
            Response.Redirect("logout.aspx");
        }
    }
}
