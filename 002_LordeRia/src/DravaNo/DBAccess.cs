using System;
using System.Data.SqlClient;

namespace DravaNo
{
    /// <summary>
    /// DBAccess is the single gateway every data class here uses to run commands. Callers set the
    /// connection on each command before passing it in.
    /// </summary>
    public class DBAccess
    {

        public DBAccess()
        {
            //No constructor implementation needed for this class

        }

        /// <summary>
        /// Opens the DB connection.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <returns></returns>
        public SqlConnection OpenDBConnection(SqlConnection dbcConn1)
        {
            // Returns null rather than a connection.
            return null;

        }

        /// <summary>
        /// Closes the DB connection.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        public void CloseDBConnection(SqlConnection dbcConn1)
        {

        }

        /// <summary>
        /// Executes the insert update delete SP.
        /// </summary>
        /// <param name="sqlCommand">The SQL command.</param>
        public void ExecuteInsertUpdateDeleteSP(SqlCommand sqlCommand)
        {

        }

        /// <summary>
        /// Gets the data reader.
        /// </summary>
        /// <param name="sqlCommand">The SQL command.</param>
        /// <param name="objDataReader">The obj data reader.</param>
        /// <returns></returns>
        public SqlDataReader GetDataReader(SqlCommand sqlCommand, SqlDataReader objDataReader)
        {
            // Returns null, so callers that read from the returned reader fail at their first call
            // on it.
            return null;
        }

        /// <summary>
        /// Gets the data table.
        /// </summary>
        /// <param name="sqlCommand">The SQL command.</param>
        /// <param name="objDataTable">The obj data table.</param>
        /// <returns></returns>
        public System.Data.DataTable GetDataTable(SqlCommand sqlCommand, System.Data.DataTable objDataTable)
        {
            return null;
        }

        /// <summary>
        /// Gets the scalar int.
        /// </summary>
        /// <param name="sqlCommand">The SQL command.</param>
        /// <returns></returns>
        public int GetScalarInt(SqlCommand sqlCommand)
        {
            // Always returns 0 regardless of the command.
            return 0;
        }

        /// <summary>
        /// Gets the scalar date time.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public DateTime GetScalarDateTime(SqlConnection objconn1, string strSQL)
        {
            return new DateTime();
        }

        /// <summary>
        /// Gets the scalar date time.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="objTransaction1">The obj transaction1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public DateTime GetScalarDateTime(SqlConnection objconn1, SqlTransaction objTransaction1, string strSQL)
        {
            return new DateTime();
        }

        /// <summary>
        /// Gets the scalar string.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public string GetScalarString(SqlConnection objconn1, string strSQL)
        {
            return "";
        }

        /// <summary>
        /// Gets the scalar string.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="objTransaction1">The obj transaction1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public string GetScalarString(SqlConnection objconn1, SqlTransaction objTransaction1, string strSQL)
        {
            return "";
        }

        /// <summary>
        /// Gets the scalar byte.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public byte[] GetScalarByte(SqlConnection objconn1, string strSQL)
        {
            return null;
        }

        /// <summary>
        /// Gets the scalar byte.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="objTransaction1">The obj transaction1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public byte[] GetScalarByte(SqlConnection objconn1, SqlTransaction objTransaction1, string strSQL)
        {
            return null;
        }

    }
}
