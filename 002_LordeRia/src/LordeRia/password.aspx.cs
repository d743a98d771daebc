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

        /// <summary>
        /// intFailedLogin is declared, but no method shown on this page reads or writes it.
        /// </summary>
        private int intFailedLogin;
        private string strValidationError;


        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
        }

        protected void btnCancel1_Click(object sender, EventArgs e)
        {
        }

   
        /// <summary>
        /// Because the body never sets args.IsValid, the length check always passes.
        /// </summary>
        protected void CheckPasswordLength(Object source, ServerValidateEventArgs args)
        {
        }

        /// <summary>
        /// Because the body never sets args.IsValid, the complexity check always passes.
        /// </summary>
        protected void CheckPasswordComplexity(Object source, ServerValidateEventArgs args)
        {
        }

        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
