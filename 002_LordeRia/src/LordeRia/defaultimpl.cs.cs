/**
 * UserGroup
 */
namespace LordeRia {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    
    // A user group, its members, and the entities, entity groups and reports whose access it
    // holds, through the usp_ procedures. Codes as EntityGroup's: 0 for success, 1190 no such
    // group, 2001 a name that is taken, 2201 not updated, 2130 a group that still has users,
    // 2231 not deleted.
    public class UserGroup {
        public int UserGroupID {get; set;}
        public string UserGroupName {get; set;}
        public string Description {get; set;}
        public int IsDeleted {get; set;}
        public DateTime DateEntered {get; set;}
        public DateTime DateLastModified {get; set;}
        public int TotalUsers {get; set;}
        public int TotalItems {get; set;}
        
        private SqlDataReader dtrUserGroup;
        private SqlTransaction trnUserGroup;
        
        public int GetData(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess) 
        {
            int intReturnCode = 1190;
            dtrUserGroup = objDBAccess.GetDataReader(dbcConn1, "usp_GetUserGroups", 0, new SqlParameter[] { new SqlParameter("@intUserGroupID", UserGroupID) });
            if (dtrUserGroup.Read()) {
                UserGroupName = dtrUserGroup["strUserGroupName"].ToString();
                Description = dtrUserGroup["strDescription"].ToString();
                IsDeleted = Convert.ToInt32(dtrUserGroup["isDeleted"]);
                DateEntered = Convert.ToDateTime(dtrUserGroup["dateEntered"]);
                DateLastModified = Convert.ToDateTime(dtrUserGroup["dateLastModified"]);
                TotalUsers = Convert.ToInt32(dtrUserGroup["totalUsers"]);
                intReturnCode = 0;
            }
            objDBAccess.CloseDataReader(dtrUserGroup);
            return intReturnCode;
        }

        // True when no live group has UserGroupName, whatever the case.
        public bool IsUserGroupNameUnique(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess) {
            dtrUserGroup = objDBAccess.GetDataReader(dbcConn1, "usp_GetUserGroupByUserGroupName", 0, new SqlParameter[] { new SqlParameter("@strUserGroupName", UserGroupName) });
            bool blnUnique = !dtrUserGroup.Read();
            objDBAccess.CloseDataReader(dtrUserGroup);
            return blnUnique;
        }

        // Adds the group of UserGroupName and Description; UserGroupID is then the new group's.
        public int Add(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess) {
            SqlParameter sqlID = new SqlParameter("@intUserGroupID", SqlDbType.Int);
            sqlID.Direction = ParameterDirection.InputOutput;
            sqlID.Value = DBNull.Value;
            int intReturnCode = objDBAccess.ExecuteSQL(dbcConn1, "usp_AddUserGroup", new SqlParameter[] { sqlID,
                new SqlParameter("@strUserGroupName", UserGroupName), new SqlParameter("@strDescription", Description ?? "") });
            if (intReturnCode != 0)
                return 2001;
            UserGroupID = (int)sqlID.Value;
            return 0;
        }

        public int Update(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess) {
            int intReturnCode = objDBAccess.ExecuteSQL(dbcConn1, "usp_UpdateUserGroup", new SqlParameter[] { new SqlParameter("@intUserGroupID", UserGroupID),
                new SqlParameter("@strUserGroupName", UserGroupName), new SqlParameter("@strDescription", Description ?? "") });
            return intReturnCode == 0 ? 0 : 2201;
        }

        // A group that still has users can't be deleted.
        public bool CanDelete(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess) {
            dtrUserGroup = objDBAccess.GetDataReader(dbcConn1, "usp_CanDeleteUserGroup", 0, new SqlParameter[] { new SqlParameter("@intUserGroupID", UserGroupID) });
            bool blnCanDelete = !dtrUserGroup.Read();
            objDBAccess.CloseDataReader(dtrUserGroup);
            return blnCanDelete;
        }

        public int Delete(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess) {
            if (!CanDelete(dbcConn1, objDBAccess))
                return 2130;
            int intReturnCode = objDBAccess.ExecuteSQL(dbcConn1, "usp_DeleteUserGroup", new SqlParameter[] { new SqlParameter("@intUserGroupID", UserGroupID) });
            return intReturnCode == 0 ? 0 : 2231;
        }

        // One page of the groups whose name starts with UserGroupName (all when it is empty), with
        // their number of users (totalUsers); TotalItems is how many there are in all.
        public DataTable GetList(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtUserGroups, int intStartRowIndex, int intMaximumRows, string strOrderByDirection) {
            return GetTable(dbcConn1, objDBAccess, dtUserGroups, "usp_GetUserGroupList", new SqlParameter("@strUserGroupName", UserGroupName ?? ""),
                new SqlParameter("@intStartRowIndex", intStartRowIndex), new SqlParameter("@intMaximumRows", intMaximumRows), new SqlParameter("@strOrderByDirection", strOrderByDirection ?? "ASC"));
        }

        public string[] GetList(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess) {
            return GetNames(dbcConn1, objDBAccess, "strUserGroupName", "usp_GetUserGroupList", new SqlParameter("@strUserGroupName", UserGroupName ?? ""));
        }

        public int GetListCount(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess) {
            return GetList(dbcConn1, objDBAccess, new DataTable(), 0, 1, "ASC").Rows.Count == 0 ? 0 : TotalItems;
        }

        public DataTable GetEntityAndEntityGroupList(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtEnt, string strSearchName, string strSearchName2, int intStartRowIndex, int intMaximumRows, string strOrderByDirection, string strQueryType) {
            return GetTable(dbcConn1, objDBAccess, dtEnt, "usp_GetEntityAndEntityGroupList", new SqlParameter("@intUserGroupID", UserGroupID),
                new SqlParameter("@strSearchName", strSearchName ?? ""), new SqlParameter("@strSearchName2", strSearchName2 ?? ""), new SqlParameter("@strQueryType", strQueryType ?? ""),
                new SqlParameter("@intStartRowIndex", intStartRowIndex), new SqlParameter("@intMaximumRows", intMaximumRows), new SqlParameter("@strOrderByDirection", strOrderByDirection ?? "ASC"));
        }

        public string[] GetEntityAndEntityGroupList(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, string strSearchName, string strSearchName2, string strQueryType) {
            return GetNames(dbcConn1, objDBAccess, "strName", "usp_GetEntityAndEntityGroupList", new SqlParameter("@intUserGroupID", UserGroupID),
                new SqlParameter("@strSearchName", strSearchName ?? ""), new SqlParameter("@strSearchName2", strSearchName2 ?? ""), new SqlParameter("@strQueryType", strQueryType ?? ""));
        }

        public int GetEntityAndEntityGroupListCount(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, string strQueryType) {
            return GetEntityAndEntityGroupList(dbcConn1, objDBAccess, new DataTable(), "", "", 0, 1, "ASC", strQueryType).Rows.Count == 0 ? 0 : TotalItems;
        }

        public DataTable GetReportList(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtReport, string strSearchName, int intStartRowIndex, int intMaximumRows, string strOrderByDirection, string strQueryType) {
            return GetTable(dbcConn1, objDBAccess, dtReport, "usp_GetReportList", new SqlParameter("@intUserGroupID", UserGroupID),
                new SqlParameter("@strReportName", strSearchName ?? ""), new SqlParameter("@strQueryType", strQueryType ?? ""),
                new SqlParameter("@intStartRowIndex", intStartRowIndex), new SqlParameter("@intMaximumRows", intMaximumRows), new SqlParameter("@strOrderByDirection", strOrderByDirection ?? "ASC"));
        }

        public string[] GetReportList(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, string strSearchName, string strQueryType) {
            return GetNames(dbcConn1, objDBAccess, "strReportName", "usp_GetReportList", new SqlParameter("@intUserGroupID", UserGroupID),
                new SqlParameter("@strReportName", strSearchName ?? ""), new SqlParameter("@strQueryType", strQueryType ?? ""));
        }

        public int GetReportListCount(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, string strQueryType) {
            return GetReportList(dbcConn1, objDBAccess, new DataTable(), "", 0, 1, "ASC", strQueryType).Rows.Count == 0 ? 0 : TotalItems;
        }

        // One page of the live users in the group (strQueryType "Assigned"), not in it
        // ("Unassigned"), or all, whose user name and last name start with those given, sorted by
        // the column named (strUserName, strFirstName, strLastName or intIsSystemAdmin).
        public DataTable GetUserList(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtUsers, int intStartRowIndex, int intMaximumRows, string strOrderByColumn, string strOrderByDirection, string strUserName, string strLastName, string strQueryType) {
            return GetTable(dbcConn1, objDBAccess, dtUsers, "usp_GetUserListByUserNameLastName", new SqlParameter("@intUserGroupID", UserGroupID),
                new SqlParameter("@strUserName", strUserName ?? ""), new SqlParameter("@strLastName", strLastName ?? ""), new SqlParameter("@strQueryType", strQueryType ?? ""),
                new SqlParameter("@intStartRowIndex", intStartRowIndex), new SqlParameter("@intMaximumRows", intMaximumRows),
                new SqlParameter("@strSortColumn", strOrderByColumn ?? ""), new SqlParameter("@strOrderByDirection", strOrderByDirection ?? "ASC"));
        }

        // The values of the column strDesiredField (as strUserName or strLastName) of those users.
        public string[] GetUserList(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, string strOrderByColumn, string strUserName, string strLastName, string strDesiredField, string strQueryType) {
            return GetNames(dbcConn1, objDBAccess, strDesiredField, "usp_GetUserListByUserNameLastName", new SqlParameter("@intUserGroupID", UserGroupID),
                new SqlParameter("@strUserName", strUserName ?? ""), new SqlParameter("@strLastName", strLastName ?? ""), new SqlParameter("@strQueryType", strQueryType ?? ""),
                new SqlParameter("@strSortColumn", strOrderByColumn ?? ""));
        }

        public int GetUserListCount(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, string strQueryType) {
            return GetUserList(dbcConn1, objDBAccess, new DataTable(), 0, 1, "", "ASC", "", "", strQueryType).Rows.Count == 0 ? 0 : TotalItems;
        }

        // dtEnt's rows name an entity (intEntityID) or an entity group (intEntityGroupID).
        public int AssignFileAccess(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtEnt) {
            return ExecuteForRows(dbcConn1, objDBAccess, "usp_AddUserGroupFileAccess", dtEnt, "intEntityID", "intEntityGroupID");
        }

        public int RemoveFileAccess(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtEnt) {
            return ExecuteForRows(dbcConn1, objDBAccess, "usp_DeleteUserGroupFileAccess", dtEnt, "intEntityID", "intEntityGroupID");
        }

        // The rows name a report (intReportID).
        public int AssignReportAccess(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtReportsToBeAssigned) {
            return ExecuteForRows(dbcConn1, objDBAccess, "usp_AddUserGroupReportAccess", dtReportsToBeAssigned, "intReportID");
        }

        public int RemoveReportAccess(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtReportsToBeUnassigned) {
            return ExecuteForRows(dbcConn1, objDBAccess, "usp_DeleteUserGroupReportAccess", dtReportsToBeUnassigned, "intReportID");
        }

        // The rows name a user (intUserID).
        public int AssignUsers(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtUsersToBeAssigned) {
            return ExecuteForRows(dbcConn1, objDBAccess, "usp_AddUserGroupUser", dtUsersToBeAssigned, "intUserID");
        }

        public int UnassignUsers(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtUsersToBeUnassigned) {
            return ExecuteForRows(dbcConn1, objDBAccess, "usp_DeleteUserGroupUser", dtUsersToBeUnassigned, "intUserID");
        }

        // The procedure's rows added to dt (its columns made where missing); TotalItems is the
        // rows' totalItems, the count of them all before paging.
        private DataTable GetTable(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dt, string sqlCmd, params SqlParameter[] sqlParams1) {
            SqlCommand sqlCommand = new SqlCommand(sqlCmd, dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.AddRange(sqlParams1);
            objDBAccess.GetDataTable(sqlCommand, dt);
            TotalItems = dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[dt.Rows.Count - 1]["totalItems"]);
            return dt;
        }

        // The distinct values of the procedure's column strField.
        private string[] GetNames(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, string strField, string sqlCmd, params SqlParameter[] sqlParams1) {
            string[] strNames = new string[0];
            dtrUserGroup = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);
            while (dtrUserGroup.Read())
                if (!objDBAccess.InSQLArray(dtrUserGroup[strField].ToString(), ref strNames))
                    objDBAccess.AddSQLArray(dtrUserGroup[strField].ToString(), ref strNames);
            objDBAccess.CloseDataReader(dtrUserGroup);
            return strNames;
        }

        // Runs the procedure for each row with this group's id and the row's ids of the columns
        // named (an empty one as null), all in one transaction: 0, or else the first code that is
        // not, and nothing is kept.
        private int ExecuteForRows(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, string sqlCmd, DataTable dtRows, params string[] strColumns) {
            int intReturnCode = 0;
            trnUserGroup = dbcConn1.BeginTransaction(IsolationLevel.Serializable);
            try {
                foreach (DataRow dr in dtRows.Rows) {
                    SqlParameter[] sqlParams1 = new SqlParameter[strColumns.Length + 1];
                    sqlParams1[0] = new SqlParameter("@intUserGroupID", UserGroupID);
                    for (int i = 0; i < strColumns.Length; i++)
                        sqlParams1[i + 1] = new SqlParameter("@" + strColumns[i], dtRows.Columns.Contains(strColumns[i]) && dr[strColumns[i]].ToString() != "" ? (object)Convert.ToInt32(dr[strColumns[i]]) : DBNull.Value);
                    intReturnCode = objDBAccess.SpinExecuteSQL(dbcConn1, trnUserGroup, sqlCmd, sqlParams1);
                    if (intReturnCode != 0)
                        break;
                }
                if (intReturnCode == 0)
                    trnUserGroup.Commit();
                else
                    trnUserGroup.Rollback();
            }
            catch (Exception) {
                trnUserGroup.Rollback();
                throw;
            }
            return intReturnCode;
        }
    }
}

/**
 * Usergroups
 */
namespace LordeRia {
    using System;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.SqlClient;
    using System.Web.Services;
    using System.Web.Configuration;
    using System.Security.Cryptography;
    using System.Drawing.Imaging;
    
    public class usergroups : System.Web.UI.Page {
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Label lblUserGroupsDesc1;
        protected global::System.Web.UI.WebControls.Table Table2;
        protected global::System.Web.UI.WebControls.ValidationSummary validationsummary1;
        protected global::System.Web.UI.WebControls.TextBox txtUserGroupName1;
        protected global::System.Web.UI.WebControls.Button btnSearch1;
        protected global::System.Web.UI.WebControls.Label lblSpacer1;
        protected global::System.Web.UI.WebControls.Button btnAdd1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator vregxusergroupname1;
        protected global::AjaxControlToolkit.AutoCompleteExtender autoComplete1;
        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected global::System.Web.UI.WebControls.Label lblSpacer2;
        protected global::System.Web.UI.WebControls.LinkButton lnkNext;
        protected global::System.Web.UI.WebControls.GridView gvUserGroups1;
        protected global::System.Web.UI.WebControls.Table Table3;
        
        private DravaNo.User objuser;
        private SqlConnection dbcConn1;
        private DravaNo.DBAccess objDBAccess;
        private DravaNo.Labels objLabels;
        private string StrPath;
        private string strSortColumn;
        private string strLastSortColumn;
        private int intMaximumRows;
        private int intStartRowIndex;
        private int intRowCount;
        private DataTable dtItems;
        
        public _default Master {
            get {
                return ((_default )(base.Master));
            }
        }
        
        public string StartPageNumber {
            get {
                return ((string )(ViewState["StartPageNumber"]));
            }
            set {
                ViewState["StartPageNumber"] = value;
            }
        }
        
        public string LastSortColumn {
            get {
                return ((string )(ViewState["LastSortColumn"]));
            }
            set {
                ViewState["LastSortColumn"] = value;
            }
        }
        
        public string LastSortDirection {
            get {
                return ((string )(ViewState["LastSortDirection"]));
            }
            set {
                ViewState["LastSortDirection"] = value;
            }
        }
        
        public string LastSearchText {
            get {
                return ((string )(ViewState["LastSearchText"]));
            }
            set {
                ViewState["LastSearchText"] = value;
            }
        }
        
        // The user groups, searched by name, paged and sorted; an administrator adds a group here,
        // edits its description in its row, sees the reports it may run, and reaches its members
        // (manageug) and its deletion.
        protected void Page_Load(object sender, System.EventArgs e) {
            objuser = (DravaNo.User)Session["objUser"];
            if (objuser == null) {
                Response.Redirect("login.aspx");
            }
            if (objuser.IsSystemAdmin != 1) {
                Response.Redirect("noaccess.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            objDBAccess = new DravaNo.DBAccess();
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            intMaximumRows = 10;
            Master.PageTitle = objLabels.GetLabel("UserGroupsAssignedPageAndMasterTitle");
            // The rows' links post back through __doPostBack, which this registers.
            ClientScript.GetPostBackEventReference(this, "");
            if (!IsPostBack) {
                lblUserGroupsDesc1.Text = objLabels.GetLabel("UserGroupsDesc");
                btnSearch1.Text = objLabels.GetLabel("UserGroupsSearchButton");
                btnAdd1.Text = objLabels.GetLabel("UserGroupsAddNewButton");
                vregxusergroupname1.ErrorMessage = objLabels.GetLabel("UserGroupsNameInvalid");
                lnkPrevious.Text = objLabels.GetLabel("UserGroupsPrevious");
                lnkNext.Text = objLabels.GetLabel("UserGroupsNext");
                string[] strHeaders = { "", "UserGroupsColumnName", "UserGroupsColumnDescription", "UserGroupsColumnUsers", "UserGroupsColumnReports", "" };
                for (int i = 0; i < strHeaders.Length; i++) {
                    gvUserGroups1.Columns[i].HeaderText = objLabels.GetLabel(strHeaders[i]);
                }
                StartPageNumber = "0";
                LastSortDirection = "ASC";
                LastSearchText = "";
                CreateGV();
                return;
            }
            switch (Request.Form["__EVENTTARGET"]) {
                case "editDescription":
                    editDescription(true);
                    break;
                case "saveDescription":
                    editDescription(false);
                    break;
                case "viewReport":
                    viewReport(true);
                    break;
                case "hideReport":
                    viewReport(false);
                    break;
                case "deleteAll":
                    btnDeleteAll_Click();
                    break;
            }
        }
        
        protected void btnSearch1_Click(object sender, System.EventArgs e) {
            if (!Page.IsValid) {
                return;
            }
            LastSearchText = txtUserGroupName1.Text.Trim();
            StartPageNumber = "0";
            CreateGV();
        }
        
        protected void btnAdd1_Click(object sender, System.EventArgs e) {
            addUserGroup(Page.IsValid);
        }
        
        // Adds a group of the name typed (blnIsValid: the box passed its validator); an empty or taken
        // name is refused with a message.
        private void addUserGroup(bool blnIsValid) {
            if (!blnIsValid) {
                return;
            }
            UserGroup objUserGroup = new UserGroup();
            objUserGroup.UserGroupName = txtUserGroupName1.Text.Trim();
            objUserGroup.Description = "";
            if (objUserGroup.UserGroupName == "") {
                ShowError(objLabels.GetLabel("UserGroupsNameRequired"));
                return;
            }
            if (!objUserGroup.IsUserGroupNameUnique(dbcConn1, objDBAccess) || objUserGroup.Add(dbcConn1, objDBAccess) != 0) {
                ShowError(String.Format(objLabels.GetLabel("UserGroupsNameTaken"), HttpUtility.HtmlEncode(objUserGroup.UserGroupName)));
                return;
            }
            LastSearchText = objUserGroup.UserGroupName;
            StartPageNumber = "0";
            CreateGV();
            ShowMessage(String.Format(objLabels.GetLabel("UserGroupsAdded"), HttpUtility.HtmlEncode(objUserGroup.UserGroupName)));
        }
        
        // blnEdit: the description of the row chosen (__EVENTARGUMENT) becomes a box; otherwise the
        // description typed in that box is saved with Update.
        private void editDescription(bool blnEdit) {
            if (blnEdit) {
                ViewState["EditID"] = Convert.ToInt32(Request.Form["__EVENTARGUMENT"]);
            }
            else {
                UserGroup objUserGroup = new UserGroup();
                objUserGroup.UserGroupID = Convert.ToInt32(ViewState["EditID"]);
                if (objUserGroup.GetData(dbcConn1, objDBAccess) == 0) {
                    objUserGroup.Description = Request.Form["txtDescription"] ?? "";
                    objUserGroup.Update(dbcConn1, objDBAccess);
                }
                ViewState.Remove("EditID");
            }
            CreateGV();
        }
        
        // blnShow: the reports that the group of the row chosen may run are shown in its row;
        // otherwise they are hidden.
        private void viewReport(bool blnShow) {
            if (blnShow) {
                ViewState["ReportID"] = Convert.ToInt32(Request.Form["__EVENTARGUMENT"]);
            }
            else {
                ViewState.Remove("ReportID");
            }
            CreateGV();
        }
        
        protected void ChangePage(object sender, System.Web.UI.WebControls.CommandEventArgs e) {
            StartPageNumber = (Convert.ToInt32(StartPageNumber) + ((string)e.CommandArgument == "Previous" ? -1 : 1)).ToString();
            CreateGV();
        }
        
        protected void gvUserGroups1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e) {
            if (e.Row.RowType == DataControlRowType.Header) {
                e.Row.Cells[0].Text = "<a href=\"javascript:__doPostBack('deleteAll','')\">" + objLabels.GetLabel("UserGroupsDeleteChecked") + "</a>";
            }
            if (e.Row.RowType != DataControlRowType.DataRow) {
                return;
            }
            DataRowView drvUserGroup = (DataRowView)e.Row.DataItem;
            int intID = Convert.ToInt32(drvUserGroup["intUserGroupID"]);
            string strName = drvUserGroup["strUserGroupName"].ToString();
            e.Row.Cells[0].Text = "<input type=\"checkbox\" name=\"chkUserGroup_" + intID + "\" value=\"on\" />";
            if (ViewState["EditID"] != null && (int)ViewState["EditID"] == intID) {
                e.Row.Cells[2].Text = "<input type=\"text\" name=\"txtDescription\" maxlength=\"200\" value=\"" + HttpUtility.HtmlAttributeEncode(drvUserGroup["strDescription"].ToString()) + "\" /> "
                    + "<a href=\"javascript:__doPostBack('saveDescription','" + intID + "')\">" + objLabels.GetLabel("UserGroupsSaveDescription") + "</a>";
            }
            else {
                e.Row.Cells[2].Text = HttpUtility.HtmlEncode(drvUserGroup["strDescription"].ToString()) + " <a href=\"javascript:__doPostBack('editDescription','" + intID + "')\">" + objLabels.GetLabel("UserGroupsEditDescription") + "</a>";
            }
            if (ViewState["ReportID"] != null && (int)ViewState["ReportID"] == intID) {
                UserGroup objUserGroup = new UserGroup();
                objUserGroup.UserGroupID = intID;
                string[] strReports = objUserGroup.GetReportList(dbcConn1, objDBAccess, "", "Assigned");
                e.Row.Cells[4].Text = HttpUtility.HtmlEncode(strReports.Length == 0 ? objLabels.GetLabel("UserGroupsNoReports") : String.Join(", ", strReports))
                    + " <a href=\"javascript:__doPostBack('hideReport','')\">" + objLabels.GetLabel("UserGroupsHideReports") + "</a>";
            }
            else {
                e.Row.Cells[4].Text = "<a href=\"javascript:__doPostBack('viewReport','" + intID + "')\">" + objLabels.GetLabel("UserGroupsViewReports") + "</a>";
            }
            e.Row.Cells[5].Text = "<a href=\"manageug.aspx?id=" + intID + "\">" + objLabels.GetLabel("UserGroupsManageUsers") + "</a> | "
                + "<a href=\"delete.aspx?id=" + intID + "&amp;type=" + (int)DravaNo.Enums.ObjectType.UserGroup + "&amp;name=" + HttpUtility.UrlEncode(strName) + "\">"
                + objLabels.GetLabel("UserGroupsDelete") + "</a>";
        }
        
        // The name's header sorts by name; again, the other way.
        protected void gvUserGroups1_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e) {
            LastSortDirection = LastSortDirection == "ASC" ? "DESC" : "ASC";
            StartPageNumber = "0";
            CreateGV();
        }
        
        // Deletes the checked groups that CanDelete allows and names those it could not.
        private void btnDeleteAll_Click() {
            string strDeleted = "", strRefused = "";
            foreach (string strKey in Request.Form.AllKeys) {
                if (strKey == null || !strKey.StartsWith("chkUserGroup_")) {
                    continue;
                }
                UserGroup objUserGroup = new UserGroup();
                objUserGroup.UserGroupID = Convert.ToInt32(strKey.Substring("chkUserGroup_".Length));
                if (objUserGroup.GetData(dbcConn1, objDBAccess) != 0) {
                    continue;
                }
                if (objUserGroup.Delete(dbcConn1, objDBAccess) == 0) {
                    strDeleted += (strDeleted == "" ? "" : ", ") + objUserGroup.UserGroupName;
                }
                else {
                    strRefused += (strRefused == "" ? "" : ", ") + objUserGroup.UserGroupName;
                }
            }
            StartPageNumber = "0";
            CreateGV();
            if (strRefused != "") {
                ShowError(String.Format(objLabels.GetLabel("UserGroupsNotDeleted"), HttpUtility.HtmlEncode(strRefused)));
            }
            if (strDeleted != "") {
                ShowMessage(String.Format(objLabels.GetLabel("UserGroupsDeleted"), HttpUtility.HtmlEncode(strDeleted)));
            }
        }
        
        // Binds the page of groups that StartPageNumber, the last search and the sort give.
        private void CreateGV() {
            UserGroup objUserGroup = new UserGroup();
            objUserGroup.UserGroupName = LastSearchText;
            intStartRowIndex = Convert.ToInt32(StartPageNumber) * intMaximumRows;
            dtItems = objUserGroup.GetList(dbcConn1, objDBAccess, new DataTable(), intStartRowIndex, intMaximumRows, LastSortDirection);
            intRowCount = objUserGroup.TotalItems;
            bool blnSearch = LastSearchText != "";
            if (intRowCount == 0) {
                ShowMessage(objLabels.GetLabel(blnSearch ? "UserGroupsAssignedSearchNotFound" : "UserGroupsAssignedNotFound"));
            }
            else {
                ShowMessage(String.Format(objLabels.GetLabel(blnSearch ? "UserGroupsAssignedSearchFound" : "UserGroupsAssignedFound"), intRowCount));
            }
            gvUserGroups1.Visible = intRowCount > 0;
            gvUserGroups1.DataSource = dtItems;
            gvUserGroups1.DataBind();
            lnkPrevious.Visible = intStartRowIndex > 0;
            lnkNext.Visible = intStartRowIndex + intMaximumRows < intRowCount;
        }
        
        private void ShowMessage(string strMessage) {
            Table3.Rows.Clear();
            Table3.Rows.Add(new TableRow());
            Table3.Rows[0].Cells.Add(new TableCell());
            Table3.Rows[0].Cells[0].Text = strMessage;
        }
        
        // Shows the message in the validation summary.
        private void ShowError(string strMessage) {
            CustomValidator vError = new CustomValidator();
            vError.IsValid = false;
            vError.ErrorMessage = strMessage;
            Page.Validators.Add(vError);
        }
        
        protected override void OnUnload(System.EventArgs e) {
            if (objDBAccess != null) {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }
    }
}

/**
 * CalneVex/PostUploadProcess.cs.cs
 */
namespace CalneVex {
    using System;
    using System.Linq;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    
    public class PostUploadProcess {
        
        // Runs each row's process (its ProcessPath column) on the row's uploaded file (its FilePath
        // column), one after the other, each to its end.
        public void RunProcesses(DataTable dtFilesAndProcesses) {
            foreach (DataRow drFileAndProcess in dtFilesAndProcesses.Rows.Cast<DataRow>()) {
                ProcessStartInfo objStartInfo = new ProcessStartInfo(drFileAndProcess["ProcessPath"].ToString(), "\"" + drFileAndProcess["FilePath"] + "\"");
                objStartInfo.UseShellExecute = false;
                using (Process objProcess = Process.Start(objStartInfo)) {
                    objProcess.WaitForExit();
                }
            }
        }
    }
}

/**
 * userpassword
 */
namespace LordeRia {
    using System;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.SqlClient;
    using System.Web.Services;
    using System.Web.Configuration;
    using System.Security.Cryptography;
    using System.Drawing.Imaging;
    
    
    public class userpassword : System.Web.UI.Page {
        
        protected global::System.Web.UI.WebControls.Table tblSysUser1;
        
        protected global::System.Web.UI.WebControls.Label lblParagraph1;
        
        protected global::System.Web.UI.WebControls.ValidationSummary validationsummary1;
        
        protected global::System.Web.UI.WebControls.ValidationSummary validationsummary2;
        
        protected global::System.Web.UI.WebControls.Table tblSysUser3;
        
        protected global::System.Web.UI.WebControls.TextBox txtPassword1;
        
        protected global::System.Web.UI.WebControls.RequiredFieldValidator vpassword1;
        
        protected global::System.Web.UI.WebControls.TextBox txtConfirmPassword1;
        
        protected global::System.Web.UI.WebControls.RequiredFieldValidator vconfirmpassword1;
        
        protected global::System.Web.UI.WebControls.CustomValidator vcustconfirmpassword1;
        
        protected global::System.Web.UI.WebControls.CustomValidator vcustconfirmpassword2;
        
        protected global::System.Web.UI.WebControls.CustomValidator vcustconfirmpassword3;
        
        protected global::System.Web.UI.WebControls.CompareValidator vregxconfirmpassword1;
        
        protected global::System.Web.UI.WebControls.Table tblSysUser4;
        
        protected global::System.Web.UI.WebControls.Button btnSubmit1;
        
        protected global::System.Web.UI.WebControls.Button btnCancel1;
        
        protected global::System.Web.UI.WebControls.Table tblWarning1;
        
        protected global::System.Web.UI.WebControls.Label lblWarning1;
        
        protected global::System.Web.UI.WebControls.Button btnSubmitWarning1;
        
        protected global::System.Web.UI.WebControls.Button btnCancelWarning1;
        
        private DravaNo.User objuser;
        
        private DravaNo.Labels objLabels;
        
        private SqlConnection dbcConn1;
        
        private DravaNo.DBAccess objDBAccess;
        
        private string StrPath;
        
        public _default Master {
            get {
                return ((_default )(base.Master));
            }
        }
        
        // The signed-in user changes their own password: the form, then a warning to confirm.
        protected void Page_Load(object sender, System.EventArgs e) {
            objuser = (DravaNo.User)Session["objUser"];
            if (objuser == null) {
                Response.Redirect("login.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            Master.PageTitle = objLabels.GetLabel("UserPasswordTitle");
            if (!IsPostBack) {
                lblParagraph1.Text = objLabels.GetLabel("UserPasswordParagraph");
                tblWarning1.Visible = false;
            }
        }
        
        protected void btnSubmit1_Click(object sender, System.EventArgs e) {
            if (!Page.IsValid) {
                return;
            }
            // The new password waits in the session while the warning is shown.
            Session["strNewPassword"] = txtPassword1.Text;
            lblWarning1.Text = objLabels.GetLabel("UserPasswordWarning");
            tblSysUser3.Visible = false;
            tblSysUser4.Visible = false;
            tblWarning1.Visible = true;
        }
        
        protected void btnCancel1_Click(object sender, System.EventArgs e) {
            Response.Redirect("download.aspx");
        }
        
        protected void btnSubmitWarning1_Click(object sender, System.EventArgs e) {
            objDBAccess = new DravaNo.DBAccess();
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            objuser.ChangePassword(dbcConn1, objDBAccess, (string)Session["strNewPassword"]);
            objDBAccess.CloseDBConnection(dbcConn1);
            Session.Remove("strNewPassword");
            lblParagraph1.Text = objLabels.GetLabel("UserPasswordChanged");
            tblSysUser3.Visible = false;
            tblSysUser4.Visible = false;
            tblWarning1.Visible = false;
        }
        
        protected void btnCancelWarning1_Click(object sender, System.EventArgs e) {
            Session.Remove("strNewPassword");
            tblSysUser3.Visible = true;
            tblSysUser4.Visible = true;
            tblWarning1.Visible = false;
        }
        
        // A password has at least 8 characters.
        protected void CheckPasswordLength(object source, System.Web.UI.WebControls.ServerValidateEventArgs args) {
            args.IsValid = args.Value.Length >= 8;
        }
        
        // A password is none of the user's last passwords.
        protected void CheckPasswordHistory(object source, System.Web.UI.WebControls.ServerValidateEventArgs args) {
            objDBAccess = new DravaNo.DBAccess();
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            args.IsValid = !objuser.IsPasswordInHistory(dbcConn1, objDBAccess, args.Value);
            objDBAccess.CloseDBConnection(dbcConn1);
        }
        
        // A password has a lower-case letter, an upper-case letter and a digit.
        protected void CheckPasswordComplexity(object source, System.Web.UI.WebControls.ServerValidateEventArgs args) {
            args.IsValid = System.Text.RegularExpressions.Regex.IsMatch(args.Value, "^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])");
        }
    }
}

/**
 * users
 */
namespace LordeRia {
    using System;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.SqlClient;
    using System.Web.Services;
    using System.Web.Configuration;
    using System.Security.Cryptography;
    using System.Drawing.Imaging;
    
    public class users : System.Web.UI.Page {
        
        private DravaNo.User objuser;
        
        private SqlConnection dbcConn1;
        
        private DravaNo.DBAccess objDBAccess;
        
        private DravaNo.Labels objLabels;
        
        private string StrPath;
        
        private string strSortColumn;
        
        private string strLastSortColumn;
        
        private int intMaximumRows;
        
        private int intStartRowIndex;
        
        private int intRowCount;
        
        private DataTable dtItems;
        
        protected global::System.Web.UI.WebControls.Table Table1;
        
        protected global::System.Web.UI.WebControls.Label lblUsersDesc1;
        
        protected global::System.Web.UI.WebControls.Table Table2;
        
        protected global::System.Web.UI.WebControls.ValidationSummary validationsummary1;
        
        protected global::System.Web.UI.WebControls.Label lblLastName1;
        
        protected global::System.Web.UI.WebControls.TextBox txtLastName1;
        
        protected global::System.Web.UI.WebControls.Label lblUserName1;
        
        protected global::System.Web.UI.WebControls.TextBox txtUserName1;
        
        protected global::System.Web.UI.WebControls.Button btnSearch1;
        
        protected global::System.Web.UI.WebControls.Label lblSpacer1;
        
        protected global::System.Web.UI.WebControls.Button btnAdd1;
        
        protected global::System.Web.UI.WebControls.RegularExpressionValidator vregxlastname1;
        
        protected global::System.Web.UI.WebControls.RegularExpressionValidator vregxusername1;
        
        protected global::AjaxControlToolkit.AutoCompleteExtender autoComplete1;
        
        protected global::AjaxControlToolkit.AutoCompleteExtender autoComplete2;
        
        protected global::System.Web.UI.WebControls.Table tblLinks;
        
        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;
        
        protected global::System.Web.UI.WebControls.Label lblSpacer2;
        
        protected global::System.Web.UI.WebControls.LinkButton lnkNext;
        
        protected global::System.Web.UI.WebControls.GridView gvUsers1;
        
        protected global::System.Web.UI.WebControls.Table Table3;
        
        public string StartPageNumber {
            get {
                return ((string )(ViewState["StartPageNumber"]));
            }
            set {
                ViewState["StartPageNumber"] = value;
            }
        }
        
        public string LastSortColumn {
            get {
                return ((string )(ViewState["LastSortColumn"]));
            }
            set {
                ViewState["LastSortColumn"] = value;
            }
        }
        
        public string LastSortDirection {
            get {
                return ((string )(ViewState["LastSortDirection"]));
            }
            set {
                ViewState["LastSortDirection"] = value;
            }
        }
        
        public string LastLNSearchText {
            get {
                return ((string )(ViewState["LastLNSearchText"]));
            }
            set {
                ViewState["LastLNSearchText"] = value;
            }
        }
        
        public string LastUNSearchText {
            get {
                return ((string )(ViewState["LastUNSearchText"]));
            }
            set {
                ViewState["LastUNSearchText"] = value;
            }
        }
        
        // All users, searched by last name and user name, paged and sorted; an administrator adds
        // a user here and reaches each user's password and deletion from the user's row.
        protected void Page_Load(object sender, System.EventArgs e) {
            objuser = (DravaNo.User)Session["objUser"];
            if (objuser == null) {
                Response.Redirect("login.aspx");
            }
            if (objuser.IsSystemAdmin != 1) {
                Response.Redirect("noaccess.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            objDBAccess = new DravaNo.DBAccess();
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            intMaximumRows = 10;
            Master.PageTitle = objLabels.GetLabel("UsersAssignedPageAndMasterTitle");
            // The rows' links post back through __doPostBack, which this registers.
            ClientScript.GetPostBackEventReference(this, "");
            if (!IsPostBack) {
                lblUsersDesc1.Text = objLabels.GetLabel("UsersDesc");
                lblLastName1.Text = objLabels.GetLabel("UsersLastName");
                lblUserName1.Text = objLabels.GetLabel("UsersUserName");
                btnSearch1.Text = objLabels.GetLabel("UsersSearchButton");
                btnAdd1.Text = objLabels.GetLabel("UsersAddNewButton");
                vregxlastname1.ErrorMessage = objLabels.GetLabel("UsersLastNameInvalid");
                vregxusername1.ErrorMessage = objLabels.GetLabel("UsersUserNameInvalid");
                lnkPrevious.Text = objLabels.GetLabel("UsersPrevious");
                lnkNext.Text = objLabels.GetLabel("UsersNext");
                string[] strHeaders = { "UsersColumnUserName", "UsersColumnFirstName", "UsersColumnLastName", "UsersColumnSystemAdmin", "" };
                for (int i = 0; i < strHeaders.Length; i++) {
                    gvUsers1.Columns[i].HeaderText = objLabels.GetLabel(strHeaders[i]);
                }
                StartPageNumber = "0";
                LastSortColumn = "strLastName";
                LastSortDirection = "ASC";
                LastLNSearchText = "";
                LastUNSearchText = "";
                CreateGV();
            }
            else if (Request.Form["__EVENTTARGET"] == "changePassword") {
                changePassword(Convert.ToInt32(Request.Form["__EVENTARGUMENT"]) == objuser.UserID);
            }
        }
        
        protected void btnSearch1_Click(object sender, System.EventArgs e) {
            if (!Page.IsValid) {
                return;
            }
            LastLNSearchText = txtLastName1.Text.Trim();
            LastUNSearchText = txtUserName1.Text.Trim();
            StartPageNumber = "0";
            CreateGV();
        }
        
        protected void btnAdd1_Click(object sender, System.EventArgs e) {
            addUser(Page.IsValid);
        }
        
        // Adds the user of the user name and last name typed (blnIsValid: the boxes passed their
        // validators), then lists the new user.
        private void addUser(bool blnIsValid) {
            if (!blnIsValid) {
                return;
            }
            DravaNo.User objNewUser = new DravaNo.User();
            objNewUser.UserName = txtUserName1.Text.Trim();
            objNewUser.LastName = txtLastName1.Text.Trim();
            if (objNewUser.UserName == "" || objNewUser.LastName == "") {
                ShowError(objLabels.GetLabel("UsersAddRequired"));
                return;
            }
            if (objNewUser.Add(dbcConn1, objDBAccess) != 0) {
                ShowError(String.Format(objLabels.GetLabel("UsersUserNameTaken"), HttpUtility.HtmlEncode(objNewUser.UserName)));
                return;
            }
            LastLNSearchText = "";
            LastUNSearchText = objNewUser.UserName;
            StartPageNumber = "0";
            CreateGV();
            ShowMessage(String.Format(objLabels.GetLabel("UsersAdded"), HttpUtility.HtmlEncode(objNewUser.UserName)));
        }
        
        // To the password page of the user whose row was chosen; the signed-in user (blnOwn) changes
        // their own on userpassword.aspx.
        private void changePassword(bool blnOwn) {
            Response.Redirect(blnOwn ? "userpassword.aspx" : "password.aspx?UserID=" + Convert.ToInt32(Request.Form["__EVENTARGUMENT"]));
        }
        
        private void editDescription(bool blnEdit) {
        }
        
        protected void ChangePage(object sender, System.Web.UI.WebControls.CommandEventArgs e) {
            StartPageNumber = (Convert.ToInt32(StartPageNumber) + ((string)e.CommandArgument == "Previous" ? -1 : 1)).ToString();
            CreateGV();
        }
        
        protected void gvUsers1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e) {
            if (e.Row.RowType != DataControlRowType.DataRow) {
                return;
            }
            DataRowView drvUser = (DataRowView)e.Row.DataItem;
            e.Row.Cells[3].Text = objLabels.GetLabel(Convert.ToInt32(drvUser["intIsSystemAdmin"]) == 1 ? "UsersYes" : "UsersNo");
            e.Row.Cells[4].Text = "<a href=\"javascript:__doPostBack('changePassword','" + drvUser["intUserID"] + "')\">" + objLabels.GetLabel("UsersChangePassword") + "</a> | "
                + "<a href=\"delete.aspx?id=" + drvUser["intUserID"] + "&amp;type=" + (int)DravaNo.Enums.ObjectType.User
                + "&amp;name=" + HttpUtility.UrlEncode(drvUser["strFirstName"].ToString()) + "&amp;lastname=" + HttpUtility.UrlEncode(drvUser["strLastName"].ToString()) + "\">"
                + objLabels.GetLabel("UsersDelete") + "</a>";
        }
        
        // A header sorts by its column; the same header again reverses the direction.
        protected void gvUsers1_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e) {
            LastSortDirection = (e.SortExpression == LastSortColumn && LastSortDirection == "ASC") ? "DESC" : "ASC";
            LastSortColumn = e.SortExpression;
            StartPageNumber = "0";
            CreateGV();
        }
        
        private void btnDeleteAll_Click() {
        }
        
        // Binds the page of users that StartPageNumber, the last search and the last sort give.
        private void CreateGV() {
            UserGroup objUserGroup = new UserGroup();
            intStartRowIndex = Convert.ToInt32(StartPageNumber) * intMaximumRows;
            dtItems = objUserGroup.GetUserList(dbcConn1, objDBAccess, new DataTable(), intStartRowIndex, intMaximumRows, LastSortColumn, LastSortDirection, LastUNSearchText, LastLNSearchText, "");
            intRowCount = objUserGroup.TotalItems;
            bool blnSearch = LastLNSearchText != "" || LastUNSearchText != "";
            if (intRowCount == 0) {
                ShowMessage(objLabels.GetLabel(blnSearch ? "UsersAssignedSearchNotFound" : "UsersAssignedNotFound"));
            }
            else {
                ShowMessage(String.Format(objLabels.GetLabel(blnSearch ? "UsersAssignedSearchFound" : "UsersAssignedFound"), intRowCount));
            }
            gvUsers1.Visible = intRowCount > 0;
            gvUsers1.DataSource = dtItems;
            gvUsers1.DataBind();
            lnkPrevious.Visible = intStartRowIndex > 0;
            lnkNext.Visible = intStartRowIndex + intMaximumRows < intRowCount;
        }
        
        private void ShowMessage(string strMessage) {
            Table3.Rows.Clear();
            Table3.Rows.Add(new TableRow());
            Table3.Rows[0].Cells.Add(new TableCell());
            Table3.Rows[0].Cells[0].Text = strMessage;
        }
        
        // Shows the message in the validation summary.
        private void ShowError(string strMessage) {
            CustomValidator vError = new CustomValidator();
            vError.IsValid = false;
            vError.ErrorMessage = strMessage;
            Page.Validators.Add(vError);
        }
        
        protected override void OnUnload(System.EventArgs e) {
            if (objDBAccess != null) {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }
        
        public _default Master {
            get {
                return ((_default )(base.Master));
            }
        }
    }
}

/**
 * Encryption
 */
namespace NTSFileMoverEncryption {
	using System;
	using System.Data;
	using System.Linq;
	using System.Security.Cryptography;
	using System.Configuration;
	
	public partial class Encryption {
	    private string encryptionV; // V(ector) secret key
		private string encryptionK; // K(ey) secret key
		private string encryptionM; // M(odulo/Shift) secret key
		private int intKeyLength;   // length of the KEYWORD
		private string keyword;
		private int wiseMach;
		private string xenMach;
		
		public string EncryptString(string strStringToBeEncrypted, bool boolIsLicenseString) {
			string strEncryptedString = "";			
			int intLoop = 0;
			string vv = "";
			string kk = "";
			string mm = "";			
			
			char[] StringToBeEncrypted_SolutionName = strStringToBeEncrypted.ToCharArray();
			
			int intLengthOfString = strStringToBeEncrypted.Length;
			
			if (boolIsLicenseString == true) {
				encryptionV = ConfigurationManager.AppSettings["SecretKeyV"];
				encryptionK = ConfigurationManager.AppSettings["SecretKeyK"];
				vv = encryptionV;
				kk = encryptionK;
				intKeyLength = encryptionK.Length;
				mm = this.GetSecretKeyM(vv, kk, 1011);
			}
			else {
				encryptionV = ConfigurationManager.AppSettings["SecretKeyV2"];
				encryptionK = ConfigurationManager.AppSettings["SecretKeyK2"];
				vv = encryptionV;
				kk = encryptionK;
				intKeyLength = encryptionK.Length;
				mm = this.GetSecretKeyM(vv, kk, 1011);
			}
			
			
			for (intLoop = 0; intLoop < intLengthOfString; intLoop++) {		
				if (StringToBeEncrypted_SolutionName[intLoop].Equals(' ')) {
					// Its a space characters					 					
					strEncryptedString += "32_";					
				}
				else if (StringToBeEncrypted_SolutionName[intLoop].Equals('=')) {
					// Its a == sign					 					
					strEncryptedString += "61_";					
				}
				else if (StringToBeEncrypted_SolutionName[intLoop].Equals('"')) {
					// Its a double quote
					strEncryptedString += "34_";					
				}
				else if (StringToBeEncrypted_SolutionName[intLoop].Equals('#')) {
					// Its a # sign
					strEncryptedString += "35_";					
				}
				else {	
					// Proceed to encrypt
					int div = 0;					
					div = int.Parse(mm.ToString()) * intKeyLength;					
					strEncryptedString += ((Double)(((double)Convert.ToByte(StringToBeEncrypted_SolutionName[intLoop])) + (div))).ToString() + "_";					
					mm = mm + 1;
					mm = System.Convert.ToString(System.Convert.ToInt16(mm) % 8);
				}				
			}		
			
			return strEncryptedString;
		}
	
		public string DecryptString(string strStringToBeDecrypted, bool boolIsLicenseString) {
			string vv = "";
			string kk = "";
			string mm = "";
			
			String[] temparray = {"_"};
			int i = 0;
			string lastValue = "";
			double lastValueInt = 0;
			int div = 0;
			string extractTmp;
			
			string strDecryptedString = "";
			
			if (boolIsLicenseString == true) {				
				encryptionV = ConfigurationManager.AppSettings["SecretKeyV"];
				encryptionK = ConfigurationManager.AppSettings["SecretKeyK"];
				vv = encryptionV;
				kk = encryptionK;
				intKeyLength = encryptionK.Length;  
				mm = this.GetSecretKeyM(vv, kk, 1012);
			}
			else {								
				encryptionV = ConfigurationManager.AppSettings["SecretKeyV2"];
				encryptionK = ConfigurationManager.AppSettings["SecretKeyK2"];
				vv = encryptionV;
				kk = encryptionK;
				intKeyLength = encryptionK.Length;  
				mm = this.GetSecretKeyM(vv, kk, 1012);
			}
			
			
			for (i = 0; i < strStringToBeDecrypted.Split(temparray[0].ToCharArray()).Length - 1; i++){			
				
				extractTmp = strStringToBeDecrypted.Split(temparray[0].ToCharArray())[i];				
				
				lastValue = extractTmp;
				
				lastValueInt = int.Parse(lastValue);
				
				if (lastValueInt == 32) {
					strDecryptedString += " ";		
				}
				else if (lastValueInt == 61) {
					strDecryptedString += "=";		
				}
				else if (lastValueInt == 34) {
					strDecryptedString += "\"";
				}
				else if (lastValueInt == 35) {
					strDecryptedString += "#";
				}
				else {
					div = int.Parse(mm.ToString()) * intKeyLength;	
													
					strDecryptedString += Convert.ToChar(int.Parse(extractTmp) - div).ToString();					
					
					mm = mm + 1;
					mm = System.Convert.ToString(System.Convert.ToInt16(mm) % 8);					
				}
			}
			
			return strDecryptedString;
		}
	}
}

/**
 * Licence
 */
namespace NTSFileMoverLicense {
    using System;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using NTSFileMoverEncryption;
    
    public class License {
        // Validates a license key and updates the properties of this object accordingly.
        private bool m_IsValidLicenseKeyFormat;
        
        private bool m_IsTrialVersion;
        
        private bool m_IsValidDate;
        
        private int m_AllowedNumTasks;
        
        private bool m_IsValidMachineName;
        
        private int m_DaysRemaining;
        
        public bool IsValidLicenseKeyFormat {
            get {
                return this.m_IsValidLicenseKeyFormat;
            }
            set {
                this.m_IsValidLicenseKeyFormat = value;
            }
        }
        
        public bool IsTrialVersion {
            get {
                return this.m_IsTrialVersion;
            }
            set {
                this.m_IsTrialVersion = value;
            }
        }
        
        public bool IsValidDate {
            get {
                return this.m_IsValidDate;
            }
            set {
                this.m_IsValidDate = value;
            }
        }
        
        public int AllowedNumTasks {
            get {
                return this.m_AllowedNumTasks;
            }
            set {
                this.m_AllowedNumTasks = value;
            }
        }
        
        public bool IsValidMachineName {
            get {
                return this.m_IsValidMachineName;
            }
            set {
                this.m_IsValidMachineName = value;
            }
        }
        
        public int DaysRemaining {
            get {
                return this.m_DaysRemaining;
            }
            set {
                this.m_DaysRemaining = value;
            }
        }
        
        // Accepts the License object and updates the License object's properties
        public License SetPropertiesFromLicenseKey(string strEncryptedLicenseKey, License objLicense) {
            int p;
            int arrLicenceKeyCount;
            
            string[] arrLicenceKey;
            
            string strDecryptedLicenseKey;
            
            Encryption objEncryption;

            try {
                // Removes parenthesis
                strDecryptedLicenseKey = strEncryptedLicenseKey.Substring(strEncryptedLicenseKey.IndexOf("(")+1,strEncryptedLicenseKey.Length-2);

                // Creation of Encryption object.
                objEncryption = new Encryption();
                objEncryption.EncryptionV = objEncryption.GetEncryptionV();
                objEncryption.EncryptionK = objEncryption.GetEncryptionK();
                objEncryption.IntKeyLength = objEncryption.GetIntKeyLength();

                // Decrypt the string.
                strDecryptedLicenseKey = objEncryption.DecryptString(strDecryptedLicenseKey, true);

                // V2 License Key.
                // Remove spaces.
                strDecryptedLicenseKey = strDecryptedLicenseKey.Trim();
            
                // Split the License Key.
                arrLicenceKey = strDecryptedLicenseKey.Split(new Char[] { Convert.ToChar(32) });
            
                arrLicenceKeyCount = arrLicenceKey.Length;
                
                // Check that the License Key is valid format.
                if (Regex.IsMatch(strDecryptedLicenseKey, @"^NTS-InfoCentre ?[A-Z]{2}[0-3]{1}-[0-9]{4}-[0-9]{4} ?[0-9]{2}:[0-9]{2}:[0-9]{2} ?([0-9]{2}-[A-Z]{3}-[0-9]{4})? ?[0-9]{1,3} ?([A-Za-z0-9]{10})?$")) {
                    // Match.
                    objLicense.IsValidLicenseKeyFormat = true;
                    
                    // Get a value indicating whether this is a trial version license key.
                    p = Convert.ToInt32(arrLicenceKey[1].Substring(0,1));
                    
                    if (p == 2  || p == 3) {
                        objLicense.IsTrialVersion = true;
                        
                        // Get a value indicating whether this license key has expired.
                        // Compares the day part of the license key with the current date or the machine date
                        string dtGenerated = arrLicenceKey[2] + " " + arrLicenceKey[3];

                        DateTime tt;
                        if (DateTime.TryParse(dtGenerated, out tt)) {
                            if (Convert.ToDateTime(dtGenerated).Day < DateTime.Now.Day) {
                                objLicense.IsValidDate = false;
                            }
                            else {
                                objLicense.IsValidDate = true;
                            }
                        }
                        else {
                            dtGenerated = DateTime.Now.Year + "-" + arrLicenceKey[2].Substring(0, 2) + "-" + arrLicenceKey[2].Substring(2, 2) + " " + arrLicenceKey[3];
                            if (Convert.ToDateTime(dtGenerated).Day < DateTime.Now.Day) {
                                objLicense.IsValidDate = false;
                            }
                            else {
                                objLicense.IsValidDate = true;
                            }
                        }
                    }
                    else {
                        // Not trial version.
                        objLicense.IsTrialVersion = false;
                        objLicense.IsValidDate = true; // This is a permanent license key.

                        // Get a value indicating whether the license key is valid.
                        if (Regex.IsMatch(strDecryptedLicenseKey, @"^NTS-InfoCentre ?[A-Z]{2}[0-3]{1}-[0-9]{4}-[0-9]{4} ?[0-9]{2}:[0-9]{2}:[0-9]{2} ?([0-9]{2}-[A-Z]{3}-[0-9]{4})? ?[0-9]{1,3} ?([A-Za-z0-9]{10})?$")) {
                            objLicense.IsValidLicenseKeyFormat = true;
                        }
                        else {
                            objLicense.IsValidLicenseKeyFormat = false;
                        }
                    }
                }
                else {
                    // Try the old encryption
                    objEncryption.EncryptionV = objEncryption.GetEncryptionV2();
                    objEncryption.EncryptionK = objEncryption.GetEncryptionK2();

                    // Decrypt the string.
                    strDecryptedLicenseKey = objEncryption.DecryptString(strDecryptedLicenseKey, true);

                    // An attempt to copy a License key to clipboard will include an extra space between the V:2.1
                    // and the license key. Remove the extra space just in case.
                    if (strDecryptedLicenseKey == "V:2.1  ") {
                        strDecryptedLicenseKey = strDecryptedLicenseKey.Substring(0, 5);
                    } else if (strDecryptedLicenseKey == "V:2.2  ") {
                        strDecryptedLicenseKey = strDecryptedLicenseKey.Substring(0, 5);
                    }
                    
                    arrLicenceKey = strDecryptedLicenseKey.Split(new Char[] { Convert.ToChar(32) });

                    arrLicenceKeyCount = arrLicenceKey.Length;
                    
                    // Check that the License Key is valid format.
                    if (Regex.IsMatch(strDecryptedLicenseKey, @"^NTS-FileMover ?[A-Z]{2}[0-3]{1}-[0-9]{4}-[0-9]{4} ?[0-9]{2}:[0-9]{2}:[0-9]{2} ?([0-9]{2}-[A-Z]{3}-[0-9]{4})? ?[0-9]{1,3} ?([A-Za-z0-9]{10})?$")) {
                        // Match.
                        objLicense.IsValidLicenseKeyFormat = true;
                        
                        // Get a value indicating whether this is a trial version license key.
                        p = Convert.ToInt32(arrLicenceKey[1].Substring(0,1));
                        
                        if (p == 2  || p == 3) {
                            objLicense.IsTrialVersion = true;
                            
                            // Get a value indicating whether this license key has expired.
                            // Compares the day part of the license key with the current date or the machine date
                            string dtGenerated = arrLicenceKey[2] + " " + arrLicenceKey[3];

                            DateTime tt;
                            if (DateTime.TryParse(dtGenerated, out tt)) {
                                if (Convert.ToDateTime(dtGenerated).Day < DateTime.Now.Day) {
                                    objLicense.IsValidDate = false;
                                }
                                else {
                                    objLicense.IsValidDate = true;
                                }
                            }
                            else {
                                dtGenerated = DateTime.Now.Year + "-" + arrLicenceKey[2].Substring(0, 2) + "-" + arrLicenceKey[2].Substring(2, 2) + " " + arrLicenceKey[3];
                                if (Convert.ToDateTime(dtGenerated).Day < DateTime.Now.Day) {
                                    objLicense.IsValidDate = false;
                                }
                                else {
                                    objLicense.IsValidDate = true;
                                }
                            }
                        }
                        else {
                            // Not trial version.
                            objLicense.IsTrialVersion = false;
                            objLicense.IsValidDate = true; // This is a permanent license key.
                            
                            // Get a value indicating whether the license key is valid.
                            if (Regex.IsMatch(strDecryptedLicenseKey, @"^NTS-FileMover ?[A-Z]{2}[0-3]{1}-[0-9]{4}-[0-9]{4} ?[0-9]{2}:[0-9]{2}:[0-9]{2} ?([0-9]{2}-[A-Z]{3}-[0-9]{4})? ?[0-9]{1,3} ?([A-Za-z0-9]{10})?$")) {
                                objLicense.IsValidLicenseKeyFormat = true;
                            }
                            else {
                                objLicense.IsValidLicenseKeyFormat = false;
                            }
                        }
                    }
                    else {
                        // Not a match. Use defaults.
                        objLicense.IsValidLicenseKeyFormat = false;
                        objLicense.IsTrialVersion = false;
                        objLicense.IsValidDate = false;
                        objLicense.AllowedNumTasks = 0;
                        objLicense.IsValidMachineName = false;
                        objLicense.DaysRemaining = -1;
                        
                        // Return this to the calling function without getting the rest of the properties
                        return objLicense;
                    }
                }
                
                // The license key should contain two spaces. If it doesn't, return the object,
                // using the default values.
                if (arrLicenceKeyCount < 3) {
                    objLicense.IsValidLicenseKeyFormat = false;
                    objLicense.IsTrialVersion = false;
                    objLicense.IsValidDate = false;
                    objLicense.AllowedNumTasks = 0;
                    objLicense.IsValidMachineName = false;
                    objLicense.DaysRemaining = -1;
                    // Return this to the calling function without getting the rest of the properties
                    return objLicense;
                }
                
                // Get a value indicating whether this license key has an invalid number of tasks.
                // Get the number of tasks from the license key.
                if (arrLicenceKey.Length > 1) {
                    this.m_AllowedNumTasks = Convert.ToInt32(arrLicenceKey[arrLicenceKey.Length - 1]);
                }
                else {
                    this.m_AllowedNumTasks = 0;
                }

                int intLicenseKeyDaysRemaining;
                if (this.IsTrialVersion == true) {
                    // Get a value indicating whether this license key has an invalid number of remaining days.
                    // Get the days remaining from the license key.
                    if (arrLicenceKey.Length > 0) {
                        intLicenseKeyDaysRemaining = Convert.ToInt32(arrLicenceKey[arrLicenceKey.Length - 2]);
                    }
                    else {
                        intLicenseKeyDaysRemaining = 0;
                    }
                
                    // Get the expiry date.
                    String strTimestampExpiry = arrLicenceKey[2];
                    
                    // prepend the current year
                    var strExpiryDate = DateTime.Now.Year + "-" + strTimestampExpiry.Substring(0,2) + "-"+ strTimestampExpiry.Substring(2,2);

                    DateTime dttmExpiry, dttmNow;
                    dttmExpiry = Convert.ToDateTime(strExpiryDate);
                    dttmNow = DateTime.Now;
                    
                    p = intLicenseKeyDaysRemaining - dttmExpiry.Subtract(dttmNow).Days;
                    
                    if (p > -1) {
                        // Set using license key info.
                        this.m_DaysRemaining = p;
                    }
                    else {
                        // Use default days remaining.
                        this.m_DaysRemaining = intLicenseKeyDaysRemaining;
                    }
                }
                else {
                    this.m_DaysRemaining = 0;
                }
                              
                // Get a value indicating whether this license key has invalid machine name.
                String strMachineName = Environment.MachineName;
                
                // Get the length of the license key.
                // V2 License keys have 9 arrays. To get the machine name,
                // take the second to the last array and check whether it matches the machine name.
                if (MachineNameMatches(arrLicenceKey[arrLicenceKeyCount - 2], strMachineName) == true) {
                    this.m_IsValidMachineName = true;
                }
                else {
                    // Try V1 License keys. V1 license keys have 11 arrays.
                    if (arrLicenceKeyCount == 11) {
                        if (MachineNameMatches(arrLicenceKey[9], strMachineName) == true) {
                            this.m_IsValidMachineName = true;
                        }
                        else {
                            this.m_IsValidMachineName = false;
                        }
                    }
                    else {
                        this.m_IsValidMachineName = false;
                    }
                }

                // return the object from getting the values from the license key
                return objLicense;
            }
            catch (Exception ex) {
                // Use defaults
                objLicense.IsValidLicenseKeyFormat = false;
                objLicense.IsTrialVersion = false;
                objLicense.IsValidDate = false;
                objLicense.AllowedNumTasks = 0;
                objLicense.IsValidMachineName = false;
                objLicense.DaysRemaining = -1;

                // return the object from getting the values from the license key
                return objLicense;
            }
        }

        // Determines whether the license key's machine name matches the machine name of the local machine
        private bool MachineNameMatches(string strFromLicenceKey, string strMachineName) {
            int intStrMachineNameLength;
            int intLength;

            intStrMachineNameLength = strMachineName.Length;
            intLength = strFromLicenceKey.Length;

            String[] strstNumSpec = new String[20];
            strstNumSpec[0] = "123456789012";
            strstNumSpec[1] = "234567890123";
            strstNumSpec[2] = "345678901234";
            strstNumSpec[3] = "456789012345";
            strstNumSpec[4] = "567890123456";
            strstNumSpec[5] = "23456789012";
            strstNumSpec[6] = "34567890123";
            strstNumSpec[7] = "45678901234";
            strstNumSpec[8] = "56789012345";
            strstNumSpec[9] = "34567890123";
            strstNumSpec[10] = "45678901234";
            strstNumSpec[11] = "56789012345";
            strstNumSpec[12] = "45678901234";
            strstNumSpec[13] = "56789012345";
            strstNumSpec[14] = "56789012345";
            strstNumSpec[15] = "1234567890";
            strstNumSpec[16] = "2345678901";
            strstNumSpec[17] = "3456789012";
            strstNumSpec[18] = "4567890123";
            strstNumSpec[19] = "5678901234";
            
            if (intStrMachineNameLength > 11) {
                for (int intLoop = 0; intLoop < 15; intLoop++) {
                    if (strMachineName == strstNumSpec[intLoop]) {
                        return true;
                    }
                }
            }
            else if (intLength == 10) {
                for (int intLoop = 15; intLoop < 20; intLoop++) {
                    if (strMachineName == strstNumSpec[intLoop]) {
                        return true;
                    }
                }
            }
            
            if (string.Compare(strMachineName, strFromLicenceKey, true) == 0) {
                // Match found.
                return true;
            }

            // Reaching here means no match has been found.
            return false;
        }
        
        // Accepts a boolean indicating whether it is a trial key, a number of
        // allowed uses, a number of remaining uses, a number of allowed tasks
        // and a machine name and returns an encrypted license key
        public string CreateLicenseKey(bool boolIsTrialKey, int intAllowedNumUses, int intRemainingUses, int intAllowedNumTasks, string strMachineName) {
            Encryption objEncryption = new Encryption();
            String strUnencryptedLicenseKey;
            
            // Create the Unencrypted License key
            if (boolIsTrialKey == true) {
                // Trial License Keys
                System.Random rnd2 = new System.Random();
                int intRandom = Convert.ToInt32(rnd2.Next());   
                strUnencryptedLicenseKey = "NTS-FileMover 21-" + intRandom + "-" + DateTime.Now.Day + " " + intAllowedNumUses + "-" + strMachineName + " " + intRemainingUses + " A" + intAllowedNumTasks;
                
                // Get the encrypted license key
                strUnencryptedLicenseKey = objEncryption.EncryptString(strUnencryptedLicenseKey, true);
                
                // Convert to the proper license key format and return.
                return "(" + strUnencryptedLicenseKey + ")";
                
                
            }
            else {
                // Unlimited License Keys
                System.Random rnd3 = new System.Random();
                int intRandom2 = Convert.ToInt32(rnd3.Next());
                strUnencryptedLicenseKey = "NTS-FileMover 30-" + intRandom2 + "-" + "* " + "* " + strMachineName + " A" + intAllowedNumTasks;
                
                // Get the encrypted license key
                strUnencryptedLicenseKey = objEncryption.EncryptString(strUnencryptedLicenseKey, true);
                
                // Convert to the proper license key format and return.
                return "(" + strUnencryptedLicenseKey + ")";
            }
            
        }
        
        public string CreateLicenseKey15(bool boolIsTrialKey, int intWillExpireInXDays, int intAllowedNumTasks, string strMachineName) {
            Encryption objEncryption = new Encryption();
            String strUnencryptedLicenseKey;
            
            // Create the Unencrypted License key
            if (boolIsTrialKey == true) {
                // Trial License Key
                
                // Get the day that the license would expire.
                DateTime dtWillExpireIn = DateTime.Now;
                dtWillExpireIn = dtWillExpireIn.AddDays(intWillExpireInXDays);
                
                strUnencryptedLicenseKey = "NTS-FileMover 21-" + dtWillExpireIn.ToString("dd-MMM-yyyy") + " " + intWillExpireInXDays + "-" + strMachineName + " A" + intAllowedNumTasks;
                
                // Get the encrypted license key
                strUnencryptedLicenseKey = objEncryption.EncryptString(strUnencryptedLicenseKey, true);
                
                // Convert to the proper license key format and return.
                return "(" + strUnencryptedLicenseKey + ")";
            }
            else {
                // Unlimited Permanent Key
                System.Random rnd3 = new System.Random();
                int intRandom2 = Convert.ToInt32(rnd3.Next());
                strUnencryptedLicenseKey = "NTS-FileMover 30-" + intRandom2 + "-" + "* " + "* " + strMachineName + " A" + intAllowedNumTasks;
                
                // Get the encrypted license key
                strUnencryptedLicenseKey = objEncryption.EncryptString(strUnencryptedLicenseKey, true);
                
                // Convert to the proper license key format and return.
                return "(" + strUnencryptedLicenseKey + ")";
            }
        }
    }
}

namespace EvdetoResources {
    using System;
    using System.Web;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "9.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StringResources {
        
        private static System.Resources.ResourceManager resourceManager;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal StringResources() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                return null;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return null;
            }
            set {
            }
        }
        
        internal static string ResourceText001() {
            return "";
        }
        
        internal static string ResourceText002() {
            return "";
        }
        
        internal static string ResourceText003() {
            return "";
        }
        
        internal static string ResourceText004() {
            return "";
        }
        
        internal static string ResourceText005() {
            return "";
        }
        
        internal static string ResourceText006() {
            return "";
        }
        
        internal static string ResourceText007() {
            return "";
        }
        
        internal static string ResourceText008() {
            return "";
        }
        
        internal static string ResourceText009() {
            return "";
        }
        
        internal static string ResourceText010() {
            return "";
        }
        
        internal static string ResourceText011() {
            return "";
        }
        
        internal static string ResourceText012() {
            return "";
        }
        
        internal static string ResourceText013() {
            return "";
        }
        
        internal static string ResourceText014() {
            return "";
        }
        
        internal static string ResourceText015() {
            return "";
        }
        
        internal static string ResourceText016() {
            return "";
        }
        
        internal static string ResourceText017() {
            return "";
        }
        
        internal static string ResourceText018() {
            return "";
        }
        
        internal static string ResourceText019() {
            return "";
        }
        
        internal static string ResourceText020() {
            return "";
        }
        
        internal static string ResourceText021() {
            return "";
        }
        
        internal static string ResourceText022() {
            return "";
        }
        
        internal static string ResourceText023() {
            return "";
        }
        
        internal static string ResourceText024() {
            return "";
        }
        
        internal static string ResourceText025() {
            return "";
        }
        
        internal static string ResourceText026() {
            return "";
        }
        
        internal static string ResourceText027() {
            return "";
        }
        
        internal static string ResourceText028() {
            return "";
        }
        
        internal static string ResourceText029() {
            return "";
        }
        
        internal static string ResourceText030() {
            return "";
        }
        
        internal static string ResourceText031() {
            return "";
        }
        
        internal static string ResourceText032() {
            return "";
        }
        
        internal static string ResourceText033() {
            return "";
        }
        
        internal static string ResourceText034() {
            return "";
        }
        
        internal static string ResourceText035() {
            return "";
        }
        
        internal static string ResourceText036() {
            return "";
        }
        
        internal static string ResourceText037() {
            return "";
        }
        
        internal static string ResourceText038() {
            return "";
        }
        
        internal static string ResourceText039() {
            return "";
        }
        
        internal static string ResourceText040() {
            return "";
        }
        
        internal static string ResourceText041() {
            return "";
        }
        
        internal static string ResourceText042() {
            return "";
        }
        
        internal static string ResourceText043() {
            return "";
        }
        
        internal static string ResourceText044() {
            return "";
        }
        
        internal static string ResourceText045() {
            return "";
        }
        
        internal static string ResourceText046() {
            return "";
        }
        
        internal static string ResourceText047() {
            return "";
        }
        
        internal static string ResourceText048() {
            return "";
        }
        
        internal static string ResourceText049() {
            return "";
        }
        
        internal static string ResourceText050() {
            return "";
        }
        
        internal static string ResourceText051() {
            return "";
        }
        
        internal static string ResourceText052() {
            return "";
        }
        
        internal static string ResourceText053() {
            return "";
        }
        
        internal static string ResourceText054() {
            return "";
        }
        
        internal static string ResourceText055() {
            return "";
        }
        
        internal static string ResourceText056() {
            return "";
        }
        
        internal static string ResourceText057() {
            return "";
        }
        
        internal static string ResourceText058() {
            return "";
        }
        
        internal static string ResourceText059() {
            return "";
        }
        
        internal static string ResourceText060() {
            return "";
        }
        
        internal static string ResourceText061() {
            return "";
        }
        
        internal static string ResourceText062() {
            return "";
        }
        
        internal static string ResourceText063() {
            return "";
        }
        
        internal static string ResourceText064() {
            return "";
        }
        
        internal static string ResourceText065() {
            return "";
        }
        
        internal static string ResourceText066() {
            return "";
        }
        
        internal static string ResourceText067() {
            return "";
        }
        
        internal static string ResourceText068() {
            return "";
        }
        
        internal static string ResourceText069() {
            return "";
        }
        
        internal static string ResourceText070() {
            return "";
        }
        
        internal static string ResourceText071() {
            return "";
        }
        
        internal static string ResourceText072() {
            return "";
        }
        
        internal static string ResourceText073() {
            return "";
        }
        
        internal static string ResourceText074() {
            return "";
        }
        
        internal static string ResourceText075() {
            return "";
        }
        
        internal static string ResourceText076() {
            return "";
        }
        
        internal static string ResourceText077() {
            return "";
        }
        
        internal static string ResourceText078() {
            return "";
        }
        
        internal static string ResourceText079() {
            return "";
        }
        
        internal static string ResourceText080() {
            return "";
        }
        
        internal static string ResourceText081() {
            return "";
        }
        
        internal static string ResourceText082() {
            return "";
        }
        
        internal static string ResourceText083() {
            return "";
        }
        
        internal static string ResourceText084() {
            return "";
        }
        
        internal static string ResourceText085() {
            return "";
        }
        
        internal static string ResourceText086() {
            return "";
        }
        
        internal static string ResourceText087() {
            return "";
        }
        
        internal static string ResourceText088() {
            return "";
        }
        
        internal static string ResourceText089() {
            return "";
        }
        
        internal static string ResourceText090() {
            return "";
        }
        
        internal static string ResourceText091() {
            return "";
        }
        
        internal static string ResourceText092() {
            return "";
        }
        
        internal static string ResourceText093() {
            return "";
        }
        
        internal static string ResourceText094() {
            return "";
        }
        
        internal static string ResourceText095() {
            return "";
        }
        
        internal static string ResourceText096() {
            return "";
        }
        
        internal static string ResourceText097() {
            return "";
        }
        
        internal static string ResourceText098() {
            return "";
        }
        
        internal static string ResourceText099() {
            return "";
        }
        
        internal static string ResourceText100() {
            return "";
        }
        
        internal static string ResourceText101() {
            return "";
        }
        
        internal static string ResourceText102() {
            return "";
        }
        
        internal static string ResourceText103() {
            return "";
        }
        
        internal static string ResourceText104() {
            return "";
        }
        
        internal static string ResourceText105() {
            return "";
        }
        
        internal static string ResourceText106() {
            return "";
        }
        
        internal static string ResourceText107() {
            return "";
        }
        
        internal static string ResourceText108() {
            return "";
        }
        
        internal static string ResourceText109() {
            return "";
        }
        
        internal static string ResourceText110() {
            return "";
        }
        
        internal static string ResourceText111() {
            return "";
        }
        
        internal static string ResourceText112() {
            return "";
        }
    }
}
