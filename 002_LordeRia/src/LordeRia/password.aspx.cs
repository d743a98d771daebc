/*
 * Guards the page in three steps, each ending the request with a redirect: login.aspx when nobody
 * is signed in, noaccess.aspx for a user who is not an administrator, and users.aspx when the
 * UserID matches no user. The submit postback reads the user's ID back from the hidden field, so
 * the query string is not consulted again after the first load. Two server-side validators check
 * the new password's length and character mix before any change is written. The connection is
 * opened and closed within each handler.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DravaNo;

namespace LordeRia
{
    public class password : System.Web.UI.Page
    {
        DravaNo.User objUser;
        DravaNo.Labels objLabels;

        protected System.Web.UI.HtmlControls.HtmlInputHidden hidSysUserID1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidFirstName1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidLastName1;
        protected System.Web.UI.WebControls.Table tblSysUser1;
        protected System.Web.UI.WebControls.Label lblParagraph1;
        protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
        protected System.Web.UI.WebControls.ValidationSummary validationsummary2;

        protected System.Web.UI.WebControls.Table tblSysUser3;
        protected System.Web.UI.WebControls.TextBox txtPassword1;
        protected System.Web.UI.WebControls.RequiredFieldValidator vpassword1;

        protected System.Web.UI.WebControls.TextBox txtConfirmPassword1;
        protected System.Web.UI.WebControls.RequiredFieldValidator vconfirmpassword1;
        protected System.Web.UI.WebControls.CustomValidator vcustconfirmpassword1;
        protected System.Web.UI.WebControls.CustomValidator vcustconfirmpassword2;

        protected System.Web.UI.WebControls.CompareValidator vregxconfirmpassword1;
        protected System.Web.UI.WebControls.Table tblSysUser4;
        protected System.Web.UI.WebControls.Button btnSubmit1;
        protected System.Web.UI.WebControls.Button btnCancel1;
        SqlConnection dbcConn1;
        DravaNo.DBAccess objDBAccess;

        private int intFailedLogin;
        private string strValidationError;


        /// <summary>
        /// A system administrator sets the password of the user whose UserID the query string
        /// gives; the user is kept in the hidden fields.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            objUser = (DravaNo.User)Session["objUser"];
            // Checked before IsSystemAdmin is read; Redirect ends the request, so a null user
            // never reaches the next test.
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            // Only 1 counts as administrator, as in NavLinks.
            if (objUser.IsSystemAdmin != 1)
            {
                Response.Redirect("noaccess.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            Master.PageTitle = objLabels.GetLabel("PasswordTitle");
            // On postbacks the hidden fields come back from the form, so the user is not reloaded
            // from the database.
            if (!IsPostBack)
            {
                DravaNo.User objSysUser = new DravaNo.User();
                // A missing UserID gives Convert.ToInt32(null), which is 0; text that is not a
                // number throws FormatException.
                objSysUser.UserID = Convert.ToInt32(Request.QueryString["UserID"]);
                objDBAccess = new DBAccess();
                dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
                bool boolFound = objSysUser.GetData(dbcConn1, objDBAccess);
                // Closed before the redirect below, because that redirect ends the request.
                objDBAccess.CloseDBConnection(dbcConn1);
                if (!boolFound)
                {
                    Response.Redirect("users.aspx");
                }
                hidSysUserID1.Value = objSysUser.UserID.ToString();
                hidFirstName1.Value = objSysUser.FirstName;
                hidLastName1.Value = objSysUser.LastName;
                // The names are encoded because they go into a label's raw text. The format string
                // takes the first name as {0} and the last name as {1}, so "{0} {1}" with Ann and
                // Lee gives "Ann Lee".
                lblParagraph1.Text = String.Format(objLabels.GetLabel("PasswordParagraph"), HttpUtility.HtmlEncode(hidFirstName1.Value), HttpUtility.HtmlEncode(hidLastName1.Value));
            }
        }

        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
            // Any failing validator, the server-side ones included, stops the change; the
            // validation summaries show the messages.
            if (!Page.IsValid)
            {
                return;
            }
            DravaNo.User objSysUser = new DravaNo.User();
            // The ID comes from the hidden field set on the first load, not from the query string.
            objSysUser.UserID = Convert.ToInt32(hidSysUserID1.Value);
            objDBAccess = new DBAccess();
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            objSysUser.ChangePassword(dbcConn1, objDBAccess, txtPassword1.Text);
            objDBAccess.CloseDBConnection(dbcConn1);
            lblParagraph1.Text = String.Format(objLabels.GetLabel("PasswordChanged"), HttpUtility.HtmlEncode(hidFirstName1.Value), HttpUtility.HtmlEncode(hidLastName1.Value));
            // Hides both tables once the password is changed; lblParagraph1 now carries the
            // confirmation.
            tblSysUser3.Visible = false;
            tblSysUser4.Visible = false;
        }

        protected void btnCancel1_Click(object sender, EventArgs e)
        {
            Response.Redirect("users.aspx");
        }

   
        /// <summary>
        /// A password has at least 8 characters.
        /// </summary>
        protected void CheckPasswordLength(Object source, ServerValidateEventArgs args)
        {
            // "Abcdefg1" (8 characters) passes and "Abcde1" (6) fails. A CustomValidator does not
            // raise ServerValidate for empty text unless ValidateEmptyText is set.
            args.IsValid = args.Value.Length >= 8;
        }

        /// <summary>
        /// A password has a lower-case letter, an upper-case letter and a digit.
        /// </summary>
        protected void CheckPasswordComplexity(Object source, ServerValidateEventArgs args)
        {
            // The three lookaheads at the start each look through the whole text, so order does
            // not matter. "passW0rd" passes, while "password1" fails because it has no upper-case
            // letter. Only ASCII a-z, A-Z and 0-9 count.
            args.IsValid = System.Text.RegularExpressions.Regex.IsMatch(args.Value, "^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])");
        }

        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
