/*
 * Lets a system administrator manage the members of one user group. The group ID travels in a
 * hidden field that is filled from the query string on the first request. Every request reloads
 * the group and opens a connection, which OnUnload closes. The view (PageStatus "Assigned" or
 * "Unassigned"), the page number, the sort and the search terms also live in hidden fields, and
 * CreateGV rebuilds the grid from them after each action. Submitting assigns or unassigns the
 * checked users, returns to the members view, and mails the administrators and the affected users.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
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
        /// <summary>
        /// The signed-in user, read from the session on every request.
        /// </summary>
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
        /// <summary>
        /// Body text for SendEmail. ManageMailingList sets it before any mail goes out.
        /// </summary>
        string strMsg;
        int intGVUsersIndex;
        int intPreviousPageRows;
        string strAction;
        /// <summary>
        /// Collects mail failures. It stays null when every mail was sent.
        /// </summary>
        string strValidationError;
        int intSelectedCount;
        /// <summary>
        /// The users checked on submit (intUserID, strEmailAddress). It is filled in
        /// btnSubmit1_Click and read afterwards by ManageMailingList when mailing those users.
        /// </summary>
        DataTable dtUUG;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidID1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidPageStatus1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidStartPageNumber1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidLastSortColumn1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidLastSortDirection1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidLastSearchLNText1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidLastSearchUNText1;
        /// <summary>
        /// Rows per grid page. The start row is the page number times this value; for example, page
        /// 2 starts at row 20.
        /// </summary>
        const int intPageSize = 10;


        /// <summary>
        /// The members of the user group that the query string's id names (without one, to
        /// usergroups.aspx to choose a group): the assigned users, or after btnAdd1 the unassigned
        /// ones, searched by last name and user name; btnSubmit1 takes the checked users out of
        /// the group or puts them in.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            int intUserGroupID;
            objUser = (DravaNo.User)Session["objUser"];
            // No user in the session means nobody is signed in.
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            // Only users whose IsSystemAdmin is exactly 1 may use this page.
            if (objUser.IsSystemAdmin != 1)
            {
                Response.Redirect("noaccess.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            if (!IsPostBack)
            {
                // The ID is read only on the first request. Postbacks keep it in the hidden field,
                // so the group stays fixed while the page is in use.
                HiddenID = Request.QueryString["id"];
            }
            // A missing or non-numeric id returns to the group list.
            if (!int.TryParse(HiddenID, out intUserGroupID))
            {
                Response.Redirect("usergroups.aspx");
            }
            objDBAccess = new DravaNo.DBAccess();
            // Opened on every request because the handlers and CreateGV need it; OnUnload closes
            // it.
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            objUserGroup = new UserGroup();
            objUserGroup.UserGroupID = intUserGroupID;
            // Only a result of 0 lets the page go on; any other value returns to the group list.
            if (objUserGroup.GetData(dbcConn1, objDBAccess) != 0)
            {
                Response.Redirect("usergroups.aspx");
            }
            if (!IsPostBack)
            {
                lblLastName1.Text = objLabels.GetLabel("ManageUGLastName");
                lblUserName1.Text = objLabels.GetLabel("ManageUGUserName");
                btnSearch1.Text = objLabels.GetLabel("ManageUGSearchButton");
                // The key is the prefix joined with the enum member's name; for example,
                // AddNewButton gives "ManageUGAddNewButton".
                btnAdd1.Text = objLabels.GetLabel("ManageUG" + DravaNo.Enums.STGType.AddNewButton);
                btnSubmit1.Text = objLabels.GetLabel("ManageUGSubmitButton");
                btnCancel1.Text = btnCancel2.Text = objLabels.GetLabel("ManageUGCancelButton");
                vregxlastname1.ErrorMessage = objLabels.GetLabel("ManageUGLastNameInvalid");
                vregxusername1.ErrorMessage = objLabels.GetLabel("ManageUGUserNameInvalid");
                vcustGridview2.ErrorMessage = objLabels.GetLabel("ManageUGNoneChecked");
                lnkPrevious.Text = objLabels.GetLabel("ManageUGPrevious");
                lnkNext.Text = objLabels.GetLabel("ManageUGNext");
                // Column 0 holds the check boxes. Its header depends on the view, so CreateGV sets
                // it.
                gvUsers1.Columns[1].HeaderText = objLabels.GetLabel("ManageUGColumnUserName");
                gvUsers1.Columns[2].HeaderText = objLabels.GetLabel("ManageUGColumnFirstName");
                gvUsers1.Columns[3].HeaderText = objLabels.GetLabel("ManageUGColumnLastName");
                // The first view shows the group's current members.
                PageStatus = "Assigned";
                ResetList();
                CreateGV();
            }
        }

        protected override void OnUnload(EventArgs e)
        {
            // Guarded because objDBAccess is set only after the sign-in, administrator and group
            // checks have passed.
            if (objDBAccess != null)
            {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }

        public _default Master
        {
            get { return base.Master as _default; }
        }

        // This hidden field will carry the ID of the user's last row action. This ID will be used when clicking on the SAVE button.
        public string HiddenID
        {
            get { return this.hidID1.Value; }
            set { this.hidID1.Value = value; }
        }

        // This hidden field will carry the status of the page.
        public string PageStatus
        {
            // Holds "Assigned" or "Unassigned"; CreateGV, btnSubmit1_Click and btnCancel1_Click
            // branch on it.
            get { return this.hidPageStatus1.Value; }
            set { this.hidPageStatus1.Value = value; }
        }

        // This hidden field will carry the start page number when Previous or Next are clicked.
        public string StartPageNumber
        {
            // The zero-based page number, stored as text; Convert.ToInt32 reads it in CreateGV and
            // ChangePage.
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

        public string LastSearchLNText
        {
            // The last submitted last-name search. Paging and sorting reuse it even if the box
            // text has changed since.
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
            if (!Page.IsValid)
            {
                return;
            }
            // The terms are stored trimmed, so a search made only of spaces counts as no search.
            LastSearchLNText = txtLastName1.Text.Trim();
            LastSearchUNText = txtUserName1.Text.Trim();
            // A new search starts from the first page.
            StartPageNumber = "0";
            CreateGV();
        }


        protected void btnAdd1_Click(object sender, EventArgs e)
        {
            // Switches to the users not yet in the group, with search, sort and paging reset.
            PageStatus = "Unassigned";
            ResetList();
            CreateGV();
        }

        /// <summary>
        /// Puts the checked users in the group (the unassigned view) or takes them out (the
        /// assigned view), then mails the system administrators and each of those users who has
        /// an address; a mail that can't be sent is said on the page, and the change stays.
        /// </summary>
        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            // Filled from the grid's data keys. It is passed to the group call and is read again
            // by ManageMailingList.
            dtUUG = new DataTable();
            dtUUG.Columns.Add("intUserID", typeof(int));
            dtUUG.Columns.Add("strEmailAddress");
            string strNames = "";
            foreach (GridViewRow gvrUser in gvUsers1.Rows)
            {
                DataKey dkUser = gvUsers1.DataKeys[gvrUser.RowIndex];
                // The check boxes are raw inputs written by CreateGV, so their state is read from
                // the posted form by name. A checked box posts "on".
                if (Request.Form["chkUser_" + dkUser["intUserID"]] == "on")
                {
                    // For example, first name A, last name B and user ab give "A B (ab)"; with
                    // both names empty the result is " (ab)".
                    string strName = (dkUser["strFirstName"] + " " + dkUser["strLastName"]).Trim() + " (" + dkUser["strUserName"] + ")";
                    dtUUG.Rows.Add(dkUser["intUserID"], dkUser["strEmailAddress"]);
                    strNames += (strNames == "" ? "" : ", ") + strName;
                }
            }
            // In the unassigned view the checked users are added; in the members view they are
            // removed.
            strAction = PageStatus == "Unassigned" ? "Assign" : "Unassign";
            int intResult = strAction == "Assign" ? objUserGroup.AssignUsers(dbcConn1, objDBAccess, dtUUG) : objUserGroup.UnassignUsers(dbcConn1, objDBAccess, dtUUG);
            // The grid returns to the members view before the result is checked, so it shows the
            // group as it now stands, even when the call failed.
            PageStatus = "Assigned";
            ResetList();
            CreateGV();
            // A non-zero result shows the failure and sends no mail.
            if (intResult != 0)
            {
                ShowError(objLabels.GetLabel("ManageUGFailed"));
                return;
            }
            string strAdmin = (objUser.FirstName + " " + objUser.LastName).Trim();
            // The label is a format string in which {0} is the administrator's name, {1} the group
            // and {2} the list of names. The key ends with Assign or Unassign.
            ManageMailingList(true, String.Format(objLabels.GetLabel("ManageUGMailAdmin" + strAction), strAdmin, objUserGroup.UserGroupName, strNames));
            ManageMailingList(false, String.Format(objLabels.GetLabel("ManageUGMailUser" + strAction), strAdmin, objUserGroup.UserGroupName));
            // The success text is placed before the list description that CreateGV has just
            // written.
            lblUserGroupDesc1.Text = String.Format(objLabels.GetLabel("ManageUG" + (strAction == "Assign" ? DravaNo.Enums.STGType.SuccessAssign : DravaNo.Enums.STGType.SuccessUnassign)), HttpUtility.HtmlEncode(strNames)) + " " + lblUserGroupDesc1.Text;
            // Mail failures gathered by SendEmail are shown after the change has already been
            // saved.
            if (strValidationError != null)
            {
                ShowError(HttpUtility.HtmlEncode(strValidationError));
            }
        }

        /// <summary>
        /// Binds the page of users that PageStatus, StartPageNumber, the last search and the last
        /// sort give, with a check box on each row, and says what was found.
        /// </summary>
        private void CreateGV()
        {
            bool blnAssigned = PageStatus == "Assigned";
            // For example, StartPageNumber "2" gives start row 20.
            int intStartRowIndex = Convert.ToInt32(StartPageNumber) * intPageSize;
            DataTable dtUsers = objUserGroup.GetUserList(dbcConn1, objDBAccess, new DataTable(), intStartRowIndex, intPageSize, LastSortColumn, LastSortDirection, LastSearchUNText, LastSearchLNText, PageStatus);
            // Read right after GetUserList. The Next test below compares it with the start row, so
            // it counts rows across every page.
            int intTotalItems = objUserGroup.TotalItems;
            DravaNo.Enums.STGType stgFound;
            // A search is in effect when either stored term is non-empty. Together with the view
            // and whether anything was found, this picks one of eight messages.
            if (LastSearchLNText != "" || LastSearchUNText != "")
                stgFound = intTotalItems == 0 ? (blnAssigned ? DravaNo.Enums.STGType.AssignedSearchNotFound : DravaNo.Enums.STGType.UnassignedSearchNotFound)
                    : (blnAssigned ? DravaNo.Enums.STGType.AssignedSearchFound : DravaNo.Enums.STGType.UnassignedSearchFound);
            else
                stgFound = intTotalItems == 0 ? (blnAssigned ? DravaNo.Enums.STGType.AssignedNotFound : DravaNo.Enums.STGType.UnassignedNotFound)
                    : (blnAssigned ? DravaNo.Enums.STGType.AssignedFound : DravaNo.Enums.STGType.UnassignedFound);
            // Encoded for the label's HTML; the page title gets the unencoded name.
            string strGroupName = HttpUtility.HtmlEncode(objUserGroup.UserGroupName);
            Master.PageTitle = String.Format(objLabels.GetLabel("ManageUG" + (blnAssigned ? DravaNo.Enums.STGType.AssignedMasterPageTitle : DravaNo.Enums.STGType.UnassignedMasterPageTitle)), objUserGroup.UserGroupName);
            lblUserGroupDesc1.Text = String.Format(objLabels.GetLabel("ManageUG" + (blnAssigned ? DravaNo.Enums.STGType.AssignedListTitle : DravaNo.Enums.STGType.UnassignedListTitle)), strGroupName)
                + " " + String.Format(objLabels.GetLabel("ManageUG" + stgFound), intTotalItems);
            gvUsers1.Columns[0].HeaderText = objLabels.GetLabel("ManageUG" + (blnAssigned ? DravaNo.Enums.STGType.CheckBoxRemoveHeader : DravaNo.Enums.STGType.CheckBoxAddHeader));
            gvUsers1.DataSource = dtUsers;
            gvUsers1.DataBind();
            foreach (GridViewRow gvrUser in gvUsers1.Rows)
            {
                // The cell is replaced by a plain input named after the user ID so that
                // btnSubmit1_Click and CheckOnAssign can find it in the posted form. Boxes start
                // unchecked on every bind.
                gvrUser.Cells[0].Text = "<input type=\"checkbox\" name=\"chkUser_" + gvUsers1.DataKeys[gvrUser.RowIndex]["intUserID"] + "\" value=\"on\" />";
            }
            // With no rows, both the grid and the button table are hidden.
            gvUsers1.Visible = Table3.Visible = intTotalItems > 0;
            // Adding users is offered only from the members view.
            btnAdd1.Visible = blnAssigned;
            lnkPrevious.Visible = intStartRowIndex > 0;
            // For example, with 25 users and start row 20, 30 < 25 is false, so Next is hidden on
            // the third page.
            lnkNext.Visible = intStartRowIndex + intPageSize < intTotalItems;
        }

        protected void ChangePage(object sender, CommandEventArgs e)
        {
            // "Previous" goes back one page and any other argument goes forward one. The links
            // appear only when that page exists.
            StartPageNumber = (Convert.ToInt32(StartPageNumber) + ((string)e.CommandArgument == "Previous" ? -1 : 1)).ToString();
            CreateGV();
        }


        /// <summary>
        /// Back a view: from the unassigned users to the group's, from the group's to the list of
        /// user groups.
        /// </summary>
        protected void btnCancel1_Click(object sender, EventArgs e)
        {
            // From the members view this leaves the page. Redirect ends the request, so the lines
            // below run only from the unassigned view.
            if (PageStatus != "Unassigned")
            {
                Response.Redirect("usergroups.aspx");
            }
            PageStatus = "Assigned";
            ResetList();
            CreateGV();
        }

        /// <summary>
        /// Mails strMsg to toEmail through web.config's mail settings; a mail that can't be sent is
        /// added to strValidationError.
        /// </summary>
        private void SendEmail(string toEmail, bool IsForSystemAdmin)
        {
            // Each send is caught on its own, so one failing address does not stop the others.
            try
            {
                MailMessage objMail = new MailMessage();
                objMail.To.Add(toEmail);
                objMail.Subject = String.Format(objLabels.GetLabel(IsForSystemAdmin ? "ManageUGMailAdminSubject" : "ManageUGMailUserSubject"), objUserGroup.UserGroupName);
                objMail.Body = strMsg;
                // SmtpClient built with no arguments takes its host and sender from configuration.
                new SmtpClient().Send(objMail);
            }
            catch (Exception)
            {
                // Failures are joined with spaces, so several failed addresses make one message.
                strValidationError = (strValidationError == null ? "" : strValidationError + " ") + String.Format(objLabels.GetLabel("ManageUGMailFailed"), toEmail);
            }
        }

        /// <summary>
        /// Mails strMsg to each system administrator who has an address.
        /// </summary>
        private void GetSysAdminEmails(bool IsForSystemAdmin)
        {
            // Called with start row 0, page size 0, sort by last name and empty search and view
            // texts. The administrator test is then made row by row below.
            DataTable dtUsers = new UserGroup().GetUserList(dbcConn1, objDBAccess, new DataTable(), 0, 0, "strLastName", "ASC", "", "", "");
            foreach (DataRow drUser in dtUsers.Rows)
            {
                // A row needs intIsSystemAdmin equal to 1 and a non-empty address to get mail.
                if (Convert.ToInt32(drUser["intIsSystemAdmin"]) == 1 && drUser["strEmailAddress"].ToString() != "")
                {
                    SendEmail(drUser["strEmailAddress"].ToString(), IsForSystemAdmin);
                }
            }
        }

        /// <summary>
        /// Mails custMessage to the system administrators, or else to each user in dtUUG who has an
        /// address.
        /// </summary>
        private void ManageMailingList(bool IsForSystemAdmin, string custMessage)
        {
            // SendEmail reads the body from strMsg, so it has to be set before any send.
            strMsg = custMessage;
            if (IsForSystemAdmin)
            {
                GetSysAdminEmails(true);
                return;
            }
            // dtUUG holds the users who were just assigned or unassigned.
            foreach (DataRow drUser in dtUUG.Rows)
            {
                if (drUser["strEmailAddress"].ToString() != "")
                {
                    SendEmail(drUser["strEmailAddress"].ToString(), false);
                }
            }
        }

        /// <summary>
        /// Valid when at least one user is checked.
        /// </summary>
        public void CheckOnAssign(Object source, ServerValidateEventArgs args)
        {
            // Counts posted check boxes by their name prefix. Unchecked boxes are not posted at
            // all, so only checked ones are seen.
            intSelectedCount = 0;
            foreach (string strKey in Request.Form.AllKeys)
            {
                if (strKey != null && strKey.StartsWith("chkUser_") && Request.Form[strKey] == "on")
                {
                    intSelectedCount++;
                }
            }
            args.IsValid = intSelectedCount > 0;
        }

        protected void gvUsers1_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Clicking the same column while it is ascending switches to DESC. Any other click,
            // including the same column while it is descending, sorts ASC.
            LastSortDirection = (e.SortExpression == LastSortColumn && LastSortDirection == "ASC") ? "DESC" : "ASC";
            LastSortColumn = e.SortExpression;
            // A new sort starts again from the first page.
            StartPageNumber = "0";
            CreateGV();
        }

        /// <summary>
        /// The first page of the view, unsearched, by last name.
        /// </summary>
        private void ResetList()
        {
            StartPageNumber = "0";
            LastSortColumn = "strLastName";
            LastSortDirection = "ASC";
            LastSearchLNText = "";
            LastSearchUNText = "";
            // The search boxes are cleared too, so they match the cleared stored terms.
            txtLastName1.Text = txtUserName1.Text = "";
        }

        /// <summary>
        /// Shows the message in the validation summary.
        /// </summary>
        private void ShowError(string strMessage)
        {
            // Adding an always-invalid validator to the page makes the validation summary show its
            // message.
            CustomValidator vError = new CustomValidator();
            vError.IsValid = false;
            vError.ErrorMessage = strMessage;
            Page.Validators.Add(vError);
        }
    }
}
