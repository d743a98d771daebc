/*
 * Code-behind for an administration page that lists users in a GridView. The administrator can
 * search by last name or user name, page with Previous and Next links, sort by column, and add,
 * submit or cancel. Everything the page needs between postbacks is kept in hidden form fields
 * exposed as string properties, so that paging, sorting and the save step can rebuild the same
 * list. Server-side validation of an assignment goes through CheckOnAssign, and three mail helpers
 * each take an IsForSystemAdmin flag. NavLinks links to this page only for system administrators.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace LordeRia
{
    public partial class manageug : System.Web.UI.Page
    {
        DravaNo.User objUser;
        UserGroup objUserGroup;
        protected System.Web.UI.WebControls.Table Table1;
        SqlConnection dbcConn1;
        protected System.Web.UI.WebControls.Label lblUserGroupDesc1;
        protected System.Web.UI.WebControls.Table Table2;
        protected System.Web.UI.WebControls.ValidationSummary validationsummary1;
        protected System.Web.UI.WebControls.ValidationSummary validationsummary2;
        protected System.Web.UI.WebControls.Label lblLastName1;
        protected System.Web.UI.WebControls.TextBox txtLastName1;
        protected System.Web.UI.WebControls.Label lblUserName1;
        protected System.Web.UI.WebControls.TextBox txtUserName1;
        protected System.Web.UI.WebControls.Button btnSearch1;
        protected System.Web.UI.WebControls.Label lblSpacer1;
        protected System.Web.UI.WebControls.Button btnAdd1;
        protected System.Web.UI.WebControls.Button btnCancel2;
        DravaNo.DBAccess objDBAccess;
        protected System.Web.UI.WebControls.CustomValidator vcustGridview2;
        protected System.Web.UI.WebControls.RegularExpressionValidator vregxlastname1;
        protected System.Web.UI.WebControls.RegularExpressionValidator vregxusername1;
        protected AjaxControlToolkit.AutoCompleteExtender autoComplete1;
        protected AjaxControlToolkit.AutoCompleteExtender autoComplete2;
        protected System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected System.Web.UI.WebControls.Label lblSpacer2;
        protected System.Web.UI.WebControls.LinkButton lnkNext;
        protected System.Web.UI.WebControls.GridView gvUsers1;
        protected System.Web.UI.WebControls.Table Table3;
        protected System.Web.UI.WebControls.Button btnSubmit1;
        protected System.Web.UI.WebControls.Button btnCancel1;
        DravaNo.Labels objLabels;
        int intAccessLevel;
        string tblCols1;
        string tblRows1;
        string strMsg;
        int intGVUsersIndex;
        int intPreviousPageRows;
        string strAction;
        string strValidationError;
        int intSelectedCount;
        DataTable dtUUG;


        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Cast with as, so the property is null rather than throwing when the master page is not a
        /// _default.
        /// </summary>
        public _default Master
        {
            get { return base.Master as _default; }
        }

        // This hidden field will carry the ID of the user's last row action. This ID will be used when clicking on the SAVE button.
        public string HiddenID
        {
            // Hidden inputs are rendered to the browser and posted back, so these values last
            // across postbacks without session state. They are strings, so a numeric one such as
            // the start page has to be parsed by whoever reads it.
            get { return this.hidID1.Value; }
            set { this.hidID1.Value = value; }
        }

        // This hidden field will carry the status of the page.
        public string PageStatus
        {
            get { return this.hidPageStatus1.Value; }
            set { this.hidPageStatus1.Value = value; }
        }

        // This hidden field will carry the start page number when Previous or Next are clicked.
        public string StartPageNumber
        {
            get { return this.hidStartPageNumber1.Value; }
            set { this.hidStartPageNumber1.Value = value; }
        }

        // This hidden field will carry the column used when sorting the gridview.
        public string LastSortColumn
        {
            get { return this.hidLastSortColumn1.Value; }
            set { this.hidLastSortColumn1.Value = value; }
        }

        // This hidden field will carry the direction of a gridview sortin
        public string LastSortDirection
        {
            get { return this.hidLastSortDirection1.Value; }
            set { this.hidLastSortDirection1.Value = value; }
        }

        /// <summary>
        /// Like the properties above, a string kept in a hidden field across postbacks.
        /// </summary>
        public string LastSearchLNText
        {
            get { return this.hidLastSearchLNText1.Value; }
            set { this.hidLastSearchLNText1.Value = value; }
        } 

        public string LastSearchUNText
        {
            get { return this.hidLastSearchUNText1.Value; }
            set { this.hidLastSearchUNText1.Value = value; }
        } 


        protected void btnSearch1_Click(object sender, EventArgs e)
        {
        }


        protected void btnAdd1_Click(object sender, EventArgs e)
        {
        }

        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
        }

        private void CreateGV()
        {
        }

        /// <summary>
        /// Has the signature of a Command event handler, so one method can serve both lnkPrevious
        /// and lnkNext and tell them apart by e.CommandName or e.CommandArgument.
        /// </summary>
        protected void ChangePage(object sender, CommandEventArgs e)
        {
        }


        protected void btnCancel1_Click(object sender, EventArgs e)
        {
        }

        private void SendEmail(string toEmail, bool IsForSystemAdmin)
        {
        }

        private void GetSysAdminEmails(bool IsForSystemAdmin)
        {
        }

        private void ManageMailingList(bool IsForSystemAdmin, string custMessage)
        {
        }

        /// <summary>
        /// A ServerValidate handler's verdict is whatever it sets on args.IsValid, which feeds
        /// Page.IsValid once validation has run on the postback.
        /// </summary>
        public void CheckOnAssign(Object source, ServerValidateEventArgs args)
        {
        }

        /// <summary>
        /// When a GridView is bound by hand rather than through a data source control,
        /// e.SortDirection stays Ascending on every click. To toggle the direction it has to be
        /// kept elsewhere, such as in LastSortDirection.
        /// </summary>
        protected void gvUsers1_Sorting(object sender, GridViewSortEventArgs e)
        {
        }
    }
}
