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
    /// DBAccess instead of opening their own (CanAccessReport, given none, opens its own).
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
        /// Loads the report of ReportID (name, description, IsForAdminsOnly) and in TotalItems the
        /// number of reports; returns the number of reports read, 0 when there is no such report.
        /// </summary>
        public int GetData(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess)
        {
            int rowsAffected = 0;
            SqlCommand sqlCommand = new SqlCommand("ReportGetData", dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@ReportID", SqlDbType.Int, 4).Value = intReportID;
            dbrReader = objDBAccess.GetDataReader(sqlCommand, dbrReader);
            if (dbrReader.Read())
            {
                strReportName = (string)dbrReader["ReportName"];
                strDescription = (string)dbrReader["Description"];
                intRestrictedAccess = (int)dbrReader["IsForAdminsOnly"];
                intTotalItems = (int)dbrReader["TotalItems"];
                rowsAffected = 1;
            }
            dbrReader.Close();
            return rowsAffected;
        }


        /// <summary>
        /// Fills dtUUG (TMP_UUG: UserGroupID, UserID, Name) with a page of the users and user groups
        /// who may run the report of ReportID ("Assigned"), who may not ("Unassigned"), or all,
        /// whose names start as given.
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
            SqlCommand sqlCommand = UUGCommand(dbcConn1, "ReportGetUserAndUserGroupList", strQueryType);
            sqlCommand.Parameters.Add("@LastName", SqlDbType.NVarChar, 30).Value = strLastName;
            sqlCommand.Parameters.Add("@FirstName", SqlDbType.NVarChar, 30).Value = strFirstName;
            sqlCommand.Parameters.Add("@StartRowIndex", SqlDbType.Int, 4).Value = intStartRowIndex;
            sqlCommand.Parameters.Add("@RowsPerPage", SqlDbType.Int, 4).Value = intMaximumRows;
            sqlCommand.Parameters.Add("@OrderByDirection", SqlDbType.NVarChar, 20).Value = strOrderByDirection;
            sqlCommand.Parameters.Add("@TMP_UUG", SqlDbType.Structured).Value = dtUUG;
            sqlCommand.Parameters["@TMP_UUG"].TypeName = "TMP_UUG";
            return objDBAccess.GetDataTable(sqlCommand, dtUUG);
        }


        /// <summary>
        /// The names of the users and user groups of the query type whose names start as given.
        /// </summary>
        public string[] GetUserAndUserGroupList(SqlConnection dbcConn1, 
                                                DravaNo.DBAccess objDBAccess, 
                                                string strLastName, 
                                                string strFirstName, 
                                                string strQueryType)
        {
            SqlCommand sqlCommand = UUGCommand(dbcConn1, "ReportGetUserAndUserGroupList", strQueryType);
            sqlCommand.Parameters.Add("@LastName", SqlDbType.NVarChar, 30).Value = strLastName;
            sqlCommand.Parameters.Add("@FirstName", SqlDbType.NVarChar, 30).Value = strFirstName;
            string[] strUUG = new string[0];
            dbrReader = objDBAccess.GetDataReader(sqlCommand, dbrReader);
            while (dbrReader.Read())
                objDBAccess.AddSQLArray((string)dbrReader["Name"], ref strUUG);
            dbrReader.Close();
            return strUUG;
        }


        /// <summary>
        /// The number of users and user groups of the query type.
        /// </summary>
        public int GetUserAndUserGroupListCount(SqlConnection dbcConn1, 
                                                DravaNo.DBAccess objDBAccess, 
                                                string strQueryType)
        {
            return objDBAccess.GetScalarInt(UUGCommand(dbcConn1, "ReportGetUserAndUserGroupListCount", strQueryType));
        }


        /// <summary>
        /// Lets the users and user groups of dtUUGToBeAssigned (TMP_UUGList) run the report;
        /// returns the procedure's return code, 0 for success.
        /// </summary>
        public int AssignUUGAccess(SqlConnection dbcConn1, 
                                    DravaNo.DBAccess objDBAccess, 
                                    DataTable dtUUGToBeAssigned)
        {
            return objDBAccess.ExecuteSQL(dbcConn1, "ReportAssignUUGAccess", UUGListParameters(dtUUGToBeAssigned));
        }


        /// <summary>
        /// Takes the report from the users and user groups of dtUUGToBeUnassigned (TMP_UUGList);
        /// returns the procedure's return code, 0 for success.
        /// </summary>
        public int UnassignUUGAccess(SqlConnection dbcConn1, 
                                        DravaNo.DBAccess objDBAccess, 
                                        DataTable dtUUGToBeUnassigned)
        {
            return objDBAccess.ExecuteSQL(dbcConn1, "ReportUnassignUUGAccess", UUGListParameters(dtUUGToBeUnassigned));
        }


        /// <summary>
        /// The call of a procedure over the users and user groups of the report of ReportID.
        /// </summary>
        private SqlCommand UUGCommand(SqlConnection dbcConn1, string strProcedure, string strQueryType)
        {
            SqlCommand sqlCommand = new SqlCommand(strProcedure, dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@ReportID", SqlDbType.Int, 4).Value = intReportID;
            sqlCommand.Parameters.Add("@QueryType", SqlDbType.NVarChar, 20).Value = strQueryType;
            return sqlCommand;
        }


        private SqlParameter[] UUGListParameters(DataTable dtUUGList)
        {
            SqlParameter sqlTable = new SqlParameter("@TMP_UUGList", SqlDbType.Structured);
            sqlTable.Value = dtUUGList;
            sqlTable.TypeName = "TMP_UUGList";
            return new SqlParameter[] { new SqlParameter("@ReportID", intReportID), sqlTable };
        }



        /// <summary>
        /// A system administrator may run every report; anyone else a report that is not for
        /// administrators only and that the user, or a user group of the user, may run.
        /// </summary>
        public bool CanAccessReport(DravaNo.User objUser, int intReportID)
        {
            if (objUser.IsSystemAdmin == 1)
            {
                return true;
            }
            DravaNo.DBAccess objDBAccess = new DravaNo.DBAccess();
            SqlConnection dbcConn1 = objDBAccess.OpenDBConnection(null);
            SqlCommand sqlCommand = new SqlCommand("ReportCanAccessReport", dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@ReportID", SqlDbType.Int, 4).Value = intReportID;
            sqlCommand.Parameters.Add("@UserID", SqlDbType.Int, 4).Value = objUser.UserID;
            bool blnResult = objDBAccess.GetScalarInt(sqlCommand) > 0;
            objDBAccess.CloseDBConnection(dbcConn1);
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
        /// Fills dtFiles with the accesses to files (downloads, deletes) that match every criterion:
        /// columns FileAccessID, FileAccessDate, OriginalFileName, EntityName, LastName, FirstName (who
        /// accessed it) and AccessType (its name), sorted by strOrderByColumn, one of these, in
        /// strOrderByDirection. An empty text matches all; DateTime.MinValue or MaxValue sets no date
        /// bound, and the end date takes in its whole day. A system administrator gets the accesses
        /// of every entity, anyone else those of dtAllowedEntities (TMP_EntityList);
        /// dtSelectedAccessTypes (TMP_AccessType: one column AccessType, of Enums.AccessType) keeps
        /// only those types, or all when empty.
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
            SqlCommand sqlCommand = FileAccessCommand(dbcConn1, strOrderByColumn, strOriginalFileName, strLastName, strFirstName, strEntityName1, isSystemAdmin, dtAllowedEntities);
            sqlCommand.Parameters.Add("@OrderByDirection", SqlDbType.NVarChar, 20).Value = strOrderByDirection ?? "";
            bool boolStart = dtStartUploadDate != DateTime.MinValue && dtStartUploadDate != DateTime.MaxValue;
            bool boolEnd = dtEndUploadDate != DateTime.MinValue && dtEndUploadDate != DateTime.MaxValue;
            sqlCommand.Parameters.Add("@StartAccessDate", SqlDbType.DateTime).Value = boolStart ? (object)dtStartUploadDate : DBNull.Value;
            sqlCommand.Parameters.Add("@EndAccessDate", SqlDbType.DateTime).Value = boolEnd ? (object)dtEndUploadDate : DBNull.Value;
            sqlCommand.Parameters.Add("@TMP_AccessType", SqlDbType.Structured).Value = dtSelectedAccessTypes;
            sqlCommand.Parameters["@TMP_AccessType"].TypeName = "TMP_AccessType";
            return objDBAccess.GetDataTable(sqlCommand, dtFiles);
        }


        /// <summary>
        /// The distinct values of the column strOrderByColumn (as the first overload names them) of
        /// the accesses that match the criteria, for the search boxes' completion.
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
            SqlCommand sqlCommand = FileAccessCommand(dbcConn1, strOrderByColumn, strOriginalFileName, strLastName, strFirstName, strEntityName1, intIsSystemAdmin, dtAllowedEntities);
            DataTable dtValues = objDBAccess.GetDataTable(sqlCommand, new DataTable()).DefaultView.ToTable(true, strOrderByColumn);
            string[] strFile = new string[dtValues.Rows.Count];
            for (int i = 0; i < strFile.Length; i++)
                strFile[i] = dtValues.Rows[i][0].ToString();
            return strFile;
        }


        /// <summary>
        /// The procedure call with the criteria both GetFileAccessReportData overloads share.
        /// </summary>
        private SqlCommand FileAccessCommand(SqlConnection dbcConn1, string strOrderByColumn, string strOriginalFileName, string strLastName, string strFirstName, string strEntityName1, int intIsSystemAdmin, DataTable dtAllowedEntities)
        {
            SqlCommand sqlCommand = new SqlCommand("ReportGetFileAccessReportData", dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@OrderByColumn", SqlDbType.NVarChar, 50).Value = strOrderByColumn ?? "";
            sqlCommand.Parameters.Add("@OriginalFileName", SqlDbType.NVarChar, 255).Value = strOriginalFileName ?? "";
            sqlCommand.Parameters.Add("@LastName", SqlDbType.NVarChar, 50).Value = strLastName ?? "";
            sqlCommand.Parameters.Add("@FirstName", SqlDbType.NVarChar, 50).Value = strFirstName ?? "";
            sqlCommand.Parameters.Add("@EntityName1", SqlDbType.NVarChar, 100).Value = strEntityName1 ?? "";
            sqlCommand.Parameters.Add("@IsSystemAdmin", SqlDbType.Int).Value = intIsSystemAdmin;
            sqlCommand.Parameters.Add("@TMP_EntityList", SqlDbType.Structured).Value = dtAllowedEntities;
            sqlCommand.Parameters["@TMP_EntityList"].TypeName = "TMP_EntityList";
            return sqlCommand;
        }


        /// <summary>
        /// Fills dtLogins with the sign-ins from the start date to the end of the end date, of the
        /// status given ("Succeeded", "Failed", else all) and users whose names start as given.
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
            SqlCommand sqlCommand = new SqlCommand("ReportGetLoginReportData", dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@OrderByColumn", SqlDbType.NVarChar, 50).Value = strOrderByColumn;
            sqlCommand.Parameters.Add("@OrderByDirection", SqlDbType.NVarChar, 20).Value = strOrderByDirection;
            sqlCommand.Parameters.Add("@LastName", SqlDbType.NVarChar, 50).Value = strLastName;
            sqlCommand.Parameters.Add("@FirstName", SqlDbType.NVarChar, 50).Value = strFirstName;
            sqlCommand.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = dtStartUploadDate;
            sqlCommand.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = dtEndUploadDate;
            sqlCommand.Parameters.Add("@LoginStatus", SqlDbType.NVarChar, 20).Value = strLoginStatus;
            return objDBAccess.GetDataTable(sqlCommand, dtLogins);
        }


        /// <summary>
        /// The last names, each once, of the users whose sign-ins are recorded and whose names
        /// start as given.
        /// </summary>
        public string[] GetLoginReportData(SqlConnection dbcConn1, 
                                                      DravaNo.DBAccess objDBAccess,
                                                      string strLastName,
                                                      string strFirstName)       //Method end
        {
            SqlCommand sqlCommand = new SqlCommand("ReportGetLoginReportData", dbcConn1);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@LastName", SqlDbType.NVarChar, 50).Value = strLastName;
            sqlCommand.Parameters.Add("@FirstName", SqlDbType.NVarChar, 50).Value = strFirstName;
            string[] strFile = new string[0];
            dbrReader = objDBAccess.GetDataReader(sqlCommand, dbrReader);
            while (dbrReader.Read())
            {
                if (!objDBAccess.InSQLArray((string)dbrReader["LastName"], ref strFile))
                    objDBAccess.AddSQLArray((string)dbrReader["LastName"], ref strFile);
            }
            dbrReader.Close();
            return strFile;
        }
    }
}
