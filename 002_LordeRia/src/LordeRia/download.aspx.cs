namespace LordeRia
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Web.UI.WebControls;
    using DravaNo;

    /// <summary>
    /// The home page: the files of the entities that the user reaches (a system administrator all),
    /// searched, paged and sorted. A file's name downloads it; the checked files are deleted from
    /// their entity, or given to further entities that the user may upload to. Each download and
    /// delete is recorded through FileAccessNTS.
    /// </summary>
    public partial class download : System.Web.UI.Page
    {
        private const string strNamePattern = @"^[\w .,'&()/-]{0,150}$";

        private DravaNo.User objUser;
        private DravaNo.Labels objLabels;
        private SqlConnection dbcConn1;
        private DravaNo.DBAccess objDBAccess;

        public _default Master
        {
            get { return base.Master as _default; }
        }

        /// <summary>
        /// Enums.UploadStatus.AssignFileSelect while the grid lists the entities to assign the
        /// checked files to; anything else while it lists the files.
        /// </summary>
        public int PageStatus
        {
            get { return ViewState["PageStatus"] == null ? 0 : (int)ViewState["PageStatus"]; }
            set { ViewState["PageStatus"] = value; }
        }

        /// <summary>
        /// The FilesXEntitiesIDs of the files being assigned, separated by commas.
        /// </summary>
        public string AssignFiles
        {
            get { return (string)ViewState["AssignFiles"]; }
            set { ViewState["AssignFiles"] = value; }
        }

        public string LastSortColumn
        {
            get { return (string)ViewState["LastSortColumn"] ?? "OriginalFileName"; }
            set { ViewState["LastSortColumn"] = value; }
        }

        public string LastSortDirection
        {
            get { return (string)ViewState["LastSortDirection"] ?? "ASC"; }
            set { ViewState["LastSortDirection"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            objUser = (DravaNo.User)Session["objUser"];
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            objDBAccess = new DravaNo.DBAccess();
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            SetLabels();
            if (Request.QueryString["FilesXEntitiesID"] != null)
            {
                SendFile(Request.QueryString["FilesXEntitiesID"]);
            }
            else if (!IsPostBack)
            {
                BindFiles();
            }
        }

        protected void btnSearch1_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            gvFiles1.PageIndex = 0;
            BindFiles();
        }

        protected void ChangePage(object sender, CommandEventArgs e)
        {
            gvFiles1.PageIndex += (string)e.CommandArgument == "Next" ? 1 : -1;
            if (PageStatus == (int)Enums.UploadStatus.AssignFileSelect)
            {
                BindEntities();
            }
            else
            {
                BindFiles();
            }
        }

        /// <summary>
        /// A header sorts by its column; the same header again reverses the direction.
        /// </summary>
        protected void gvFiles1_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortDirection = e.SortExpression == LastSortColumn && LastSortDirection == "ASC" ? "DESC" : "ASC";
            LastSortColumn = e.SortExpression;
            gvFiles1.PageIndex = 0;
            BindFiles();
        }

        /// <summary>
        /// Takes the checked files from their entity; a system administrator's delete is recorded
        /// as a system delete.
        /// </summary>
        protected void btnDelete1_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            foreach (int intFilesXEntitiesID in CheckedKeys("FilesXEntitiesID"))
            {
                objDBAccess.ExecuteSQL(dbcConn1, "FilesXEntitiesDelete", new SqlParameter[] { new SqlParameter("@FilesXEntitiesID", intFilesXEntitiesID) });
                AddAccess(intFilesXEntitiesID, objUser.IsSystemAdmin == 1 ? Enums.AccessType.SystemDelete : Enums.AccessType.Delete);
            }
            BindFiles();
            lblFilesDesc1.Text = objLabels.GetLabel("DownloadDeleted");
        }

        /// <summary>
        /// From the files: lists the entities to give the checked files to. From the entities: gives
        /// each file to each checked entity, as a copy, and lists the files again.
        /// </summary>
        protected void btnAssignFile1_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            if (PageStatus != (int)Enums.UploadStatus.AssignFileSelect)
            {
                AssignFiles = string.Join(",", CheckedKeys("FilesXEntitiesID"));
                ShowView(Enums.UploadStatus.AssignFileSelect);
                return;
            }
            foreach (string strFilesXEntitiesID in AssignFiles.Split(','))
            {
                foreach (int intEntityID in CheckedKeys("EntityID"))
                {
                    objDBAccess.ExecuteSQL(dbcConn1, "FilesXEntitiesAssign", new SqlParameter[] {
                        new SqlParameter("@FilesXEntitiesID", Convert.ToInt32(strFilesXEntitiesID)),
                        new SqlParameter("@EntityID", intEntityID),
                        new SqlParameter("@UploadType", (int)Enums.UploadType.Copy) });
                }
            }
            ShowView(Enums.UploadStatus.AssignFileComplete);
            lblFilesDesc1.Text = objLabels.GetLabel("DownloadAssigned");
        }

        #region Validators
        /// <summary>
        /// A search name or description has only the characters of strNamePattern.
        /// </summary>
        protected void CheckName(object source, ServerValidateEventArgs args)
        {
            args.IsValid = Regex.IsMatch(args.Value, strNamePattern);
        }

        protected void CheckStartDate(object source, ServerValidateEventArgs args)
        {
            DateTime dtStart;
            args.IsValid = DateTime.TryParse(args.Value, out dtStart);
        }

        /// <summary>
        /// The end date is a date, and not before the start date when that is one.
        /// </summary>
        protected void CheckEndDate(object source, ServerValidateEventArgs args)
        {
            DateTime dtStart, dtEnd;
            args.IsValid = DateTime.TryParse(args.Value, out dtEnd);
            if (args.IsValid && DateTime.TryParse(txtStartUploadDate1.Text, out dtStart) && dtEnd < dtStart)
            {
                args.IsValid = false;
                vcustenduploaddate1.ErrorMessage = objLabels.GetLabel("DownloadEndBeforeStart");
            }
        }

        protected void CheckFileSize(object source, ServerValidateEventArgs args)
        {
            args.IsValid = Regex.IsMatch(args.Value, "^[0-9]{1,12}$");
        }

        /// <summary>
        /// Fails when no row of the grid (a file, or an entity to assign to) is checked.
        /// </summary>
        protected void CheckOnAction(object source, ServerValidateEventArgs args)
        {
            args.IsValid = CheckedKeys("EntityID").Count > 0;
        }
        #endregion

        /// <summary>
        /// The files that the user reaches and that the search fields pick, in the grid's order.
        /// </summary>
        private DataTable GetFiles()
        {
            DateTime dtStart, dtEnd;
            DateTime.TryParse(txtStartUploadDate1.Text, out dtStart);
            DateTime.TryParse(txtEndUploadDate1.Text, out dtEnd);
            long longStart = 0, longEnd = long.MaxValue;
            SizeRange(sltFileRange1, txtFileSize1, ref longStart, ref longEnd);
            SizeRange(sltFileRange2, txtFileSize2, ref longStart, ref longEnd);
            DataTable dtUploadTypes = new DataTable();
            dtUploadTypes.Columns.Add("UploadType", typeof(int));
            return new Report().GetFileUploadReportData(dbcConn1, objDBAccess, new DataTable(), LastSortColumn, LastSortDirection,
                txtOriginalFileName1.Text, txtLastName1.Text, "", txtEntityName1.Text, dtStart, dtEnd, objUser.IsSystemAdmin,
                txtDescription1.Text, longStart, longEnd, AllowedEntities(false), dtUploadTypes);
        }

        /// <summary>
        /// Narrows the size range, in bytes, by a condition in KB: at least (Min) or at most (Max).
        /// </summary>
        private void SizeRange(DropDownList sltFileRange, TextBox txtFileSize, ref long longStart, ref long longEnd)
        {
            long longKB;
            if (long.TryParse(txtFileSize.Text, out longKB) && longKB >= 0)
            {
                if (sltFileRange.SelectedValue == "Min")
                    longStart = Math.Max(longStart, longKB * 1024);
                else
                    longEnd = Math.Min(longEnd, longKB * 1024);
            }
        }

        /// <summary>
        /// The entities whose files the user reaches, or with boolUpload those the user may upload to.
        /// </summary>
        private DataTable AllowedEntities(bool boolUpload)
        {
            DataTable dtEntities = new DataTable();
            dtEntities.Columns.Add("EntityID", typeof(int));
            dtEntities.Columns.Add("EntityName");
            dtEntities.Columns.Add("Description");
            return new Report().GetAllowedEntities(dbcConn1, objDBAccess, dtEntities, objUser.UserID, boolUpload);
        }

        private void BindFiles()
        {
            DataTable dtFiles = GetFiles();
            BindGrid(dtFiles);
            lblFilesDesc1.Text = objLabels.GetLabel(dtFiles.Rows.Count > 0 ? "DownloadFilesFound" : "DownloadFilesNotFound");
        }

        /// <summary>
        /// The entities that the user may upload to, each with how long it keeps its files, from its
        /// upload settings (Entity.GetUploadData adds a row of them for each entity of the table).
        /// </summary>
        private void BindEntities()
        {
            DataTable dtEntities = AllowedEntities(true);
            DataTable dtUploadData = new DravaNo.Entity().GetUploadData(dbcConn1, objDBAccess, dtEntities.Copy());
            dtEntities.Columns.Add("ExpirationDays", typeof(int));
            foreach (DataRow drEntity in dtEntities.Rows)
            {
                drEntity["ExpirationDays"] = dtUploadData.Select("ExpirationDays IS NOT NULL AND EntityID = " + drEntity["EntityID"])[0]["ExpirationDays"];
            }
            BindGrid(dtEntities);
            lblFilesDesc1.Text = objLabels.GetLabel(dtEntities.Rows.Count > 0 ? "DownloadAssignSelect" : "DownloadEntitiesNotFound");
        }

        /// <summary>
        /// Shows the page of rows that PageIndex names; the grid, its links and buttons only when
        /// there are rows.
        /// </summary>
        private void BindGrid(DataTable dtRows)
        {
            // Mono binds the hidden columns too: the other view's columns come in empty.
            foreach (string strColumn in new string[] { "FilesXEntitiesID", "OriginalFileName", "FileSize", "UploadDate", "LastName", "ExpirationDays" })
            {
                if (!dtRows.Columns.Contains(strColumn))
                    dtRows.Columns.Add(strColumn);
            }
            gvFiles1.PageIndex = Math.Min(gvFiles1.PageIndex, Math.Max(0, (dtRows.Rows.Count - 1) / gvFiles1.PageSize));
            gvFiles1.DataSource = dtRows;
            gvFiles1.DataBind();
            gvFiles1.Visible = tblLinks.Visible = Table4.Visible = dtRows.Rows.Count > 0;
            lnkPrevious.Visible = gvFiles1.PageIndex > 0;
            lnkNext.Visible = gvFiles1.PageIndex < gvFiles1.PageCount - 1;
        }

        /// <summary>
        /// Lists the entities to assign to (AssignFileSelect) or the files (anything else): the
        /// entities' view has no search, sorting or delete, and its own columns.
        /// </summary>
        private void ShowView(Enums.UploadStatus enmStatus)
        {
            bool boolSelect = enmStatus == Enums.UploadStatus.AssignFileSelect;
            PageStatus = (int)enmStatus;
            Table2.Visible = btnDelete1.Visible = gvFiles1.AllowSorting = !boolSelect;
            btnAssignFile1.ValidationGroup = boolSelect ? "AssignSelect" : "Assign";
            gvFiles1.DataKeyNames = boolSelect ? new string[] { "EntityID" } : new string[] { "EntityID", "FilesXEntitiesID" };
            for (int i = 1; i < gvFiles1.Columns.Count; i++)
            {
                gvFiles1.Columns[i].Visible = i == 2 || i == 3 || (i == 7) == boolSelect;
            }
            gvFiles1.PageIndex = 0;
            if (boolSelect)
            {
                BindEntities();
            }
            else
            {
                BindFiles();
            }
        }

        private List<int> CheckedKeys(string strKey)
        {
            List<int> lstIDs = new List<int>();
            foreach (GridViewRow gvrRow in gvFiles1.Rows)
            {
                if (((CheckBox)gvrRow.FindControl("cbxSelect1")).Checked)
                {
                    lstIDs.Add((int)gvFiles1.DataKeys[gvrRow.RowIndex][strKey]);
                }
            }
            return lstIDs;
        }

        /// <summary>
        /// Sends the file under its original name when the user reaches it, and records the
        /// download; otherwise sends to noaccess.aspx.
        /// </summary>
        private void SendFile(string strFilesXEntitiesID)
        {
            int intFilesXEntitiesID;
            int.TryParse(strFilesXEntitiesID, out intFilesXEntitiesID);
            DataRow[] drFile = GetFiles().Select("FilesXEntitiesID = " + intFilesXEntitiesID);
            if (drFile.Length == 0)
            {
                Response.Redirect("noaccess.aspx");
            }
            AddAccess(intFilesXEntitiesID, Enums.AccessType.Download);
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Disposition", "attachment; filename=\"" + ((string)drFile[0]["OriginalFileName"]).Replace("\"", "") + "\"");
            Response.TransmitFile(Path.Combine(Server.MapPath("~/" + ConfigurationManager.AppSettings["FilesFolder"]), (string)drFile[0]["SavedFileName"]));
            Response.End();
        }

        private void AddAccess(int intFilesXEntitiesID, Enums.AccessType enmAccessType)
        {
            FileAccessNTS objFileAccess = new FileAccessNTS();
            objFileAccess.FileAccessDate = DateTime.Now;
            objFileAccess.FilesXEntitiesID = intFilesXEntitiesID;
            objFileAccess.UserID = objUser.UserID;
            objFileAccess.AccessType = (int)enmAccessType;
            objFileAccess.Add(dbcConn1, objDBAccess);
        }

        private void SetLabels()
        {
            Master.PageTitle = objLabels.GetLabel("DownloadTitle");
            foreach (CustomValidator vcustName in new CustomValidator[] { vcustoriginalfilename1, vcustLastName1, vcustEntityName1, vcustdescription1 })
            {
                vcustName.ErrorMessage = objLabels.GetLabel("DownloadNameInvalid");
            }
            vcuststartuploaddate1.ErrorMessage = vcustenduploaddate1.ErrorMessage = objLabels.GetLabel("DownloadDateInvalid");
            vcustfilesize1.ErrorMessage = vcustfilesize2.ErrorMessage = objLabels.GetLabel("DownloadSizeInvalid");
            vcustGridview2.ErrorMessage = vcustGridview3.ErrorMessage = objLabels.GetLabel("DownloadNoFileChecked");
            vcustGridview4.ErrorMessage = objLabels.GetLabel("DownloadNoEntityChecked");
        }

        protected override void OnUnload(EventArgs e)
        {
            if (dbcConn1 != null)
            {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }
    }
}
