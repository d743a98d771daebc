using System;
using System.Data.SqlClient;

namespace DravaNo
{
    /// <summary>
    /// Entity wraps one row of the entity table and its links to e-mail addresses, entity groups
    /// and users or user groups. Most calls key on EntityID, so set EntityID before using them.
    /// </summary>
    public class Entity
    {
        #region Declarations
        int intEntityID;
        string strEntityName1;
        string strEntityName2;
        string strExternalID;
        string strDescription;
        int intIsDeleted;
        DateTime dtDateEntered;
        DateTime dtDateLastModified;
        int intExpirationDays;
        int intEncryptFiles;
        decimal decMaxFileSize;
        decimal decMaxRequestSize;
        int intEncryptionKeySize;
        int intTotalItems;
        /// <summary>
        /// The reader is kept in a field and replaced on each reading call, so one Entity instance
        /// should not run two reading calls at once.
        /// </summary>
        SqlDataReader objDataReader;
        SqlTransaction objSqlTransaction;
        #endregion
        
        #region Public Members
        /// <summary>
        /// Gets or sets the entity ID.
        /// </summary>
        /// <value>The entity ID.</value>
        public int EntityID
        {
            get { return intEntityID; }
            set { intEntityID = value; }
        }
        /// <summary>
        /// Gets or sets the name of the entity1.
        /// </summary>
        /// <value>The name of the entity1.</value>
        public string EntityName1 
        {
            get { return strEntityName1; }
            set { strEntityName1 = value; }
        }
        /// <summary>
        /// Gets or sets the name of the entity2.
        /// </summary>
        /// <value>The name of the entity2.</value>
        public string EntityName2
        {
            get { return strEntityName2; }
            set { strEntityName2 = value; }
        }
        /// <summary>
        /// Gets or sets the external ID.
        /// </summary>
        /// <value>The external ID.</value>
        public string ExternalID
        {
            get { return strExternalID; }
            set { strExternalID = value; }
        }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }
        /// <summary>
        /// Gets or sets the is deleted.
        /// </summary>
        /// <value>The is deleted.</value>
        public int IsDeleted
        {
            get { return intIsDeleted; }
            set { intIsDeleted = value; }
        }
        /// <summary>
        /// Gets or sets the date entered.
        /// </summary>
        /// <value>The date entered.</value>
        public DateTime DateEntered
        {
            get { return dtDateEntered; }
            set { dtDateEntered = value; }
        }
        /// <summary>
        /// Gets or sets the date last modified.
        /// </summary>
        /// <value>The date last modified.</value>
        public DateTime DateLastModified
        {
            get { return dtDateLastModified; }
            set { dtDateLastModified = value; }
        }
        /// <summary>
        /// Gets or sets the expiration days.
        /// </summary>
        /// <value>The expiration days.</value>
        public int ExpirationDays
        {
            get { return intExpirationDays; }
            set { intExpirationDays = value; }
        }
        /// <summary>
        /// Gets or sets the encrypt files.
        /// </summary>
        /// <value>The encrypt files.</value>
        public int EncryptFiles
        {
            get { return intEncryptFiles; }
            set { intEncryptFiles = value; }
        }
        /// <summary>
        /// Gets or sets the size of the max file.
        /// </summary>
        /// <value>The size of the max file.</value>
        public decimal MaxFileSize
        {
            get { return decMaxFileSize; }
            set { decMaxFileSize = value; }
        }
        /// <summary>
        /// Gets or sets the size of the max request.
        /// </summary>
        /// <value>The size of the max request.</value>
        public decimal MaxRequestSize
        {
            get { return decMaxRequestSize; }
            set { decMaxRequestSize = value; }
        }
        /// <summary>
        /// Gets or sets the size of the encryption key.
        /// </summary>
        /// <value>The size of the encryption key.</value>
        public int EncryptionKeySize
        {
            get { return intEncryptionKeySize; }
            set { intEncryptionKeySize = value; }
        }
        /// <summary>
        /// Gets or sets the total items.
        /// </summary>
        /// <value>The total items.</value>
        public int TotalItems
        {
            get { return intTotalItems; }
            set { intTotalItems = value; }
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns></returns>
        public int GetData(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            // GetData loads one entity by EntityID through EntityGetData and always returns 0.
            // Failures surface only as exceptions.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetData";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            // @ReturnValue is an output parameter here, not a RETURN value, and it is never read
            // after the call.
            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@ReturnValue"].Value = 0;
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            
            sqlCommand.Connection = dbcConn1;

            // The reader handed back is stored in the field so PopulateDataFields can read it.
            objDataReader = objDBAccess.GetDataReader(sqlCommand, objDataReader);

            this.PopulateDataFields();

            return 0;
        }

        /// <summary>
        /// PopulateDataFields reads only the first row and closes the reader. TotalItems is not
        /// part of the row and keeps its previous value.
        /// </summary>
        private void PopulateDataFields()
        {
            // The result of Read is not checked. With no matching row, the column lookups below
            // throw InvalidOperationException.
            objDataReader.Read();
            // Every column is cast directly, so a NULL in any of them throws InvalidCastException.
            // ExternalID and Description must therefore be non-null in the row.
            intEntityID = (int)objDataReader["EntityID"];
            strEntityName1 = (string)objDataReader["EntityName1"];
            strEntityName2 = (string)objDataReader["EntityName2"];
            strExternalID = (string)objDataReader["ExternalID"];
            strDescription = (string)objDataReader["Description"];
            intIsDeleted = (int)objDataReader["IsDeleted"];
            dtDateEntered = (DateTime)objDataReader["DateEntered"];
            dtDateLastModified = (DateTime)objDataReader["DateLastModified"];
            intExpirationDays = (int)objDataReader["ExpirationDays"];
            intEncryptFiles = (int)objDataReader["EncryptFiles"];
            // The size columns must come back as SQL decimal or numeric; an int or bigint column
            // would fail this unboxing cast.
            decMaxFileSize = (decimal)objDataReader["MaxFileSize"];
            decMaxRequestSize = (decimal)objDataReader["MaxRequestSize"];
            intEncryptionKeySize = (int)objDataReader["EncryptionKeySize"];
            // The reader is closed only after every field is read. An exception above leaves it
            // open.
            objDataReader.Close();
        }
        /// <summary>
        /// Adds this instance.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns></returns>
        public int Add(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            // Add inserts a new entity from the current fields through EntityAdd. It stores the
            // new ID in EntityID and returns the procedure's return code.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityAdd";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            // @EntityID is output only. Any EntityID set before the call is replaced by the one
            // the procedure assigns.
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@EntityID"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@EntityName1", System.Data.SqlDbType.NVarChar, 150).Value = strEntityName1;
            sqlCommand.Parameters.Add("@EntityName2", System.Data.SqlDbType.NVarChar, 150).Value = strEntityName2;
            sqlCommand.Parameters.Add("@ExternalID", System.Data.SqlDbType.NVarChar, 50).Value = strExternalID;
            sqlCommand.Parameters.Add("@Description", System.Data.SqlDbType.NVarChar, 100).Value = strDescription;
            sqlCommand.Parameters.Add("@ExpirationDays", System.Data.SqlDbType.Int, 4).Value = intExpirationDays;
            sqlCommand.Parameters.Add("@EncryptFiles", System.Data.SqlDbType.Int, 4).Value = intEncryptFiles;
            // A Decimal parameter given a size but no precision or scale takes them from the value
            // sent.
            sqlCommand.Parameters.Add("@MaxFileSize", System.Data.SqlDbType.Decimal, 9).Value = decMaxFileSize;
            sqlCommand.Parameters.Add("@MaxRequestSize", System.Data.SqlDbType.Decimal, 9).Value = decMaxRequestSize;
            sqlCommand.Parameters.Add("@EncryptionKeySize", System.Data.SqlDbType.Int, 4).Value = intEncryptionKeySize;

            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);

            // @EntityID stays NULL when the procedure refuses the insert; its return code says why.
            if (sqlCommand.Parameters["@EntityID"].Value != DBNull.Value)
                intEntityID = (int)sqlCommand.Parameters["@EntityID"].Value;

            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns></returns>
        public int Update(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            // Update writes every editable field back for the current EntityID through
            // EntityUpdate. Fields not loaded first, for example by GetData, are sent with their
            // default values.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityUpdate";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            sqlCommand.Parameters.Add("@EntityName1", System.Data.SqlDbType.NVarChar, 150).Value = strEntityName1;
            sqlCommand.Parameters.Add("@EntityName2", System.Data.SqlDbType.NVarChar, 150).Value = strEntityName2;
            sqlCommand.Parameters.Add("@ExternalID", System.Data.SqlDbType.NVarChar, 50).Value = strExternalID;
            sqlCommand.Parameters.Add("@Description", System.Data.SqlDbType.NVarChar, 100).Value = strDescription;
            sqlCommand.Parameters.Add("@ExpirationDays", System.Data.SqlDbType.Int, 4).Value = intExpirationDays;
            sqlCommand.Parameters.Add("@EncryptFiles", System.Data.SqlDbType.Int, 4).Value = intEncryptFiles;
            sqlCommand.Parameters.Add("@MaxFileSize", System.Data.SqlDbType.Decimal, 9).Value = decMaxFileSize;
            sqlCommand.Parameters.Add("@MaxRequestSize", System.Data.SqlDbType.Decimal, 9).Value = decMaxRequestSize;
            sqlCommand.Parameters.Add("@EncryptionKeySize", System.Data.SqlDbType.Int, 4).Value = intEncryptionKeySize;

            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);

            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }
        /// <summary>
        /// Determines whether this instance can delete.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can delete; otherwise, <c>false</c>.
        /// </returns>
        public bool CanDelete(SqlConnection dbcConn1, DBAccess objDBAccess)
        {

            // CanDelete always returns true and does not use its arguments.
            return true;
        }

        /// <summary>
        /// Deletes the specified DBC conn1.
        /// </summary>
        /// <param name="dbcConn1">The DBC conn1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns></returns>
        public int Delete(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            // Delete removes or flags the entity with the current EntityID through EntityDelete
            // and returns the procedure's return code.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityDelete";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;

            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);

            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtEntities">The dt entities.</param>
        /// <param name="intStartRowIndex">Start index of the int.</param>
        /// <param name="intMaximumRows">The int maximum rows.</param>
        /// <param name="strOrderByDirection">The STR order by direction.</param>
        /// <returns></returns>
        public System.Data.DataTable GetList(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtEntities, bool boolUseBothFields, int intStartRowIndex, int intMaximumRows, string strOrderByDirection)
        {
            // This paged overload fills the DataTable from EntityGetList. The table is also sent
            // as the TMP_EntityList table-valued parameter.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetList";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            // StartRowIndex and RowsPerPage are passed as given. Paging arithmetic, and what a
            // zero page size means, belong to the procedure.
            sqlCommand.Parameters.Add("@StartRowIndex", System.Data.SqlDbType.Int, 4).Value = intStartRowIndex;
            sqlCommand.Parameters.Add("@RowsPerPage", System.Data.SqlDbType.Int, 4).Value = intMaximumRows;
            sqlCommand.Parameters.Add("@OrderByDirection", System.Data.SqlDbType.NVarChar, 20).Value = strOrderByDirection;
            // The flag is sent as an int, so true becomes 1 and false becomes 0.
            sqlCommand.Parameters.Add("@UseBothFields", System.Data.SqlDbType.Int, 4).Value = (boolUseBothFields) ? 1 : 0;
            // A Structured parameter needs TypeName to match a user-defined table type on the
            // server, and the DataTable's columns must match that type in order and type.
            sqlCommand.Parameters.Add("@TMP_EntityList", System.Data.SqlDbType.Structured).Value = dtEntities;
            sqlCommand.Parameters["@TMP_EntityList"].TypeName = "TMP_EntityList";
            sqlCommand.Connection = dbcConn1;

            // The same DataTable is passed as both the TVP input and the target to fill.
            return objDBAccess.GetDataTable(sqlCommand, dtEntities);
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns></returns>
        public string[] GetList(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            // This overload calls EntityGetList with only @ReturnValue and returns the Description
            // column of each row.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetList";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;

            sqlCommand.Connection = dbcConn1;

            objDataReader = objDBAccess.GetDataReader(sqlCommand, objDataReader);

            // The array always has 100000 slots. Rows fill it from index 0 and unused slots stay
            // null, so callers must stop at the first null. A 100001st row throws
            // IndexOutOfRangeException.
            string[] strEntityList = new String[100000];

            int intI = 0;

            while (objDataReader.Read())
            {
                // A NULL Description throws InvalidCastException here.
                strEntityList[intI] = (string)objDataReader["Description"];
                intI = intI + 1;
            }

            // The reader is closed only after the loop finishes. An exception inside the loop
            // leaves it open.
            objDataReader.Close();

            return strEntityList;
        }

        /// <summary>
        /// Gets the list count.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns></returns>
        public int GetListCount(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            // Returns the entity count from EntityGetListCount through GetScalarInt. The
            // RETURN_VALUE parameter declared here is never read.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetListCount";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;

            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetScalarInt(sqlCommand);
        }
        

        /// <summary>
        /// Gets the entity group list.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtEntityGroups">The dt entity groups.</param>
        /// <param name="intStartRowIndex">Start index of the int.</param>
        /// <param name="intMaximumRows">The int maximum rows.</param>
        /// <param name="strOrderByDirection">The STR order by direction.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public System.Data.DataTable GetEntityGroupList(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtEntityGroups, int intStartRowIndex, int intMaximumRows, string strOrderByDirection, string strEntityGroupName, string strQueryType)
        {
            // Pages through entity groups for the current EntityID. strQueryType is passed to the
            // procedure unchanged and selects which set it returns.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetEntityGroupList";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            sqlCommand.Parameters.Add("@StartRowIndex", System.Data.SqlDbType.Int, 4).Value = intStartRowIndex;
            sqlCommand.Parameters.Add("@RowsPerPage", System.Data.SqlDbType.Int, 4).Value = intMaximumRows;
            sqlCommand.Parameters.Add("@OrderByDirection", System.Data.SqlDbType.NVarChar, 20).Value = strOrderByDirection;
            // The group-name filter is capped at 50 characters by the declared size.
            sqlCommand.Parameters.Add("@EntityGroupName", System.Data.SqlDbType.NVarChar, 50).Value = strEntityGroupName;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;
            sqlCommand.Parameters.Add("@TMP_EntityGroup", System.Data.SqlDbType.Structured).Value = dtEntityGroups;
            sqlCommand.Parameters["@TMP_EntityGroup"].TypeName = "TMP_EntityGroup";
            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetDataTable(sqlCommand, dtEntityGroups);
        }

        /// <summary>
        /// Gets the entity group list.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public string[] GetEntityGroupList(SqlConnection dbcConn1, DBAccess objDBAccess, string strEntityGroupName, string strQueryType)
        {
            // This overload returns group names only, and it does not send @EntityID, unlike the
            // paged overload.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetEntityGroupList";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@EntityGroupName", System.Data.SqlDbType.NVarChar, 50).Value = strEntityGroupName;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;

            sqlCommand.Connection = dbcConn1;

            objDataReader = objDBAccess.GetDataReader(sqlCommand, objDataReader);

            // The same fixed 100000-slot, null-terminated result applies here as in GetList.
            string[] strEntityGroupList = new String[100000];

            int intI = 0;

            while (objDataReader.Read())
            {
                strEntityGroupList[intI] = (string)objDataReader["EntityGroupName"];
                intI = intI + 1;
            }

            objDataReader.Close();

            return strEntityGroupList;
        }

        /// <summary>
        /// Gets the entity group list count.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public int GetEntityGroupListCount(SqlConnection dbcConn1, DBAccess objDBAccess, string strQueryType)
        {
            // Counts entity groups for the current EntityID under the given query type.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetEntityGroupListCount";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;

            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetScalarInt(sqlCommand);
        }

        /// <summary>
        /// Gets the email addresses.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtEmailAddresses">The dt email addresses.</param>
        /// <param name="intStartRowIndex">Start index of the int.</param>
        /// <param name="intMaximumRows">The int maximum rows.</param>
        /// <param name="strOrderByDirection">The STR order by direction.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public System.Data.DataTable GetEmailAddresses(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtEmailAddresses, int intStartRowIndex, int intMaximumRows, string strOrderByDirection, string strEmailAddress, string strQueryType)
        {
            // Pages through e-mail addresses for the current EntityID. The DataTable goes out as
            // TMP_UEA and is filled with the result.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetEmailAddresses";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID; ;
            sqlCommand.Parameters.Add("@StartRowIndex", System.Data.SqlDbType.Int, 4).Value = intStartRowIndex;
            sqlCommand.Parameters.Add("@RowsPerPage", System.Data.SqlDbType.Int, 4).Value = intMaximumRows;
            sqlCommand.Parameters.Add("@OrderByDirection", System.Data.SqlDbType.NVarChar, 20).Value = strOrderByDirection;
            // The address filter is capped at 255 characters, the same size used for addresses
            // across this library.
            sqlCommand.Parameters.Add("@EmailAddress", System.Data.SqlDbType.NVarChar, 255).Value = strEmailAddress;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;
            sqlCommand.Parameters.Add("@TMP_UEA", System.Data.SqlDbType.Structured).Value = dtEmailAddresses;
            sqlCommand.Parameters["@TMP_UEA"].TypeName = "TMP_UEA";
            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetDataTable(sqlCommand, dtEmailAddresses);
        }

        /// <summary>
        /// Gets the email addresses.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public string[] GetEmailAddresses(SqlConnection dbcConn1, DBAccess objDBAccess, string strEmailAddress, string strQueryType)
        {
            // This overload returns the EmailAddress column only, in a fixed 100000-slot array
            // padded with nulls.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetEmailAddresses";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID; ;
            sqlCommand.Parameters.Add("@EmailAddress", System.Data.SqlDbType.NVarChar, 255).Value = strEmailAddress;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;


            sqlCommand.Connection = dbcConn1;

            objDataReader = objDBAccess.GetDataReader(sqlCommand, objDataReader);

            string[] strEmailAddresses = new String[100000];

            int intI = 0;

            while (objDataReader.Read())
            {
                strEmailAddresses[intI] = (string)objDataReader["EmailAddress"];
                intI = intI + 1;
            }

            objDataReader.Close();

            return strEmailAddresses;
        }

        /// <summary>
        /// Gets the email addresses count.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public int GetEmailAddressesCount(SqlConnection dbcConn1, DBAccess objDBAccess, string strQueryType)
        {
            // Counts e-mail addresses for the current EntityID under the given query type.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetEmailAddressesCount";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;

            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetScalarInt(sqlCommand);
        }



        /// <summary>
        /// Assigns the email addresses.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtEmailAddresses">The dt email addresses.</param>
        /// <returns></returns>
        public int AssignEmailAddresses(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtEmailAddresses)
        {
            // Links every address row in the TMP_UEA table to the current EntityID through
            // EntityAssignUsers, and returns the procedure's return code.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityAssignUsers";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;

            // The same TMP_UEA table type is used for both assigning and unassigning, so one
            // DataTable layout serves both.
            sqlCommand.Parameters.Add("@TMP_UEA", System.Data.SqlDbType.Structured).Value = dtEmailAddresses;
            sqlCommand.Parameters["@TMP_UEA"].TypeName = "TMP_UEA";
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }
        /// <summary>
        /// Adds the and assign email address.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="strEmailAddress">The STR email address.</param>
        /// <returns></returns>
        public int AddAndAssignEmailAddress(SqlConnection dbcConn1, DBAccess objDBAccess, string strEmailAddress)
        {
            // Adds one address and links it to the current EntityID in a single procedure call,
            // EntityAddAssignUsers.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityAddAssignUsers";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            sqlCommand.Parameters.Add("@EmailAddress", System.Data.SqlDbType.NVarChar, 255).Value = strEmailAddress;

            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }
        /// <summary>
        /// Unassigns the email addresses.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtEmailAddresses">The dt email addresses.</param>
        /// <returns></returns>
        public int UnassignEmailAddresses(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtEmailAddresses)
        {
            // Removes the links between the current EntityID and every address in the table
            // through EntityUnassignUsers.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityUnassignUsers";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;

            sqlCommand.Parameters.Add("@TMP_UEA", System.Data.SqlDbType.Structured).Value = dtEmailAddresses;
            sqlCommand.Parameters["@TMP_UEA"].TypeName = "TMP_UEA";
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }


        /// <summary>
        /// Gets the upload data.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtEntityList">The dt entity list.</param>
        /// <returns></returns>
        public System.Data.DataTable GetUploadData(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtEntityList)
        {
            // Fetches upload settings for the entities listed in the table. This call does not use
            // EntityID.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetUploadData";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@TMP_EntityList", System.Data.SqlDbType.Structured).Value = dtEntityList;
            sqlCommand.Parameters["@TMP_EntityList"].TypeName = "TMP_EntityList";
            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetDataTable(sqlCommand, dtEntityList);
        }

        /// <summary>
        /// Assigns to entity groups.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtEntityGroupsToBeAssigned">The dt entity groups to be assigned.</param>
        /// <returns></returns>
        public int AssignToEntityGroups(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtEntityGroupsToBeAssigned)
        {
            // Links the current EntityID to every group row in the TMP_EntityGroup table.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityAssignEntityGroups";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;

            sqlCommand.Parameters.Add("@TMP_EntityGroup", System.Data.SqlDbType.Structured).Value = dtEntityGroupsToBeAssigned;
            sqlCommand.Parameters["@TMP_EntityGroup"].TypeName = "TMP_EntityGroup";
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Unassigns from entity groups.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtEntityGroupsToBeUnassigned">The dt entity groups to be unassigned.</param>
        /// <returns></returns>
        public int UnassignFromEntityGroups(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtEntityGroupsToBeUnassigned)
        {
            // Removes the current EntityID from every group row in the TMP_EntityGroup table.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityUnassignEntityGroups";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;

            sqlCommand.Parameters.Add("@TMP_EntityGroup", System.Data.SqlDbType.Structured).Value = dtEntityGroupsToBeUnassigned;
            sqlCommand.Parameters["@TMP_EntityGroup"].TypeName = "TMP_EntityGroup";
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Unassigns the UUG access.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtUUGToBeUnassigned">The dt UUG to be unassigned.</param>
        /// <returns></returns>
        public int UnassignUUGAccess(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtUUGToBeUnassigned)
        {
            // Removes UUG access rows for the current EntityID as listed in the TMP_UUGList table.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityUnassignUUGAccess";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;

            sqlCommand.Parameters.Add("@TMP_UUGList", System.Data.SqlDbType.Structured).Value = dtUUGToBeUnassigned;
            sqlCommand.Parameters["@TMP_UUGList"].TypeName = "TMP_UUGList";
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Assigns the UUG access.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtUUGToBeAssigned">The dt UUG to be assigned.</param>
        /// <returns></returns>
        public int AssignUUGAccess(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtUUGToBeAssigned)
        {
            // Grants UUG access rows for the current EntityID as listed in the TMP_UUGList table.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityAssignUUGAccess";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;

            sqlCommand.Parameters.Add("@TMP_UUGList", System.Data.SqlDbType.Structured).Value = dtUUGToBeAssigned;
            sqlCommand.Parameters["@TMP_UUGList"].TypeName = "TMP_UUGList";
            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Gets the user and user group list.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="dtUUG">The dt UUG.</param>
        /// <param name="strLastName">Name of the STR last.</param>
        /// <param name="strFirstName">Name of the STR first.</param>
        /// <param name="intStartRowIndex">Start index of the int.</param>
        /// <param name="intMaximumRows">The int maximum rows.</param>
        /// <param name="strOrderByDirection">The STR order by direction.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public System.Data.DataTable GetUserAndUserGroupList(SqlConnection dbcConn1, DBAccess objDBAccess, System.Data.DataTable dtUUG, string strLastName, string strFirstName, int intStartRowIndex, int intMaximumRows, string strOrderByDirection, string strQueryType)
        {
            // Pages through users and user groups for the current EntityID, filtered by last and
            // first name.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetUserAndUserGroupList";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            // The name filters are capped at 30 characters each by the declared size.
            sqlCommand.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 30).Value = strLastName;
            sqlCommand.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, 30).Value = strFirstName;
            sqlCommand.Parameters.Add("@StartRowIndex", System.Data.SqlDbType.Int, 4).Value = intStartRowIndex;
            sqlCommand.Parameters.Add("@RowsPerPage", System.Data.SqlDbType.Int, 4).Value = intMaximumRows;
            sqlCommand.Parameters.Add("@OrderByDirection", System.Data.SqlDbType.NVarChar, 20).Value = strOrderByDirection;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;
            sqlCommand.Parameters.Add("@TMP_UUG", System.Data.SqlDbType.Structured).Value = dtUUG;
            sqlCommand.Parameters["@TMP_UUG"].TypeName = "TMP_UUG";
            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetDataTable(sqlCommand, dtUUG);
        }

        /// <summary>
        /// Gets the user and user group list.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="strLastName">Name of the STR last.</param>
        /// <param name="strFirstName">Name of the STR first.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public string[] GetUserAndUserGroupList(SqlConnection dbcConn1, DBAccess objDBAccess, string strLastName, string strFirstName, string strQueryType)
        {
            // This overload returns only the Name column, in a fixed 100000-slot array padded with
            // nulls.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetUserAndUserGroupList";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.Output;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            sqlCommand.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 30).Value = strLastName;
            sqlCommand.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, 30).Value = strFirstName;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;

            sqlCommand.Connection = dbcConn1;

            objDataReader = objDBAccess.GetDataReader(sqlCommand, objDataReader);

            string[] strUUGList = new String[100000];

            int intI = 0;

            while (objDataReader.Read())
            {
                strUUGList[intI] = (string)objDataReader["Name"];
                intI = intI + 1;
            }

            objDataReader.Close();

            return strUUGList;
        }

        /// <summary>
        /// Gets the user and user group list count.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <param name="strQueryType">Type of the STR query.</param>
        /// <returns></returns>
        public int GetUserAndUserGroupListCount(SqlConnection dbcConn1, DBAccess objDBAccess, string strQueryType)
        {
            // Counts users and user groups for the current EntityID under the given query type.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "EntityGetUserAndUserGroupListCount";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4).Value = intEntityID;
            sqlCommand.Parameters.Add("@QueryType", System.Data.SqlDbType.NVarChar, 20).Value = strQueryType;

            sqlCommand.Connection = dbcConn1;

            return objDBAccess.GetScalarInt(sqlCommand);
        }
        #endregion
    }
}
