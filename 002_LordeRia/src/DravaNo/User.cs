using System.Data.SqlClient;

namespace DravaNo
{
    /// <summary>
    /// User is the signed-in user, kept in the session under "objUser" once Login has found it,
    /// or a user loaded by UserID through GetData. Its passwords are checked and changed through
    /// the User* stored procedures.
    /// </summary>
    public class User
    {
        #region Declarations
        int intUserID;
        string strUserName;
        string strFirstName;
        string strLastName;
        int intIsSystemAdmin;
        int intAgreedToMSA;
        SqlDataReader objDataReader;
        #endregion

        #region Public Members
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }
        public string UserName
        {
            get { return strUserName; }
            set { strUserName = value; }
        }
        public string FirstName
        {
            get { return strFirstName; }
        }
        public string LastName
        {
            get { return strLastName; }
            set { strLastName = value; }
        }
        /// <summary>
        /// 1 for a system administrator, who may open the administration pages.
        /// </summary>
        public int IsSystemAdmin
        {
            get { return intIsSystemAdmin; }
        }
        /// <summary>
        /// 1 once the user has agreed to the agreement on msa.aspx.
        /// </summary>
        public int AgreedToMSA
        {
            get { return intAgreedToMSA; }
        }

        /// <summary>
        /// Looks up UserName with the password given through UserLogin; true and the fields filled
        /// when they match.
        /// </summary>
        public bool Login(SqlConnection dbcConn1, DBAccess objDBAccess, string strPassword)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserLogin";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@UserName", System.Data.SqlDbType.NVarChar, 50).Value = strUserName;
            sqlCommand.Parameters.Add("@Password", System.Data.SqlDbType.NVarChar, 50).Value = strPassword;
            sqlCommand.Connection = dbcConn1;

            objDataReader = objDBAccess.GetDataReader(sqlCommand, objDataReader);
            return this.PopulateDataFields();
        }

        /// <summary>
        /// Loads the user of UserID through UserGetData; false when there is none.
        /// </summary>
        public bool GetData(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserGetData";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4).Value = intUserID;
            sqlCommand.Connection = dbcConn1;

            objDataReader = objDBAccess.GetDataReader(sqlCommand, objDataReader);
            return this.PopulateDataFields();
        }

        /// <summary>
        /// Sets the password of UserID and keeps it in the password history; returns the
        /// procedure's return code, 0 for success.
        /// </summary>
        public int ChangePassword(SqlConnection dbcConn1, DBAccess objDBAccess, string strPassword)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserChangePassword";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4).Value = intUserID;
            sqlCommand.Parameters.Add("@Password", System.Data.SqlDbType.NVarChar, 50).Value = strPassword;
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// True when the password is one of the last passwords of UserID.
        /// </summary>
        public bool IsPasswordInHistory(SqlConnection dbcConn1, DBAccess objDBAccess, string strPassword)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserIsPasswordInHistory";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4).Value = intUserID;
            sqlCommand.Parameters.Add("@Password", System.Data.SqlDbType.NVarChar, 50).Value = strPassword;
            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetScalarInt(sqlCommand) > 0;
        }

        /// <summary>
        /// Records that UserID has agreed to the agreement; returns the procedure's return code.
        /// </summary>
        public int AgreeToMSA(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserAgreeToMSA";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4).Value = intUserID;
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            intAgreedToMSA = 1;
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Records a sign-in as UserName now, succeeded or failed, for the sign-in report; returns
        /// the procedure's return code.
        /// </summary>
        public int AddLogin(SqlConnection dbcConn1, DBAccess objDBAccess, bool blnSucceeded)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserAddLogin";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@UserName", System.Data.SqlDbType.NVarChar, 50).Value = strUserName;
            sqlCommand.Parameters.Add("@LoginStatus", System.Data.SqlDbType.Int, 4).Value = blnSucceeded ? 1 : 0;
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Adds a user of UserName and LastName, who has no password until an administrator sets
        /// one; returns 0 and UserID is the new user's, or 1 when the user name is taken.
        /// </summary>
        public int Add(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserAdd";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4).Value = System.DBNull.Value;
            sqlCommand.Parameters["@UserID"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@UserName", System.Data.SqlDbType.NVarChar, 50).Value = strUserName;
            sqlCommand.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 50).Value = strLastName;
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            if ((int)sqlCommand.Parameters["@RETURN_VALUE"].Value == 0)
                intUserID = (int)sqlCommand.Parameters["@UserID"].Value;
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// True when UserID is a user who is not deleted.
        /// </summary>
        public bool CanDelete(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserCanDelete";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4).Value = intUserID;
            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetScalarInt(sqlCommand) > 0;
        }

        /// <summary>
        /// Flags UserID deleted, so the user no longer signs in, and takes the user out of their
        /// user groups and access rows; returns the procedure's return code, 0 for success.
        /// </summary>
        public int Delete(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserDelete";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4).Value = intUserID;
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// The e-mail address of UserID, where the reports the user asks for by e-mail go; "" when
        /// there is none.
        /// </summary>
        public string GetEmailAddress(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserGetEmailAddress";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@UserID", System.Data.SqlDbType.Int, 4).Value = intUserID;
            sqlCommand.Connection = dbcConn1;

            return System.Convert.ToString(sqlCommand.ExecuteScalar());
        }
        #endregion

        #region Private Methods
        private bool PopulateDataFields()
        {
            bool boolFound = objDataReader.Read();
            if (boolFound)
            {
                intUserID = (int)objDataReader["UserID"];
                strUserName = (string)objDataReader["UserName"];
                strFirstName = (string)objDataReader["FirstName"];
                strLastName = (string)objDataReader["LastName"];
                intIsSystemAdmin = (int)objDataReader["IsSystemAdmin"];
                intAgreedToMSA = (int)objDataReader["AgreedToMSA"];
            }
            objDataReader.Close();
            return boolFound;
        }
        #endregion
    }
}
