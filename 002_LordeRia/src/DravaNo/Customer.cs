/*
 * Keeps one customer's contact and classification values in memory and writes them to the database
 * through stored procedures. Each call runs on a connection and DBAccess that the caller supplies.
 * Callers set the properties and open the connection, then call Add. Add sends every field, copies
 * whatever the procedure hands back into the same fields, and stores the new customer ID in the
 * ASP.NET session. AddInteraction reuses the organization, individual and added-by values already
 * held, so it belongs after those are set or after Add has refreshed them. IsEmailAddressUnique
 * sends only the business email, and all three methods return the procedure's RETURN status, whose
 * meaning the procedures define.
 */
using System.Data.SqlClient;
using System.Web;

namespace DravaNo
{
    /// <summary>
    /// The properties are plain storage with no checks or trimming, so length limits apply only
    /// when the values are sent as sized parameters.
    /// </summary>
    public class Customer
    {
        #region Declarations
        /// <summary>
        /// Int fields start at 0 and are always sent as numbers, never NULL, so an ID the caller
        /// never set reaches the procedure as 0.
        /// </summary>
        int intIndividualID;
        int intOrganizationID;
        int intEntityID;
        int intAddedBy;
        int intCategoryID;
        int intCustomClientSelectField1;
        int intCustomClientSelectField2;
        int intCustomClientSelectField3;
        int intCustomClientSelectField4;
        int intCustomClientSelectField5;
        int intCustomClientSelectField6;
        /// <summary>
        /// String fields start as null; after Add they hold the text the procedure returned, which
        /// may differ from what the caller set.
        /// </summary>
        string strFirstName;
        string strLastName;
        string strAddress1;
        string strAddress2;
        string strCity;
        string strState;
        string strPostalCode;
        string strBusinessEmail;
        string strBusinessPhone;
        string strCompanyName;
        string strCustomClientField5;
        #endregion

        #region Public Members
        /// <summary>
        /// Gets or sets the organization ID.
        /// </summary>
        /// <value>The organization ID.</value>
        public int OrganizationID
        {
            get { return intOrganizationID; }
            set { intOrganizationID = value; }
        }

        /// <summary>
        /// Gets or sets the individual ID.
        /// </summary>
        /// <value>The individual ID.</value>
        public int IndividualID
        {
            get { return intIndividualID; }
            set { intIndividualID = value; }
        }

        /// <summary>
        /// Gets or sets the added by.
        /// </summary>
        /// <value>The added by.</value>
        public int AddedBy
        {
            get { return intAddedBy; }
            set { intAddedBy = value; }
        }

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
        /// Gets or sets the category ID.
        /// </summary>
        /// <value>The category ID.</value>
        public int CategoryID
        {
            get { return intCategoryID; }
            set { intCategoryID = value; }
        }
        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName
        {
            get { return strFirstName; }
            set { strFirstName = value; }
        }
        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName
        {
            get { return strLastName; }
            set { strLastName = value; }
        }
        /// <summary>
        /// Gets or sets the address1.
        /// </summary>
        /// <value>The address1.</value>
        public string Address1
        {
            get { return strAddress1; }
            set { strAddress1 = value; }
        }
        /// <summary>
        /// Gets or sets the address2.
        /// </summary>
        /// <value>The address2.</value>
        public string Address2
        {
            get { return strAddress2; }
            set { strAddress2 = value; }
        }
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public string City
        {
            get { return strCity; }
            set { strCity = value; }
        }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public string State
        {
            get { return strState; }
            set { strState = value; }
        }
        /// <summary>
        /// Gets or sets the postal code.
        /// </summary>
        /// <value>The postal code.</value>
        public string PostalCode
        {
            get { return strPostalCode; }
            set { strPostalCode = value; }
        }

        /// <summary>
        /// Gets or sets the business email.
        /// </summary>
        /// <value>The business email.</value>
        public string BusinessEmail
        {
            get { return strBusinessEmail; }
            set { strBusinessEmail = value; }
        }

        /// <summary>
        /// Gets or sets the business phone.
        /// </summary>
        /// <value>The business phone.</value>
        public string BusinessPhone
        {
            get { return strBusinessPhone; }
            set { strBusinessPhone = value; }
        }

        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        /// <value>The name of the company.</value>
        public string CompanyName
        {
            get { return strCompanyName; }
            set { strCompanyName = value; }
        }

        /// <summary>
        /// Gets or sets the custom client select field1.
        /// </summary>
        /// <value>The custom client select field1.</value>
        public int CustomClientSelectField1
        {
            get { return intCustomClientSelectField1; }
            set { intCustomClientSelectField1 = value; }
        }
        /// <summary>
        /// Gets or sets the custom client select field2.
        /// </summary>
        /// <value>The custom client select field2.</value>
        public int CustomClientSelectField2
        {
            get { return intCustomClientSelectField2; }
            set { intCustomClientSelectField2 = value; }
        }
        /// <summary>
        /// Gets or sets the custom client select field3.
        /// </summary>
        /// <value>The custom client select field3.</value>
        public int CustomClientSelectField3
        {
            get { return intCustomClientSelectField3; }
            set { intCustomClientSelectField3 = value; }
        }
        /// <summary>
        /// Gets or sets the custom client select field4.
        /// </summary>
        /// <value>The custom client select field4.</value>
        public int CustomClientSelectField4
        {
            get { return intCustomClientSelectField4; }
            set { intCustomClientSelectField4 = value; }
        }
        /// <summary>
        /// Gets or sets the custom client select field5.
        /// </summary>
        /// <value>The custom client select field5.</value>
        public int CustomClientSelectField5
        {
            get { return intCustomClientSelectField5; }
            set { intCustomClientSelectField5 = value; }
        }
        /// <summary>
        /// Gets or sets the custom client select field6.
        /// </summary>
        /// <value>The custom client select field6.</value>
        public int CustomClientSelectField6
        {
            get { return intCustomClientSelectField6; }
            set { intCustomClientSelectField6 = value; }
        }

        /// <summary>
        /// Gets or sets the custom client field5.
        /// </summary>
        /// <value>The custom client field5.</value>
        public string CustomClientField5
        {
            get { return strCustomClientField5; }
            set { strCustomClientField5 = value; }
        }
        /// <summary>
        /// Adds this instance.
        /// </summary>
        /// <param name="dbcConn1">The CONN1.</param>
        /// <param name="objDBAccess">The obj DB access.</param>
        /// <returns></returns>
        public int Add(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            // A fresh command is built on each call and carries no transaction, so SqlClient will
            // refuse to run it on a connection that has a pending local transaction.
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "CustomClientAdd";
            // With StoredProcedure, CommandText is the procedure name and SqlClient passes
            // parameters by name, so the order of the Add calls below need not match the
            // procedure's declaration.
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            // ReturnValue captures the procedure's RETURN status, which SQL Server reports as 0
            // when the procedure ends without an explicit RETURN; the size has no effect on a
            // fixed-size int.
            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            // Output only: nothing is sent, so the procedure must assign @CustomerID, because the
            // cast after the call reads it unconditionally.
            sqlCommand.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@CustomerID"].Direction = System.Data.ParameterDirection.Output;
            // Every field parameter is declared InputOutput. Each value set below is sent, and
            // whatever the procedure leaves in the parameter is copied back into the matching field
            // after the call.
            sqlCommand.Parameters.Add("@OrganizationID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@OrganizationID"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@IndividualID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@IndividualID"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@EntityID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@EntityID"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@AddedBy", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@AddedBy"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@CategoryID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@CategoryID"].Direction = System.Data.ParameterDirection.InputOutput;
            // The NVarChar size caps what is sent: a 120-character first name reaches the
            // procedure as its first 100 characters. The same size bounds the text that can come
            // back in an InputOutput parameter.
            sqlCommand.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, 100);
            sqlCommand.Parameters["@FirstName"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 100);
            sqlCommand.Parameters["@LastName"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@Address1", System.Data.SqlDbType.NVarChar, 50);
            sqlCommand.Parameters["@Address1"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@Address2", System.Data.SqlDbType.NVarChar, 50);
            sqlCommand.Parameters["@Address2"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@City", System.Data.SqlDbType.NVarChar, 30);
            sqlCommand.Parameters["@City"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@State", System.Data.SqlDbType.NVarChar, 30);
            sqlCommand.Parameters["@State"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@PostalCode", System.Data.SqlDbType.NVarChar, 10);
            sqlCommand.Parameters["@PostalCode"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@BusinessEmail", System.Data.SqlDbType.NVarChar, 255);
            sqlCommand.Parameters["@BusinessEmail"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@BusinessPhone", System.Data.SqlDbType.NVarChar, 30);
            sqlCommand.Parameters["@BusinessPhone"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@CompanyName", System.Data.SqlDbType.NVarChar, 100);
            sqlCommand.Parameters["@CompanyName"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@CustomClientSelectField1", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@CustomClientSelectField1"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@CustomClientSelectField2", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@CustomClientSelectField2"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@CustomClientSelectField3", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@CustomClientSelectField3"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@CustomClientSelectField4", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@CustomClientSelectField4"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@CustomClientSelectField5", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@CustomClientSelectField5"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@CustomClientSelectField6", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@CustomClientSelectField6"].Direction = System.Data.ParameterDirection.InputOutput;
            // Each field appears in three places that must stay in step: its declaration here, its
            // value below and its read-back after the call. The collection's string indexer throws
            // IndexOutOfRangeException for a name that was never added.
            sqlCommand.Parameters.Add("@CustomClientField5", System.Data.SqlDbType.NVarChar, 50);
            sqlCommand.Parameters["@CustomClientField5"].Direction = System.Data.ParameterDirection.InputOutput;

            // Values are assigned only after every parameter exists, because indexing by a name
            // that has not yet been added throws.
            sqlCommand.Parameters["@OrganizationID"].Value = intOrganizationID;
            sqlCommand.Parameters["@IndividualID"].Value = intIndividualID;
            sqlCommand.Parameters["@EntityID"].Value = intEntityID;
            sqlCommand.Parameters["@AddedBy"].Value = intAddedBy;
            sqlCommand.Parameters["@CategoryID"].Value = intCategoryID;
            sqlCommand.Parameters["@FirstName"].Value = strFirstName;
            sqlCommand.Parameters["@LastName"].Value = strLastName;
            sqlCommand.Parameters["@Address1"].Value = strAddress1;
            sqlCommand.Parameters["@Address2"].Value = strAddress2;
            sqlCommand.Parameters["@City"].Value = strCity;
            sqlCommand.Parameters["@State"].Value = strState;
            sqlCommand.Parameters["@PostalCode"].Value = strPostalCode;
            sqlCommand.Parameters["@BusinessEmail"].Value = strBusinessEmail;
            sqlCommand.Parameters["@BusinessPhone"].Value = strBusinessPhone;
            sqlCommand.Parameters["@CompanyName"].Value = strCompanyName;
            sqlCommand.Parameters["@CustomClientSelectField1"].Value = intCustomClientSelectField1;
            sqlCommand.Parameters["@CustomClientSelectField2"].Value = intCustomClientSelectField2;
            sqlCommand.Parameters["@CustomClientSelectField3"].Value = intCustomClientSelectField3;
            sqlCommand.Parameters["@CustomClientSelectField4"].Value = intCustomClientSelectField4;
            sqlCommand.Parameters["@CustomClientSelectField5"].Value = intCustomClientSelectField5;
            sqlCommand.Parameters["@CustomClientSelectField6"].Value = intCustomClientSelectField6;
            sqlCommand.Parameters["@CustomClientField5"].Value = strCustomClientField5;

            // The caller's connection must already be open, since ExecuteInsertUpdateDeleteSP
            // calls ExecuteNonQuery directly and neither opens nor closes it.
            sqlCommand.Connection = dbcConn1;

            // An error raised inside the procedure surfaces here as a SqlException, before any
            // field is overwritten, so the object keeps the caller's values.
            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);

            // These int casts throw InvalidCastException if the procedure returns NULL for a
            // parameter; a text field the procedure returns NULL for, such as an unset one, is
            // read back as null.
            int intCustomerID = (int)sqlCommand.Parameters["@CustomerID"].Value;
            // Fields are overwritten one by one in the order they were sent. If a later int
            // parameter comes back NULL, the earlier fields are already replaced and the later
            // ones are not.
            intOrganizationID = (int)sqlCommand.Parameters["@OrganizationID"].Value;
            intIndividualID = (int)sqlCommand.Parameters["@IndividualID"].Value;
            intEntityID = (int)sqlCommand.Parameters["@EntityID"].Value;
            intAddedBy = (int)sqlCommand.Parameters["@AddedBy"].Value;
            intCategoryID = (int)sqlCommand.Parameters["@CategoryID"].Value;
            // The as-string cast turns DBNull into null instead of throwing, so text fields never
            // stop the copy-back.
            strFirstName = sqlCommand.Parameters["@FirstName"].Value as string;
            strLastName = sqlCommand.Parameters["@LastName"].Value as string;
            strAddress1 = sqlCommand.Parameters["@Address1"].Value as string;
            strAddress2 = sqlCommand.Parameters["@Address2"].Value as string;
            strCity = sqlCommand.Parameters["@City"].Value as string;
            strState = sqlCommand.Parameters["@State"].Value as string;
            strPostalCode = sqlCommand.Parameters["@PostalCode"].Value as string;
            strBusinessEmail = sqlCommand.Parameters["@BusinessEmail"].Value as string;
            strBusinessPhone = sqlCommand.Parameters["@BusinessPhone"].Value as string;
            strCompanyName = sqlCommand.Parameters["@CompanyName"].Value as string;
            intCustomClientSelectField1 = (int)sqlCommand.Parameters["@CustomClientSelectField1"].Value;
            intCustomClientSelectField2 = (int)sqlCommand.Parameters["@CustomClientSelectField2"].Value;
            intCustomClientSelectField3 = (int)sqlCommand.Parameters["@CustomClientSelectField3"].Value;
            intCustomClientSelectField4 = (int)sqlCommand.Parameters["@CustomClientSelectField4"].Value;
            intCustomClientSelectField5 = (int)sqlCommand.Parameters["@CustomClientSelectField5"].Value;
            intCustomClientSelectField6 = (int)sqlCommand.Parameters["@CustomClientSelectField6"].Value;
            strCustomClientField5 = sqlCommand.Parameters["@CustomClientField5"].Value as string;
            // The new ID goes only into session state under this key and into no field of this
            // object. The line needs a live ASP.NET request with session enabled, since
            // HttpContext.Current is null outside one. Because it runs after every cast, a failed
            // cast leaves the earlier session value in place even though the procedure has already
            // run.
            HttpContext.Current.Session["currentCustomerID"] = intCustomerID;

            // This returns the RETURN status, not the new ID: a procedure that ends with RETURN 0
            // makes Add return 0, and the ID is found only in the session.
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }

        /// <summary>
        /// Records an interaction against the organization, individual and added-by values this
        /// object currently holds, with a summary and note supplied on each call. Set those three
        /// fields, or run Add first. Like Add, it needs an open connection with no pending
        /// transaction and returns the procedure's RETURN status.
        /// </summary>
        public int AddInteraction(SqlConnection dbcConn1, DBAccess objDBAccess, string strSummary, string strNote)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "CustomClientInteractionAdd";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;
            sqlCommand.Parameters.Add("@OrganizationID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@OrganizationID"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@IndividualID", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@IndividualID"].Direction = System.Data.ParameterDirection.InputOutput;
            sqlCommand.Parameters.Add("@AddedBy", System.Data.SqlDbType.Int, 4);
            sqlCommand.Parameters["@AddedBy"].Direction = System.Data.ParameterDirection.InputOutput;
            // At most 200 characters are sent, so a longer summary reaches the procedure as its
            // first 200.
            sqlCommand.Parameters.Add("@Summary", System.Data.SqlDbType.NVarChar,200);
            sqlCommand.Parameters["@Summary"].Direction = System.Data.ParameterDirection.InputOutput;
            // A size of -1 makes this nvarchar(max), so the note is sent whole however long it is.
            sqlCommand.Parameters.Add("@Note", System.Data.SqlDbType.NVarChar,-1);
            sqlCommand.Parameters["@Note"].Direction = System.Data.ParameterDirection.InputOutput;

            sqlCommand.Parameters["@OrganizationID"].Value = intOrganizationID;
            sqlCommand.Parameters["@IndividualID"].Value = intIndividualID;
            sqlCommand.Parameters["@AddedBy"].Value = intAddedBy;
            sqlCommand.Parameters["@Summary"].Value = strSummary;
            sqlCommand.Parameters["@Note"].Value = strNote;

            sqlCommand.Connection = dbcConn1;

            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);

            // The procedure's values overwrite this object's three ID fields, so afterwards
            // OrganizationID, IndividualID and AddedBy report what the procedure returned. A NULL
            // in any of them throws InvalidCastException.
            intOrganizationID = (int)sqlCommand.Parameters["@OrganizationID"].Value;
            intIndividualID = (int)sqlCommand.Parameters["@IndividualID"].Value;
            intAddedBy = (int)sqlCommand.Parameters["@AddedBy"].Value;
            strSummary = sqlCommand.Parameters["@Summary"].Value as string;
            strNote = sqlCommand.Parameters["@Note"].Value as string;
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }
        #region Interaction Registration
        /// <summary>
        /// Sends only the business email and returns the procedure's RETURN status; which status
        /// means unique is decided by the procedure. No field of this object is changed.
        /// </summary>
        public int IsEmailAddressUnique(SqlConnection dbcConn1, DBAccess objDBAccess)
        {

            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "UserIsEmailAddressUnique";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;


            


            sqlCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int, 8);
            sqlCommand.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;

            sqlCommand.Parameters.Add("@EmailAddress", System.Data.SqlDbType.NVarChar, 255);
            sqlCommand.Parameters["@EmailAddress"].Direction = System.Data.ParameterDirection.InputOutput;

            // The value is read through the property, which returns the same field Add sends as
            // @BusinessEmail, so both calls work with the same text, cut to 255 characters.
            sqlCommand.Parameters["@EmailAddress"].Value = BusinessEmail;

            sqlCommand.Connection = dbcConn1;

            // Although this call only checks, it goes through ExecuteNonQuery, which still fills
            // the ReturnValue parameter, the only value read afterwards.
            objDBAccess.ExecuteInsertUpdateDeleteSP(sqlCommand);
            return (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
        }
        #endregion
        #endregion
    }
}
