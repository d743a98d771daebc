using System;
using System.Configuration;
using System.Data.SqlClient;

namespace DravaNo
{
    /// <summary>
    /// DBAccess is the single gateway every data class here uses to run commands. Callers set the
    /// connection on each command before passing it in. The connection string is the site's
    /// web.config connection string named "LordeRia".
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
            // A connection not yet made is made from web.config's connection string.
            if (dbcConn1 == null)
                dbcConn1 = new SqlConnection(ConfigurationManager.ConnectionStrings["LordeRia"].ConnectionString);
            if (dbcConn1.State != System.Data.ConnectionState.Open)
                dbcConn1.Open();
            return dbcConn1;

        }

        /// <summary>
        /// Closes the DB connection.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        public void CloseDBConnection(SqlConnection dbcConn1)
        {
            if (dbcConn1 != null)
                dbcConn1.Close();
        }

        /// <summary>
        /// Executes the insert update delete SP.
        /// </summary>
        /// <param name="sqlCommand">The SQL command.</param>
        public void ExecuteInsertUpdateDeleteSP(SqlCommand sqlCommand)
        {
            // Output and ReturnValue parameters hold the procedure's values afterwards.
            sqlCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Gets the data reader.
        /// </summary>
        /// <param name="sqlCommand">The SQL command.</param>
        /// <param name="objDataReader">The obj data reader.</param>
        /// <returns></returns>
        public SqlDataReader GetDataReader(SqlCommand sqlCommand, SqlDataReader objDataReader)
        {
            // A reader still open from an earlier call is closed first; the caller closes the new
            // one, and the connection stays open.
            CloseDataReader(objDataReader);
            return sqlCommand.ExecuteReader();
        }

        /// <summary>
        /// Gets the data table.
        /// </summary>
        /// <param name="sqlCommand">The SQL command.</param>
        /// <param name="objDataTable">The obj data table.</param>
        /// <returns></returns>
        public System.Data.DataTable GetDataTable(SqlCommand sqlCommand, System.Data.DataTable objDataTable)
        {
            // The table may also be the command's table-valued parameter: it is sent first, then
            // filled with the rows that come back.
            new SqlDataAdapter(sqlCommand).Fill(objDataTable);
            return objDataTable;
        }

        /// <summary>
        /// Gets the scalar int.
        /// </summary>
        /// <param name="sqlCommand">The SQL command.</param>
        /// <returns></returns>
        public int GetScalarInt(SqlCommand sqlCommand)
        {
            // The first column of the first row; 0 when there is none.
            object objValue = sqlCommand.ExecuteScalar();
            return (objValue == null || objValue == DBNull.Value) ? 0 : Convert.ToInt32(objValue);
        }

        /// <summary>
        /// Gets the scalar date time.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public DateTime GetScalarDateTime(SqlConnection objconn1, string strSQL)
        {
            return GetScalarDateTime(objconn1, null, strSQL);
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
            object objValue = GetScalar(objconn1, objTransaction1, strSQL);
            return (objValue is DateTime) ? (DateTime)objValue : new DateTime();
        }

        /// <summary>
        /// Gets the scalar string.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public string GetScalarString(SqlConnection objconn1, string strSQL)
        {
            return GetScalarString(objconn1, null, strSQL);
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
            object objValue = GetScalar(objconn1, objTransaction1, strSQL);
            return (objValue == null || objValue == DBNull.Value) ? "" : objValue.ToString();
        }

        /// <summary>
        /// Gets the scalar byte.
        /// </summary>
        /// <param name="objconn1">The objconn1.</param>
        /// <param name="strSQL">The STR SQL.</param>
        /// <returns></returns>
        public byte[] GetScalarByte(SqlConnection objconn1, string strSQL)
        {
            return GetScalarByte(objconn1, null, strSQL);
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
            return GetScalar(objconn1, objTransaction1, strSQL) as byte[];
        }

        /// <summary>
        /// Runs the SQL text, in the transaction when one is given and not yet done, and returns its
        /// first value.
        /// </summary>
        private object GetScalar(SqlConnection objconn1, SqlTransaction objTransaction1, string strSQL)
        {
            SqlCommand sqlCommand = new SqlCommand(strSQL, objconn1);
            if (objTransaction1 != null && objTransaction1.Connection != null)
                sqlCommand.Transaction = objTransaction1;
            return sqlCommand.ExecuteScalar();
        }

        /// <summary>
        /// Builds a stored-procedure command from the parameters given; empty slots in the array
        /// are skipped. A transaction that is null or already done is left off.
        /// </summary>
        private SqlCommand GetProcedureCommand(SqlConnection dbcConn1, SqlTransaction dbtSQLTrans1, string strProcedure, SqlParameter[] sqlParams1)
        {
            SqlCommand sqlCommand = new SqlCommand(strProcedure, dbcConn1);
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            if (dbtSQLTrans1 != null && dbtSQLTrans1.Connection != null)
                sqlCommand.Transaction = dbtSQLTrans1;
            foreach (SqlParameter sqlParam in sqlParams1)
                if (sqlParam != null)
                    sqlCommand.Parameters.Add(sqlParam);
            return sqlCommand;
        }

        /// <summary>
        /// Gets a data reader over the procedure's rows; the caller closes it.
        /// </summary>
        /// <param name="dbcConn1">The open connection.</param>
        /// <param name="strProcedure">The stored procedure.</param>
        /// <param name="intTimeout">The command timeout in seconds, 0 for none.</param>
        /// <param name="sqlParams1">The parameters; empty slots are skipped.</param>
        public SqlDataReader GetDataReader(SqlConnection dbcConn1, string strProcedure, int intTimeout, SqlParameter[] sqlParams1)
        {
            return GetDataReader(dbcConn1, null, strProcedure, intTimeout, sqlParams1);
        }

        /// <summary>
        /// Gets a data reader over the procedure's rows in the transaction, if it is still live; the
        /// caller closes it.
        /// </summary>
        public SqlDataReader GetDataReader(SqlConnection dbcConn1, SqlTransaction dbtSQLTrans1, string strProcedure, int intTimeout, SqlParameter[] sqlParams1)
        {
            SqlCommand sqlCommand = GetProcedureCommand(dbcConn1, dbtSQLTrans1, strProcedure, sqlParams1);
            sqlCommand.CommandTimeout = intTimeout;
            return sqlCommand.ExecuteReader();
        }

        /// <summary>
        /// Runs the procedure in the transaction, if it is still live, and returns 0 for success,
        /// otherwise the procedure's return code.
        /// </summary>
        public int SpinExecuteSQL(SqlConnection dbcConn1, SqlTransaction dbtSQLTrans1, string strProcedure, SqlParameter[] sqlParams1)
        {
            SqlCommand sqlCommand = GetProcedureCommand(dbcConn1, dbtSQLTrans1, strProcedure, sqlParams1);
            SqlParameter sqlReturn = sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int);
            sqlReturn.Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.ExecuteNonQuery();
            return (sqlReturn.Value == null || sqlReturn.Value == DBNull.Value) ? 0 : (int)sqlReturn.Value;
        }

        /// <summary>
        /// Runs the procedure with no transaction; 0 for success, otherwise its return code.
        /// </summary>
        public int ExecuteSQL(SqlConnection dbcConn1, string strProcedure, SqlParameter[] sqlParams1)
        {
            return SpinExecuteSQL(dbcConn1, null, strProcedure, sqlParams1);
        }

        /// <summary>
        /// Closes the reader if it is open.
        /// </summary>
        public void CloseDataReader(SqlDataReader objDataReader)
        {
            if (objDataReader != null && objDataReader.IsClosed == false)
                objDataReader.Close();
        }

        /// <summary>
        /// Tells whether the value is in the array; a null array holds nothing.
        /// </summary>
        public bool InSQLArray(string strValue, ref string[] strArray)
        {
            return strArray != null && Array.IndexOf(strArray, strValue) >= 0;
        }

        /// <summary>
        /// Appends the value to the array, making the array when it is null.
        /// </summary>
        public void AddSQLArray(string strValue, ref string[] strArray)
        {
            int intLength = (strArray == null) ? 0 : strArray.Length;
            Array.Resize(ref strArray, intLength + 1);
            strArray[intLength] = strValue;
        }

    }
}
