using System;
using System.Data.SqlClient;

namespace DravaNo
{
    /// <summary>
    /// FileAccessNTS logs one access to a file-to-entity link, such as a download or delete,
    /// through FilesXEntitiesAccessAdd.
    /// </summary>
    public class FileAccessNTS
    {
        #region Declarations
        int intFileAccessID;
        DateTime dtFileAccessDate;
        int intFilesXEntitiesID;
        int intUserID;
        int intAccessType;
        #endregion
        public FileAccessNTS()
        {
            //No constructor implementation needed for this class

        }

        #region Public Members
        /// <summary>
        /// Gets or sets the file access ID.
        /// </summary>
        /// <value>The file access ID.</value>
        public int FileAccessID
        {
            get { return intFileAccessID; }
            set { intFileAccessID = value; }
        }
        /// <summary>
        /// Gets or sets the file access date.
        /// </summary>
        /// <value>The file access date.</value>
        public DateTime FileAccessDate
        {
            get { return dtFileAccessDate; }
            set { dtFileAccessDate = value; }
        }
        /// <summary>
        /// Gets or sets the files X entities ID.
        /// </summary>
        /// <value>The files X entities ID.</value>
        public int FilesXEntitiesID
        {
            get { return intFilesXEntitiesID; }
            set { intFilesXEntitiesID = value; }
        }
        /// <summary>
        /// Gets or sets the user ID.
        /// </summary>
        /// <value>The user ID.</value>
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }
        /// <summary>
        /// Gets or sets the type of the access.
        /// </summary>
        /// <value>The type of the access.</value>
        public int AccessType
        {
            get { return intAccessType; }
            set { intAccessType = value; }
        }
        /// <summary>
        /// Adds this instance.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns></returns>
        public int Add(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "FilesXEntitiesAccessAdd";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            // @FileAccessID carries the new log ID back; nothing is sent in it.
            sqlCommand.Parameters.Add("@FileAccessID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@FileAccessID"].Direction = System.Data.ParameterDirection.Output;
            // DateTime is SQL datetime. A default DateTime (year 1) is outside its range, so
            // FileAccessDate must be set to a valid date before calling.
            sqlCommand.Parameters.Add("@FileAccessDate", System.Data.SqlDbType.DateTime,8);
            sqlCommand.Parameters["@FileAccessDate"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@FilesXEntitiesID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@FilesXEntitiesID"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@UserID"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@AccessType", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@AccessType"].Direction = System.Data.ParameterDirection.InputOutput;
            
            sqlCommand.Parameters["@FileAccessDate"].Value = dtFileAccessDate;
            sqlCommand.Parameters["@FilesXEntitiesID"].Value = intFilesXEntitiesID;
            sqlCommand.Parameters["@UserID"].Value = intUserID;
            // AccessType should hold a value of Enums.AccessType.
            sqlCommand.Parameters["@AccessType"].Value = intAccessType;


            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);

            // Every field is replaced by the procedure's output values. A NULL in any of them
            // throws InvalidCastException.
            intFileAccessID = (int)sqlCommand.Parameters["@FileAccessID"].Value;
            dtFileAccessDate = (DateTime)sqlCommand.Parameters["@FileAccessDate"].Value;
            intFilesXEntitiesID = (int)sqlCommand.Parameters["@FilesXEntitiesID"].Value;
            intUserID = (int)sqlCommand.Parameters["@UserID"].Value;
            intAccessType = (int)sqlCommand.Parameters["@AccessType"].Value;
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }
        #endregion

    }
}
