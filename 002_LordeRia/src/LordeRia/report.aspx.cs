/*
 * Report holds one report's ID, name, description, admin-only flag and total count. Its data
 * methods each take an open SqlConnection and a DBAccess from the caller, who opens and closes the
 * connection around the call, as msa and password do for their own calls. The methods come in
 * pairs. A DataTable overload takes a table, the full filters, a sort order and, where relevant, a
 * date range or row window. A string[] overload takes a shorter set of text filters and no paging.
 * Together they cover user and user-group lists and their access assignments, and the data of the
 * file-upload, file-access and sign-in reports.
 */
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
    public class Report
    {
        private int intReportID;
        private string strReportName;
        private string strDescription;
        /// <summary>
        /// Backs IsForAdminsOnly. It is a flag kept as an int, like User.IsSystemAdmin, which
        /// NavLinks and password compare with 1.
        /// </summary>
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


        public int GetData(SqlConnection dbcConn1, DravaNo.DBAccess objDBAccess)
        {
            int rowsAffected = 0;
            return rowsAffected;
        }


        /// <summary>
        /// Takes the DataTable for the result, last- and first-name filters, a row window given by
        /// a start index and a maximum row count, an order direction and a query type string.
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
        /// The same name filters and query type without the table, row window or order, answered as
        /// an array of strings.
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
        /// A count, as an int, for the given query type.
        /// </summary>
        public int GetUserAndUserGroupListCount(SqlConnection dbcConn1, 
                                                DravaNo.DBAccess objDBAccess, 
                                                string strQueryType)
        {
            return 0;
        }


        /// <summary>
        /// The rows to assign come in as a DataTable and the result is an int; UnassignUUGAccess
        /// below has the same shape for rows to remove.
        /// </summary>
        public int AssignUUGAccess(SqlConnection dbcConn1, 
                                    DravaNo.DBAccess objDBAccess, 
                                    DataTable dtUUGToBeAssigned)
        {
            return 0;
        }


        public int UnassignUUGAccess(SqlConnection dbcConn1, 
                                        DravaNo.DBAccess objDBAccess, 
                                        DataTable dtUUGToBeUnassigned)
        {
            int rowsAffected = 0;
            return rowsAffected;
        }



        public bool CanAccessReport(DravaNo.User objUser, int intReportID)
        {
            bool blnResult = true;
            return blnResult;
        }


        /// <summary>
        /// Filters by file name, user name, entity and description, by an upload date range and by
        /// a file size range given as two longs. Two tables narrow it further: the allowed entities
        /// and the selected upload types. isSystemAdmin is passed as an int, like
        /// User.IsSystemAdmin.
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
            return null;
        }


        /// <summary>
        /// The short overload drops the order direction, the date and size ranges and the upload
        /// types, keeps the text filters, and answers with an array of strings.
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
            string[] strFile = new string[1];
            return strFile;
        }


        /// <summary>
        /// Like GetFileUploadReportData, but with a table of selected access types instead of
        /// upload types and with no description or size filter.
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
        /// Sign-in data filtered by user name, a date range and a login status string, ordered by a
        /// column and a direction.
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
