using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace LordeRia
{
    /// <summary>
    /// Plain data holder for a report row, plus helpers that take the caller's connection and
    /// DBAccess instead of opening their own.
    /// </summary>
    public class Report
    {
        private int intReportID;
        private string strReportName;
        private string strDescription;
        private int intRestrictedAccess;
        private int intTotalItems;
        private string strValidationError;
        private SqlDataReader dbrReader;
        private SqlTransaction dbtsTransaction;

        public Report()
        {

        }


        public int ReportID
        {
            set { this.intReportID = value; }
            get { return this.intReportID; }
        }


        public string ReportName
        {
            set { this.strReportName = value; }
            get { return this.strReportName; }
        }


        public string Description
        {
            set { this.strDescription = value; }
            get { return this.strDescription; }
        }


        /// <summary>
        /// Despite the name, this is an int backed by intRestrictedAccess, not a bool.
        /// </summary>
        public int IsForAdminsOnly
        {
            set { this.intRestrictedAccess = value; }
            get { return this.intRestrictedAccess; }
        }

        public int TotalItems
        {
            set { this.intTotalItems = value; }
            get { return this.intTotalItems; }
        }


        /// <summary>
        /// Always returns 0 and does not touch the connection that is passed in.
        /// </summary>
        public int GetData(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess)
        {
            int rowsAffected = 0;
            return rowsAffected;
        }


        /// <summary>
        /// Always returns null, so callers that bind or iterate the result will get a
        /// NullReferenceException.
        /// </summary>
        public DataTable GetUserAndUserGroupList(SqlConnection dbcConn1, 
                                                DravaNo.DBAccess objDBAccess, 
                                                DataTable dtUUG, 
                                                string strLastName, 
                                                string strFirstName, 
                                                int intStartRowIndex, 
                                                int intMaximumRows, 
                                                string strOrderByDirection, 
                                                string strQueryType)
        {
            return null;
        }


        /// <summary>
        /// Returns a one-element array whose single entry is null, not an empty array.
        /// </summary>
        public string[] GetUserAndUserGroupList(SqlConnection dbcConn1, 
                                                DravaNo.DBAccess objDBAccess, 
                                                string strLastName, 
                                                string strFirstName, 
                                                string strQueryType)
        {
            string[] strUUG = new string[1];
            return strUUG;
        }


        /// <summary>
        /// Always returns 0, so any paging built on this count shows no pages.
        /// </summary>
        public int GetUserAndUserGroupListCount(SqlConnection dbcConn1, 
                                                DravaNo.DBAccess objDBAccess, 
                                                string strQueryType)
        {
            return 0;
        }


        /// <summary>
        /// Always reports 0 rows assigned, whatever dtUUGToBeAssigned contains.
        /// </summary>
        public int AssignUUGAccess(SqlConnection dbcConn1, 
                                    DravaNo.DBAccess objDBAccess, 
                                    DataTable dtUUGToBeAssigned)
        {
            return 0;
        }


        /// <summary>
        /// Always reports 0 rows unassigned.
        /// </summary>
        public int UnassignUUGAccess(SqlConnection dbcConn1, 
                                        DravaNo.DBAccess objDBAccess, 
                                        DataTable dtUUGToBeUnassigned)
        {
            int rowsAffected = 0;
            return rowsAffected;
        }



        /// <summary>
        /// Always returns true, so every user passes this check for every report ID.
        /// </summary>
        public bool CanAccessReport(DravaNo.User objUser, int intReportID)
        {
            bool blnResult = true;
            return blnResult;
        }


        /// <summary>
        /// Fills dtFiles with the links of files to entities that match every criterion: columns
        /// FilesXEntitiesID, FileID, OriginalFileName, SavedFileName, FileSize (bytes), Description,
        /// UploadDate, UploadType, EntityID, EntityName, LastName and FirstName (who uploaded it),
        /// sorted by strOrderByColumn, one of these, in strOrderByDirection. An empty text matches
        /// all; DateTime.MinValue or MaxValue sets no date bound, and the end date takes in its whole
        /// day; the file is at least longStartFileSize and at most longEndFileSize bytes. A system
        /// administrator gets the files of every entity, anyone else those of dtAllowedEntities
        /// (TMP_EntityList, as GetAllowedEntities gives it); dtSelectedUploadTypes (TMP_UploadType:
        /// one column UploadType, of Enums.UploadType) keeps only those types, or all when empty.
        /// </summary>
        public DataTable GetFileUploadReportData(SqlConnection dbcConn1, 
                                                      DravaNo.DBAccess objDBAccess,
                                                      DataTable dtFiles,
                                                      string strOrderByColumn,
                                                      string strOrderByDirection,
                                                      string strOriginalFileName,
                                                      string strLastName,
                                                      string strFirstName,
                                                      string strEntityName1,
                                                      DateTime dtStartUploadDate,
                                                      DateTime dtEndUploadDate,
                                                      int isSystemAdmin,
                                                      string strDescription,
                                                      long longStartFileSize,
                                                      long longEndFileSize,
                                                      DataTable dtAllowedEntities,
                                                      DataTable dtSelectedUploadTypes
                                                   )       // Method end
        {
            SqlCommand sqlCommand = FileUploadCommand(dbcConn1, strOrderByColumn, strOriginalFileName, strLastName, strFirstName, strEntityName1, isSystemAdmin, strDescription, dtAllowedEntities);
            sqlCommand.Parameters.Add("@OrderByDirection", SqlDbType.NVarChar, 20).Value = strOrderByDirection ?? "";
            bool boolStart = dtStartUploadDate != DateTime.MinValue && dtStartUploadDate != DateTime.MaxValue;
            bool boolEnd = dtEndUploadDate != DateTime.MinValue && dtEndUploadDate != DateTime.MaxValue;
            sqlCommand.Parameters.Add("@StartUploadDate", SqlDbType.DateTime).Value = boolStart ? (object)dtStartUploadDate : DBNull.Value;
            sqlCommand.Parameters.Add("@EndUploadDate", SqlDbType.DateTime).Value = boolEnd ? (object)dtEndUploadDate : DBNull.Value;
            sqlCommand.Parameters.Add("@StartFileSize", SqlDbType.BigInt).Value = longStartFileSize;
            sqlCommand.Parameters.Add("@EndFileSize", SqlDbType.BigInt).Value = longEndFileSize;
            sqlCommand.Parameters.Add("@TMP_UploadType", SqlDbType.Structured).Value = dtSelectedUploadTypes;
            sqlCommand.Parameters["@TMP_UploadType"].TypeName = "TMP_UploadType";
            return objDBAccess.GetDataTable(sqlCommand, dtFiles);
        }


        /// <summary>
        /// The distinct values of the column strOrderByColumn (as the first overload names them) of
        /// the files that match the criteria, for the search boxes' completion; one entry a value.
        /// </summary>
        public string[] GetFileUploadReportData(SqlConnection dbcConn1, 
                                                      DravaNo.DBAccess objDBAccess,
                                                      string strOrderByColumn,
                                                      string strOriginalFileName,
                                                      string strLastName,
                                                      string strFirstName,
                                                      string strEntityName1,
                                                      int intIsSystemAdmin,
                                                      string strDescription,
                                                      DataTable dtAllowedEntities
                                                   )       //Method end
        {
            SqlCommand sqlCommand = FileUploadCommand(dbcConn1, strOrderByColumn, strOriginalFileName, strLastName, strFirstName, strEntityName1, intIsSystemAdmin, strDescription, dtAllowedEntities);
            DataTable dtValues = objDBAccess.GetDataTable(sqlCommand, new DataTable()).DefaultView.ToTable(true, strOrderByColumn);
            string[] strFile = new string[dtValues.Rows.Count];
            for (int i = 0; i < strFile.Length; i++)
                strFile[i] = dtValues.Rows[i][0].ToString();
            return strFile;
        }


        /// <summary>
        /// The procedure call with the criteria both GetFileUploadReportData overloads share.
        /// </summary>
        private SqlCommand FileUploadCommand(SqlConnection dbcConn1, string strOrderByColumn, string strOriginalFileName, string strLastName, string strFirstName, string strEntityName1, int intIsSystemAdmin, string strDescription, DataTable dtAllowedEntities)
        {
            SqlCommand sqlCommand = new SqlCommand("ReportGetFileUploadReportData", dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@OrderByColumn", SqlDbType.NVarChar, 50).Value = strOrderByColumn ?? "";
            sqlCommand.Parameters.Add("@OriginalFileName", SqlDbType.NVarChar, 255).Value = strOriginalFileName ?? "";
            sqlCommand.Parameters.Add("@LastName", SqlDbType.NVarChar, 50).Value = strLastName ?? "";
            sqlCommand.Parameters.Add("@FirstName", SqlDbType.NVarChar, 50).Value = strFirstName ?? "";
            sqlCommand.Parameters.Add("@EntityName1", SqlDbType.NVarChar, 100).Value = strEntityName1 ?? "";
            sqlCommand.Parameters.Add("@IsSystemAdmin", SqlDbType.Int).Value = intIsSystemAdmin;
            sqlCommand.Parameters.Add("@Description", SqlDbType.NVarChar, 255).Value = strDescription ?? "";
            sqlCommand.Parameters.Add("@TMP_EntityList", SqlDbType.Structured).Value = dtAllowedEntities;
            sqlCommand.Parameters["@TMP_EntityList"].TypeName = "TMP_EntityList";
            return sqlCommand;
        }


        /// <summary>
        /// Fills dtEntities (TMP_EntityList: EntityID, EntityName, Description) with the live entities
        /// whose files the user may reach: assigned to the user or to a group of the user, directly or
        /// through an entity group; with boolUpload only those the user may also upload to.
        /// </summary>
        public DataTable GetAllowedEntities(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess, DataTable dtEntities, int intUserID, bool boolUpload)
        {
            SqlCommand sqlCommand = new SqlCommand("ReportGetAllowedEntities", dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@UserID", SqlDbType.Int).Value = intUserID;
            sqlCommand.Parameters.Add("@Upload", SqlDbType.Int).Value = boolUpload ? 1 : 0;
            return objDBAccess.GetDataTable(sqlCommand, dtEntities);
        }


        /// <summary>
        /// Always returns null, whatever filters are passed in.
        /// </summary>
        public DataTable GetFileAccessReportData(SqlConnection dbcConn1, 
                                                      DravaNo.DBAccess objDBAccess,
                                                      DataTable dtFiles,
                                                      string strOrderByColumn,
                                                      string strOrderByDirection,
                                                      string strOriginalFileName,
                                                      string strLastName,
                                                      string strFirstName,
                                                      string strEntityName1,
                                                      DateTime dtStartUploadDate,
                                                      DateTime dtEndUploadDate,
                                                      int isSystemAdmin,
                                                      DataTable dtAllowedEntities,
                                                      DataTable dtSelectedAccessTypes)       //Method end
        {
            return null;
        }


        /// <summary>
        /// Returns a one-element array whose single entry is null.
        /// </summary>
        public string[] GetFileAccessReportData(SqlConnection dbcConn1, 
                                                      DravaNo.DBAccess objDBAccess,
                                                      string strOrderByColumn,
                                                      string strOriginalFileName,
                                                      string strLastName,
                                                      string strFirstName,
                                                      string strEntityName1,
                                                      int intIsSystemAdmin,
                                                      DataTable dtAllowedEntities)       // Method end
        {
            string[] strFile = new string[1];
            return strFile;
        }


        /// <summary>
        /// Always returns null, whatever login status is passed in.
        /// </summary>
        public DataTable GetLoginReportData(SqlConnection dbcConn1, 
                                                      DravaNo.DBAccess objDBAccess,
                                                      DataTable dtLogins,
                                                      string strOrderByColumn,
                                                      string strOrderByDirection,
                                                      string strLastName,
                                                      string strFirstName,
                                                      DateTime dtStartUploadDate,
                                                      DateTime dtEndUploadDate,
                                                      string strLoginStatus
                                                   )       // Method end
        {
            return null;
        }


        /// <summary>
        /// Returns a one-element array whose single entry is null.
        /// </summary>
        public string[] GetLoginReportData(SqlConnection dbcConn1, 
                                                      DravaNo.DBAccess objDBAccess,
                                                      string strLastName,
                                                      string strFirstName)       //Method end
        {
            string[] strFile = new string[1];
            return strFile;
        }
    }
}
