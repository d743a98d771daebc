/*
 * Reads and writes one entity group record and its links to entities, email addresses and user or
 * user-group access, all through named stored procedures run by a DBAccess helper on a connection
 * the caller opens and supplies. A caller sets EntityGroupID, and for writes the name and
 * description, on an instance and then calls a method. GetData fills the fields from the first
 * returned row. The list methods either append rows to a DataTable the caller passes in or build a
 * string array of names, and the Count methods return a count column from the same procedures.
 * Add, Update, Delete and AddAndAssignEmailAddress each begin a Serializable transaction and keep
 * it in the dbtSQLTrans1 field, which CanDelete, UnassignUUGAccess and AssignUUGAccess pass on
 * instead of starting their own; status travels in the shared intReturnCode field, and caught
 * errors are rethrown as plain Exception carrying only the original message.
 */
using DravaNo;
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace LordeRia
{
    /// <summary>
    /// Each instance keeps its data fields together with one shared reader, transaction and status
    /// code, so two calls running on the same instance at once would overwrite each other's reader,
    /// transaction and code. Methods take the group ID and name from the instance, not from
    /// arguments.
    /// </summary>
    public class EntityGroup
    {
        /// <summary>
        /// 0 means not set. Many methods throw with code 8000 before reaching the database when it
        /// is 0, but the string-array lookups and the user list methods send it to the procedure
        /// unchecked.
        /// </summary>
        int intEntityGroupID;
        /// <summary>
        /// A single space, rather than null or an empty string, is the "no name" marker that Add,
        /// IsEntityGroupNameUnique and Delete test for. CanDelete writes that marker into this
        /// field.
        /// </summary>
        string strEntityGroupName;
        string strDescription;
        /// <summary>
        /// Set by GetData from the isDeleted column, converted to an int.
        /// </summary>
        int intIsDeleted;
        DateTime dateEntered;        
        DateTime dateLastModified;
        int intTotalEntities;
        int intTotalItems;

        #region error handling variables             
        /// <summary>
        /// Reader shared by the read methods. Each one assigns it and closes it on the normal path
        /// before returning, and the catch blocks close it when it is still open.
        /// </summary>
        SqlDataReader dbrReader1;
        /// <summary>
        /// Holds the transaction most recently begun by Add, Update, Delete or
        /// AddAndAssignEmailAddress, and stays null until one of those has run with an open
        /// connection. CanDelete, UnassignUUGAccess and AssignUUGAccess hand this field on as it
        /// stands.
        /// </summary>
        SqlTransaction dbtSQLTrans1;
        /// <summary>
        /// Status code shared across calls. Write methods return it. Read methods set it only to
        /// steer their own flow, and their finally blocks put it back to 0.
        /// </summary>
        int intReturnCode;
        #endregion error handling variables		

        #region data members		
        public int EntityGroupID
        {
            get { return intEntityGroupID; }
            set { intEntityGroupID = value; }
        }
        public string EntityGroupName
        {
            get { return strEntityGroupName; }
            set { strEntityGroupName = value; }
        }
        public string Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }
        public int IsDeleted
        {
            get { return intIsDeleted; }
            set { intIsDeleted = value; }
        }
        public DateTime DateEntered
        {
            get { return dateEntered; }
            set { dateEntered = value; }
        }
        public DateTime DateLastModified
        {
            get { return dateLastModified; }
            set { dateLastModified = value; }
        }
        public int TotalEntities
        {
            get { return intTotalEntities; }
            set { intTotalEntities = value; }
        }
        public int TotalItems
        {
            get { return intTotalItems; }
            set { intTotalItems = value; }
        }
        #endregion data members		

        /// <summary>
        /// Loads the name, description, deletion flag and both dates for intEntityGroupID from the
        /// first row of usp_GetEntityGroups, ignores any later rows, and returns the status code.
        /// For example, an ID of 0 stores 8000 and throws "Error in Reading EntityGroup Info:
        /// EntityGroupID is null , ", while an open connection with a matching row returns 0.
        /// </summary>
        public int GetData(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;

            // With a connection that is not open, nothing runs and the method returns
            // intReturnCode as the previous call left it.
            if (dbcConn1.State == ConnectionState.Open)
            {
                //Reinitialize error flag because code block uses sql transactions							
                intReturnCode = 0;

                try
                {
                    sqlCmd = "usp_GetEntityGroups";
                    sqlParams1 = new SqlParameter[1];

                    #region parameter validation

                    // The check throws SystemException, so the catch below takes it, keeps 8000
                    // and wraps the message.
                    if (intEntityGroupID == 0)
                    {
                        intReturnCode = 8000;
                        throw new SystemException("EntityGroupID is null");
                    }

                    #endregion parameter validation
                                                            
                    sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                    // Only the ID is sent here. The list and count calls to the same procedure
                    // also send @intIsDeleted and @strSortColumn.
                    dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);

                    //Get the first record if there is one
                    if (dbrReader1.Read())
                    {
                        // ToString turns a DBNull name or description into an empty string.
                        // Convert.ToInt32 and Convert.ToDateTime throw InvalidCastException on
                        // DBNull, which sends control to the catch with code 8100.
                        strEntityGroupName = dbrReader1["strEntityGroupName"].ToString();
                        strDescription = dbrReader1["strDescription"].ToString();
                        intIsDeleted = Convert.ToInt32(dbrReader1["isDeleted"]);
                        dateEntered = Convert.ToDateTime(dbrReader1["dateEntered"]);
                        dateLastModified = Convert.ToDateTime(dbrReader1["dateLastModified"]);                        
                    }
                    //Cleanup
                    if (dbrReader1.IsClosed == false)
                        dbrReader1.Close();

                    // 1190 is set only when the name field was still null before the call. An
                    // instance that already held a name from earlier keeps it and returns 0 even
                    // when no row came back.
                    if (strEntityGroupName == null)
                        //If no recordset set return flag and error flow will take control                                            
                        intReturnCode = 1190;
                }
                catch (SystemException SysE)
                {
                    // A code already set, such as 8000 from the ID check, is kept. Any other
                    // failure, such as a cast error on a row value, becomes 8100.
                    if (intReturnCode == 0)
                        //Set error code to lowest level and exit function							
                        intReturnCode = 8100;

                    // The field may still be null, or may hold an earlier reader that is already
                    // closed, when GetDataReader threw before assigning it.
                    if (dbrReader1 != null && dbrReader1.IsClosed == false)
                        dbrReader1.Close();

                    // Only the message is carried on, so callers get a plain Exception, and the
                    // original exception type and stack trace are lost.
                    throw new System.Exception(" Error in Reading EntityGroup Info: " + SysE.Message + " , ");
                
                }
            }
            return intReturnCode;
        }

        /// <summary>
        /// Inserts a new group built from strEntityGroupName and strDescription inside a
        /// Serializable transaction and returns the status code. Nothing in this method writes
        /// intEntityGroupID back.
        /// </summary>
        public int Add(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            //Set up local variables							
            String sqlCmd;
            SqlParameter[] sqlParams1;

            // A closed connection skips everything, including beginning the transaction, and the
            // method returns the current intReturnCode.
            if (dbcConn1.State == ConnectionState.Open)
            {
                //Instantiate SQL transaction object
                //Using a SQLTransaction because currently it's the lowest class to make database calls
                //Could use database connection instead, but would have to instantiate one somewhere in the
                //middle tier, something that i think is ugly.								
                //Once a transaction is rolled back it cannot be re-used, so a new one is begun each time
                dbtSQLTrans1 = dbcConn1.BeginTransaction(IsolationLevel.Serializable);

                //Reinitialize error flag because code block uses sql transactions							
                intReturnCode = 0;

                try
                {
                    sqlCmd = "usp_AddEntityGroup";
                    sqlParams1 = new SqlParameter[2];

                    #region parameter validation
                    // Only a name equal to a single space is rejected, so null or an empty string
                    // goes on to the procedure. The transaction is already open at this point, so
                    // the catch rolls it back.
                    if (this.EntityGroupName == " ")
                    {
                        intReturnCode = 8000;
                        throw new System.Exception("EntityGroupName is null");
                    }

                    #endregion parameter validation

                    sqlParams1[0] = new SqlParameter("@strEntityGroupName", strEntityGroupName);
                    sqlParams1[1] = new SqlParameter("@strDescription", strDescription);
                  
                    //	Execute the INSERT to the BD						
                    intReturnCode = objDBAccess.SpinExecuteSQL(dbcConn1, dbtSQLTrans1, sqlCmd, sqlParams1);
                    // Any nonzero result from SpinExecuteSQL is folded into 2001.
                    if (intReturnCode != 0)
                        intReturnCode = 2001;

                    dbtSQLTrans1.Commit();
                }
                catch (Exception Exc)
                {
                    //Clean up by rolling back transaction, if one was opened,								
                    //and throwing error with information up to parent object							
                    if (dbtSQLTrans1 != null)
                        dbtSQLTrans1.Rollback();

                    // 8000 and 2001 pass through as set. A code of 0 here means the exception came
                    // from the database call or the commit rather than from a check, and it
                    // becomes 8100. Add has no finally block, so this value stays in intReturnCode
                    // after the throw.
                    switch (intReturnCode)
                    {
                        //Throw this error up the call stack				
                        case 8000:
                            break;
                        case 2001:
                            break;
                        case 0:
                            intReturnCode = 8100;
                            break;
                    }

                    // The message is prefixed with the namespace, class and method path, and only
                    // that message reaches the caller.
                    throw new System.Exception("DravaNo::EntityGroup::Add : " + Exc.Message);
                }
            }

            return intReturnCode;
        }

        /// <summary>
        /// Writes the ID, name and description to usp_UpdateEntityGroup inside a Serializable
        /// transaction. Returns 0 on success, or 2201 when the procedure reports a nonzero result.
        /// </summary>
        public int Update(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;

            if (dbcConn1.State == ConnectionState.Open)
            {
                // The transaction is begun before validation, so even a failed ID check leaves a
                // transaction for the catch to roll back.
                dbtSQLTrans1 = dbcConn1.BeginTransaction(IsolationLevel.Serializable);

                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;

                try
                {
                    sqlCmd = "usp_UpdateEntityGroup";
                    sqlParams1 = new SqlParameter[6];

                    #region parameter validation
                    // An ID of 0 throws before any parameter is built, and the catch then rolls
                    // back and keeps 8000.
                    if (this.intEntityGroupID == 0)
                    {
                        intReturnCode = 8000;
                        throw new System.Exception("EntityGroupID is null");
                    }

                    #endregion parameter validation
                    
                    sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                    sqlParams1[1] = new SqlParameter("@strEntityGroupName", strEntityGroupName);
                    sqlParams1[2] = new SqlParameter("@strDescription", strDescription);                    

                    //	Execute the UPDATE to the BD						
                    intReturnCode = objDBAccess.SpinExecuteSQL(dbcConn1, dbtSQLTrans1, sqlCmd, sqlParams1);
                    // Commit happens only when SpinExecuteSQL returned 0. A nonzero result is
                    // rolled back and reported to the caller as 2201.
                    if (intReturnCode != 0)
                    {
                        intReturnCode = 2201;
                        dbtSQLTrans1.Rollback();
                    }
                    else
                        dbtSQLTrans1.Commit();
                }
                catch (Exception SysE)
                {
                    if (dbtSQLTrans1 != null)
                        dbtSQLTrans1.Rollback();

                    // 8000 and 2201 are kept. Anything else, for example an error thrown by
                    // SpinExecuteSQL itself, is stored as 8200 before the rethrow.
                    switch (intReturnCode)
                    {
                        //Throw errors up the call stack				
                        case 8000:
                            break;
                        case 2201:
                            break;
                        default:
                            intReturnCode = 8200;
                            break;
                    }
                    throw new System.Exception(SysE.Message);
                }
            }
            return intReturnCode;
        }

        /// <summary>
        /// Returns true when usp_GetEntityGroupByEntityGroupName yields no row for
        /// strEntityGroupName, and false when it yields at least one. For example, a name already
        /// stored makes the first Read return true, which sets 2013 and gives a result of false.
        /// </summary>
        public bool IsEntityGroupNameUnique (SqlConnection dbcConn1, DBAccess objDBAccess)
        {            
            String sqlCmd;
            SqlParameter[] sqlParams1;
            bool isEntityGroupNameUnique;

            try
            {
                // A separate EntityGroup instance holds only the reader, so this instance's
                // dbrReader1 field is left as it was.
                EntityGroup objEntityGroup = new EntityGroup();

                sqlCmd = "usp_GetEntityGroupByEntityGroupName";
                sqlParams1 = new SqlParameter[1];

                #region parameter validation
                // Same single-space rule as Add. The SystemException thrown here is caught below
                // and rethrown as a plain Exception with the same message.
                if (strEntityGroupName == " ")
                {
                    intReturnCode = 8000;
                    throw new SystemException("EntityGroupName is null");
                }
                #endregion parameter validation

                sqlParams1[0] = new SqlParameter("@strEntityGroupName", strEntityGroupName);
                objEntityGroup.dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);

                if (objEntityGroup.dbrReader1.Read())
                    intReturnCode = 2013;

                objDBAccess.CloseDataReader(objEntityGroup.dbrReader1);

                // 0 maps to true. 2013, and any other nonzero code, both map to false.
                if (intReturnCode == 0)
                    isEntityGroupNameUnique = true;
                else
                {
                    if (intReturnCode == 2013)
                        isEntityGroupNameUnique = false;
                    else
                        isEntityGroupNameUnique = false;
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                // Clearing the code here means a duplicate name is reported only through the
                // return value, never through intReturnCode.
                intReturnCode = 0;
            }
            
            return isEntityGroupNameUnique;
        }

        /// <summary>
        /// Asks usp_CanDeleteEntityGroup about this group: any returned row gives false, by way of
        /// code 2130, and no rows gives true. The reader is opened with dbtSQLTrans1, so when
        /// Delete calls this the check runs in the same Serializable transaction as the delete.
        /// </summary>
        public bool CanDelete(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            bool intResult;

            // Writing the single-space marker into the name means a later Delete on this same
            // instance skips its own CanDelete call, because Delete calls CanDelete only when the
            // name is not a single space.
            strEntityGroupName = " ";

            try
            {
                sqlCmd = "usp_CanDeleteEntityGroup";
                sqlParams1 = new SqlParameter[1];

                #region parameter validation
                // The SystemException raised for ID 0 is caught below and rethrown as a plain
                // Exception.
                if (intEntityGroupID == 0)
                {
                    intReturnCode = 8000;
                    throw new SystemException("EntityGroupID is null");
                }
                #endregion parameter validation

                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                // Run from Delete, the reader joins Delete's pending transaction.
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, dbtSQLTrans1, sqlCmd, 0, sqlParams1);

                //Get the first record if there is one
                if (dbrReader1.Read())
                    intReturnCode = 2130;

                if (dbrReader1.IsClosed == false)
                    dbrReader1.Close();

                // 0 gives true and 2130 gives false. Any other leftover code throws a plain
                // Exception, which the SystemException catch does not match, so that exception
                // reaches the caller unwrapped.
                if (intReturnCode == 0)
                    intResult = true;
                else
                {
                    if (intReturnCode == 2130)
                        intResult = false;
                    else
                        throw new System.Exception("usp_CanDeleteEntityGroup failed");
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {                                
                // Resetting here keeps 2130 from lingering in the field. Delete sets its own 2130
                // when this method returns false.
                intReturnCode = 0;
            }            

            return intResult;
        }

        /// <summary>
        /// Removes the group through usp_DeleteEntityGroup in a Serializable transaction, first
        /// calling CanDelete inside that transaction unless the name is the single-space marker.
        /// Returns 0, or 2231 when the procedure reports a nonzero result, and throws with code
        /// 2130 when CanDelete answers false.
        /// </summary>
        public int Delete(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;

            if (dbcConn1.State == ConnectionState.Open)
            {
                // Begun before validation and before CanDelete, so CanDelete's reader, which
                // receives dbtSQLTrans1, runs inside this transaction.
                dbtSQLTrans1 = dbcConn1.BeginTransaction(IsolationLevel.Serializable);

                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;

                try
                {
                    sqlCmd = "usp_DeleteEntityGroup";
                    sqlParams1 = new SqlParameter[1];

                    #region parameter validation
                    if (this.intEntityGroupID == 0)
                    {
                        intReturnCode = 8000;
                        throw new System.Exception("EntityGroupID is null");
                    }                    

                    // With any name other than a single space, CanDelete runs, and a false answer
                    // stores 2130 and throws so the catch rolls back. An instance whose name is
                    // the marker goes straight to the delete.
                    if (strEntityGroupName != " ")
                    {
                        if (CanDelete(dbcConn1, objDBAccess) == false)
                        {
                            intReturnCode = 2130;
                            throw new System.Exception("usp_DeleteEntityGroup failed");
                        }
                    }
                    #endregion parameter validation

                    sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                    
                    //Execute the DELETE to the DB
                    intReturnCode = objDBAccess.SpinExecuteSQL(dbcConn1, dbtSQLTrans1, sqlCmd, sqlParams1);
                    // The delete is committed only when SpinExecuteSQL returned 0. Otherwise it is
                    // rolled back and the caller gets 2231.
                    if (intReturnCode != 0)                    
                    {
                        intReturnCode = 2231;                    
                        dbtSQLTrans1.Rollback();
                    }
                    else
                        dbtSQLTrans1.Commit();
                }
                catch (Exception SysE)
                {
                    if (dbtSQLTrans1 != null)
                        dbtSQLTrans1.Rollback();

                    // 8000, 2231 and 2130 are kept, and anything else becomes 8200.
                    switch (intReturnCode)
                    {
                        //Throw errors up the call stack				
                        case 8000:
                            break;
                        case 2231:
                            break;
                        case 2130:
                            break;
                        default:
                            intReturnCode = 8200;
                            break;
                    }

                    throw new System.Exception(SysE.Message);
                }
            }
            return intReturnCode;
        }

        public DataTable GetList(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtEntityGroups, int intStartRowIndex, int intMaximumRows, string strOrderByDirection)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;

            try
            {
                DataRow dr;

                sqlCmd = "usp_GetEntityGroupList";
                sqlParams1 = new SqlParameter[1];
                sqlParams1[0] = new SqlParameter("@intIsDeleted", 0);                
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);

                // Each column is added only when it is absent, so passing the same table on
                // repeated calls does not fail on duplicate column names. Rows from earlier calls
                // remain, and new rows are appended after them.
                if (dtEntityGroups.Columns.Contains("intEntityGroupID") == false)
                    dtEntityGroups.Columns.Add("intEntityGroupID");
                if (dtEntityGroups.Columns.Contains("strEntityGroupName") == false)
                    dtEntityGroups.Columns.Add("strEntityGroupName");
                if (dtEntityGroups.Columns.Contains("totalUserGroups") == false)
                    dtEntityGroups.Columns.Add("totalUserGroups");
                if (dtEntityGroups.Columns.Contains("totalEntities") == false)
                    dtEntityGroups.Columns.Add("totalEntities");
                if (dtEntityGroups.Columns.Contains("totalItems") == false)
                    dtEntityGroups.Columns.Add("totalItems");

                while (dbrReader1.Read())
                {
                    //Populate the datatable
                    dr = dtEntityGroups.NewRow();                    
                    dr["intEntityGroupID"] = dbrReader1["intEntityGroupID"].ToString();
                    dr["strEntityGroupName"] = dbrReader1["strEntityGroupName"].ToString();
                    dtEntityGroups.Rows.Add(dr);
                }

                //Cleanup
                objDBAccess.CloseDataReader(dbrReader1);

                // The count includes rows the caller's table already held, so 1190 is set only
                // when the table is empty after the read. For example, a table passed in with 3
                // rows and a query that returns none still counts 3, and no 1190 is set.
                if (dtEntityGroups.Rows.Count == 0)
                    intReturnCode = 1190;

                if (intReturnCode != 0)
                {
                    // 1190 is let through, so an empty result returns the empty table instead of
                    // throwing. The default branch throws for any other code, and the finally
                    // clears the field in every case.
                    switch (intReturnCode)
                    {
                        case 1190:
                            break;                        
                        default:
                            intReturnCode = 8200;
                            throw new System.Exception("usp_GetEntityGroupList failed");
                    }
                }
            }
            catch (SystemException SysE)
            {
                // Only SystemException-derived errors, such as SqlException or a cast failure, are
                // caught and rewrapped here. The plain Exception from the default branch passes
                // through unchanged.
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;                
            }

            return dtEntityGroups;
        }

        public string[] GetList(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            // Starts null and is passed by ref, so AddSQLArray can assign a new array to it. It
            // stays null if the reader yields no rows, and that null is what the caller receives.
            string[] strNames = null;
            string strEntityGroupName;

            try
            {
                sqlCmd = "usp_GetEntityGroups";
                sqlParams1 = new SqlParameter[3];
                // The ID is passed as the string "0" rather than an int, so SqlParameter infers a
                // string type for this parameter.
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", "0");
                sqlParams1[1] = new SqlParameter("@intIsDeleted", 0);
                sqlParams1[2] = new SqlParameter("@strSortColumn", "strEntityGroupName");
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);
                
                while (dbrReader1.Read())
                {
                    strEntityGroupName = dbrReader1["strEntityGroupName"].ToString();
                    // A name goes to AddSQLArray only when InSQLArray returns false for it against
                    // the array built so far.
                    if (objDBAccess.InSQLArray(strEntityGroupName, ref strNames) == false)
                        objDBAccess.AddSQLArray(strEntityGroupName, ref strNames);
                }

                //Cleanup
                objDBAccess.CloseDataReader(dbrReader1);

                // A null array sets 1190, which the switch lets through, so no names gives a null
                // return rather than an exception.
                if (strNames == null)
                    intReturnCode = 1190;

                if (intReturnCode != 0)
                {
                    switch (intReturnCode)
                    {
                        case 1190:
                            break;
                        default:
                            intReturnCode = 8000;
                            throw new System.Exception("usp_GetEntityGroupList failed");
                    }
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }
            
            return strNames;
        }

        /// <summary>
        /// Returns the intEntityGroupCount column from the same usp_GetEntityGroups call the name
        /// list uses. The loop keeps the value from the last row, so rows carrying 4, 4 and 4 give
        /// 4, and no rows give 0.
        /// </summary>
        public int GetListCount(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            //Set up local variables				
            String sqlCmd;
            SqlParameter[] sqlParams1;
            int intResult;

            try
            {
                sqlCmd = "usp_GetEntityGroups";
                sqlParams1 = new SqlParameter[3];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", "0");
                sqlParams1[1] = new SqlParameter("@intIsDeleted", 0);
                sqlParams1[2] = new SqlParameter("@strSortColumn", "strEntityGroupName");                
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);
                intResult = 0;

                while (dbrReader1.Read())
                {                    
                    intResult = Convert.ToInt32(dbrReader1["intEntityGroupCount"]);   
                }

                //Cleanup
                if (dbrReader1.IsClosed == false)
                    dbrReader1.Close();
            }
            catch (SystemException SysE)
            {
                // Closes the shared reader when the failure happened after it was opened but
                // before the cleanup above. The null test covers a reader field that was never
                // assigned.
                if (dbrReader1 != null && dbrReader1.IsClosed == false)
                    dbrReader1.Close();

                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }

            return intResult;
        }

        /// <summary>
        /// Appends the entities of this group that match strEntName1, strEntName2 and strQueryType,
        /// as usp_GetEntityByEntityName applies them, to the caller's table, with the ID and name
        /// copied in as strings.
        /// </summary>
        public DataTable GetEntityList(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtEnt, int intStartRowIndex, int intMaximumRows, string strOrderByDirection, string strEntName1, string strEntName2, string strQueryType)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;

            try
            {
                DataRow dr;

                // This check throws a plain Exception, which the SystemException catch below does
                // not match, so the message reaches the caller unwrapped. The finally block still
                // resets the code.
                if (intEntityGroupID == 0)
                {
                    intReturnCode = 8000;
                    throw new System.Exception("EntityGroupID is null");
                }

                sqlCmd = "usp_GetEntityByEntityName";
                sqlParams1 = new SqlParameter[5];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@strEntityName1", strEntName1);
                sqlParams1[2] = new SqlParameter("@strEntityName2", strEntName2);
                sqlParams1[3] = new SqlParameter("@strQueryType", strQueryType);
                sqlParams1[4] = new SqlParameter("@intIsDeleted", 0);
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);

                // Same add-if-missing column setup as the group list, here using the entity
                // columns.
                if (dtEnt.Columns.Contains("intEntityID") == false)
                    dtEnt.Columns.Add("intEntityID");
                if (dtEnt.Columns.Contains("strEntityName") == false)
                    dtEnt.Columns.Add("strEntityName");
                if (dtEnt.Columns.Contains("totalUserGroups") == false)
                    dtEnt.Columns.Add("totalUserGroups");
                if (dtEnt.Columns.Contains("totalItems") == false)
                    dtEnt.Columns.Add("totalItems");

                while (dbrReader1.Read())
                {
                    //Populate the datatable
                    dr = dtEnt.NewRow();
                    dr["intEntityID"] = dbrReader1["intEntityID"].ToString();
                    dr["strEntityName"] = dbrReader1["strEntityName"].ToString();
                    dtEnt.Rows.Add(dr);
                }

                //Cleanup
                objDBAccess.CloseDataReader(dbrReader1);

                // 1020 marks an empty table, counting any rows the caller's table already had, and
                // is let through, so an empty table returns without an exception.
                if (dtEnt.Rows.Count == 0)
                    intReturnCode = 1020;

                if (intReturnCode != 0)
                {
                    switch (intReturnCode)
                    {
                        case 1020:
                            break;
                        default:
                            intReturnCode = 8200;
                            throw new System.Exception("usp_GetEntityByEntityName failed");
                    }
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }
            
            return dtEnt;
        }

        /// <summary>
        /// Collects entity names for this group that match strEntName under strQueryType, with the
        /// second name filter fixed to a single space. intEntityGroupID is not checked here, so 0
        /// goes to the procedure as is.
        /// </summary>
        public string[] GetEntityList(SqlConnection dbcConn1, DBAccess objDBAccess, string strEntName, string strQueryType)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            string[] strNames = null;
            string strEntityName;

            try
            {
                sqlCmd = "usp_GetEntityByEntityName";
                sqlParams1 = new SqlParameter[5];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@strEntityName1", strEntName);
                sqlParams1[2] = new SqlParameter("@strEntityName2", " ");
                sqlParams1[3] = new SqlParameter("@strQueryType", strQueryType);
                sqlParams1[4] = new SqlParameter("@intIsDeleted", 0);
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);                

                while (dbrReader1.Read())
                {
                    // A name is added only when InSQLArray returns false for it against the names
                    // gathered so far.
                    strEntityName = dbrReader1["strEntityName"].ToString();
                    if (objDBAccess.InSQLArray(strEntityName, ref strNames) == false)
                        objDBAccess.AddSQLArray(strEntityName, ref strNames);
                }

                //Cleanup
                objDBAccess.CloseDataReader(dbrReader1);

                // No names leaves the array null and sets 1020, which is let through, so the
                // caller receives null.
                if (strNames == null)
                    intReturnCode = 1020;

                if (intReturnCode != 0)
                {
                    switch (intReturnCode)
                    {
                        case 1020:
                            break;
                        default:
                            intReturnCode = 8000;
                            throw new System.Exception("usp_GetEntityByEntityName failed");
                    }
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }

            return strNames;
        }

        /// <summary>
        /// Returns intEntityCount for this group under strQueryType, sending both entity name
        /// filters as a single space. The last row read supplies the value, and no rows give 0.
        /// </summary>
        public int GetEntityListCount(SqlConnection dbcConn1, DBAccess objDBAccess, string strQueryType)
        {
            //Set up local variables				
            String sqlCmd;
            SqlParameter[] sqlParams1;
            int intResult;

            try
            {
                // An ID of 0 throws a plain Exception before any reader is opened, and that
                // exception bypasses the catch below.
                if (intEntityGroupID == 0)
                {
                    intReturnCode = 8000;
                    throw new System.Exception("EntityGroupID is null");
                }

                sqlCmd = "usp_GetEntityByEntityName";
                sqlParams1 = new SqlParameter[5];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@strEntityName1", " ");
                sqlParams1[2] = new SqlParameter("@strEntityName2", " ");
                sqlParams1[3] = new SqlParameter("@strQueryType", strQueryType);
                sqlParams1[4] = new SqlParameter("@intIsDeleted", 0);
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);
                intResult = 0;

                while (dbrReader1.Read())
                {                    
                    intResult = Convert.ToInt32(dbrReader1["intEntityCount"]);
                }

                //Cleanup
                if (dbrReader1.IsClosed == false)
                    dbrReader1.Close();
            }
            catch (SystemException SysE)
            {
                if (dbrReader1 != null && dbrReader1.IsClosed == false)
                    dbrReader1.Close();

                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;                
            }

            return intResult;
        }

        /// <summary>
        /// Appends the email addresses that usp_GetEmailByEmailAddress selects for this group,
        /// strEmailAddress and strQueryType to the caller's table, with the ID and address copied
        /// in as strings.
        /// </summary>
        public DataTable GetEmailAddresses(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtEmailAddresses, int intStartRowIndex, int intMaximumRows, string strOrderByDirection, string strEmailAddress, string strQueryType)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;

            try
            {
                DataRow dr;

                if (intEntityGroupID == 0)
                {
                    intReturnCode = 8000;
                    throw new System.Exception("EntityGroupID is null");
                }

                sqlCmd = "usp_GetEmailByEmailAddress";
                sqlParams1 = new SqlParameter[3];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@txtEmailAddress", strEmailAddress);
                sqlParams1[2] = new SqlParameter("@strQueryType", strQueryType);
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);

                if (dtEmailAddresses.Columns.Contains("intEmailAddressID") == false)
                    dtEmailAddresses.Columns.Add("intEmailAddressID");
                if (dtEmailAddresses.Columns.Contains("strEmailAddress") == false)
                    dtEmailAddresses.Columns.Add("strEmailAddress");
                if (dtEmailAddresses.Columns.Contains("totalEntities") == false)
                    dtEmailAddresses.Columns.Add("totalEntities");

                while (dbrReader1.Read())
                {
                    //Populate the datatable
                    dr = dtEmailAddresses.NewRow();
                    dr["intEmailAddressID"] = dbrReader1["intEmailAddressID"].ToString();
                    dr["strEmailAddress"] = dbrReader1["strEmailAddress"].ToString();
                    dtEmailAddresses.Rows.Add(dr);
                }

                //Cleanup
                objDBAccess.CloseDataReader(dbrReader1);

                // As with the other table loaders, rows already in the caller's table count toward
                // this check, and 1170 on an empty table is let through.
                if (dtEmailAddresses.Rows.Count == 0)
                    intReturnCode = 1170;

                if (intReturnCode != 0)
                {
                    switch (intReturnCode)
                    {
                        case 1170:
                            break;
                        default:
                            intReturnCode = 8200;
                            throw new System.Exception("usp_GetEmailByEmailAddress failed");
                    }
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }

            return dtEmailAddresses;
        }

        /// <summary>
        /// Collects addresses for this group that match strEmailAddress under strQueryType, adding
        /// each one only when InSQLArray returns false for it. No ID check is made here.
        /// </summary>
        public string[] GetEmailAddresses(SqlConnection dbcConn1, DBAccess objDBAccess, string strEmailAddress, string strQueryType)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            string[] strNames = null;
            string strEmailAddressName;

            try
            {
                sqlCmd = "usp_GetEmailByEmailAddress";
                sqlParams1 = new SqlParameter[3];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@txtEmailAddress", strEmailAddress);
                sqlParams1[2] = new SqlParameter("@strQueryType", strQueryType);
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);                

                while (dbrReader1.Read())
                {
                    strEmailAddressName = dbrReader1["strEmailAddress"].ToString();
                    if (objDBAccess.InSQLArray(strEmailAddressName, ref strNames) == false)
                        objDBAccess.AddSQLArray(strEmailAddressName, ref strNames);
                }

                //Cleanup
                objDBAccess.CloseDataReader(dbrReader1);

                // 1170 on a null array is let through, so the caller receives null rather than an
                // exception.
                if (strNames == null)
                    intReturnCode = 1170;

                if (intReturnCode != 0)
                {
                    switch (intReturnCode)
                    {
                        case 1170:
                            break;
                        default:
                            intReturnCode = 8000;
                            throw new System.Exception("usp_GetEmailByEmailAddress failed");
                    }
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }

            return strNames;
        }

        /// <summary>
        /// Returns intEmailAddressCount for this group under strQueryType, with the address filter
        /// sent as a single space. The last row supplies the value, and no rows give 0.
        /// </summary>
        public int GetEmailAddressesCount(SqlConnection dbcConn1, DBAccess objDBAccess, string strQueryType)
        {
            //Set up local variables				
            String sqlCmd;
            SqlParameter[] sqlParams1;
            int intResult;

            try
            {
                if (intEntityGroupID == 0)
                {
                    intReturnCode = 8000;
                    throw new System.Exception("EntityGroupID is null");
                }

                sqlCmd = "usp_GetEmailByEmailAddress";
                sqlParams1 = new SqlParameter[3];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@txtEmailAddress", " ");
                sqlParams1[2] = new SqlParameter("@strQueryType", strQueryType);
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);
                intResult = 0;

                while (dbrReader1.Read())
                {                    
                    intResult = Convert.ToInt32(dbrReader1["intEmailAddressCount"]);
                }

                //Cleanup
                if (dbrReader1.IsClosed == false)
                    dbrReader1.Close();
            }
            catch (SystemException SysE)
            {
                if (dbrReader1 != null && dbrReader1.IsClosed == false)
                    dbrReader1.Close();

                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }

            return intResult;
        }

        /// <summary>
        /// Links each address row of dtEmailAddresses to this group through
        /// usp_AddEntityGroupEmailX, making one ExecuteSQL call per row with no transaction passed.
        /// A thrown error stops the loop at that row. An empty table runs no checks and returns 0.
        /// </summary>
        public int AssignEmailAddresses(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtEmailAddresses)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            DataRow dr;            

            if (dbcConn1.State == ConnectionState.Open)
            {
                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;
                // The loop visits indexes 0 through Count - 1 and overwrites intReturnCode on each
                // pass, so the return value reflects the last row. For example, three rows whose
                // results are 0, nonzero and 0 return 0, while a nonzero last row returns 2771.
                for (int i = 0; i <= dtEmailAddresses.Rows.Count - 1; i++)
                {
                    try
                    {
                        dr = dtEmailAddresses.Rows[i];

                        sqlCmd = "usp_AddEntityGroupEmailX";
                        sqlParams1 = new SqlParameter[3];

                        #region parameter validation
                        // The group ID is checked inside the loop, so with ID 0 the first row
                        // throws before any database call is made.
                        if (intEntityGroupID == 0)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityGroupID is null");
                        }

                        // A row whose intEmailAddressID is DBNull throws here. A value that is
                        // present goes through Convert.ToInt32, so a non-numeric string throws
                        // FormatException, which the catch rewraps.
                        if (dr["intEmailAddressID"] == DBNull.Value)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEmailAddressID is null");                            
                        }
                        #endregion parameter validation
                        
                        sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                        sqlParams1[1] = new SqlParameter("@intEmailAddressID", Convert.ToInt32(dr["intEmailAddressID"]));
                        sqlParams1[2] = new SqlParameter("@intIsDeleted", 0);

                        //Execute the INSERT to the DB
                        intReturnCode = objDBAccess.ExecuteSQL(dbcConn1, sqlCmd, sqlParams1);
                        if (intReturnCode != 0)
                            intReturnCode = 2771;
                    }
                    catch (SystemException SysE)
                    {
                        // Only SystemException-derived errors, such as SqlException or
                        // FormatException, reach this block. The 8000 checks throw plain Exception
                        // and leave the method directly.
                        switch (intReturnCode)
                        {
                            //Throw  errors up the call stack				
                            case 8000:
                                break;
                            case 2771:
                                break;                            
                        }

                        throw new System.Exception(SysE.Message);
                    }
                }
            }
            return intReturnCode;
        }

        /// <summary>
        /// Creates an address and links it to this group in one usp_AddEmailX call inside a
        /// Serializable transaction, returning 0, 2771 or 8200 as mapped below.
        /// </summary>
        public int AddAndAssignEmailAddress(SqlConnection dbcConn1, DBAccess objDBAccess, string strEmailAddress)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;

            if (dbcConn1.State == ConnectionState.Open)
            {
                // The transaction begins before the checks, and the procedure call runs inside it
                // through SpinExecuteSQL.
                dbtSQLTrans1 = dbcConn1.BeginTransaction(IsolationLevel.Serializable);

                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;

                try
                {
                    sqlCmd = "usp_AddEmailX";
                    sqlParams1 = new SqlParameter[3];

                    #region parameter validation
                    if (intEntityGroupID == 0)
                    {
                        intReturnCode = 8000;
                        throw new System.Exception("intEntityGroupID is null");
                    }

                    // Only a single space is rejected as missing, the same marker rule used for
                    // group names.
                    if (strEmailAddress == " ")
                    {
                        intReturnCode = 8000;
                        throw new System.Exception("strEmailAddress is null");
                    }
                    #endregion parameter validation

                    sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                    sqlParams1[1] = new SqlParameter("@txtEmailAddress", strEmailAddress);

                    //Execute the INSERT to the BD
                    intReturnCode = objDBAccess.SpinExecuteSQL(dbcConn1, dbtSQLTrans1, sqlCmd, sqlParams1);
                    // 0 from usp_AddEmailX stays 0, 2771 stays 2771, and every other code
                    // becomes 8200.
                    switch (intReturnCode)
                    {
                        case 0:
                            break;
                        case 2771:
                            intReturnCode = 2771;
                            break;
                        default:
                            intReturnCode = 8200;
                            break;
                    }

                    // The transaction is committed only when the procedure returned 0, and
                    // rolled back otherwise.
                    if (intReturnCode == 0)
                        dbtSQLTrans1.Commit();
                    else
                        dbtSQLTrans1.Rollback();
                }
                catch (Exception SysE)
                {
                    if (dbtSQLTrans1 != null)
                        dbtSQLTrans1.Rollback();

                    // 8000 and 2771 are kept. If the exception came from SpinExecuteSQL before its
                    // result was assigned, the code is still 0 here and stays 0 after the throw.
                    switch (intReturnCode)
                    {
                        //Throw error up the call stack
                        case 8000:
                            break;
                        case 2771:
                            break;                        
                    }

                    throw new System.Exception(SysE.Message);
                }
            }
            return intReturnCode;
        }

        /// <summary>
        /// Removes the link between this group and each address row through
        /// usp_DeleteEntityGroupEmailX, one ExecuteSQL call per row. A nonzero procedure result
        /// becomes 2791, and as in AssignEmailAddresses the last row's code is returned.
        /// </summary>
        public int UnassignEmailAddresses(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtEmailAddresses)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            DataRow dr;            

            if (dbcConn1.State == ConnectionState.Open)
            {
                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;

                for (int i = 0; i <= dtEmailAddresses.Rows.Count - 1; i++)
                {
                    try
                    {
                        dr = dtEmailAddresses.Rows[i];

                        sqlCmd = "usp_DeleteEntityGroupEmailX";
                        sqlParams1 = new SqlParameter[3];

                        #region parameter validation
                        if (intEntityGroupID == 0)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityGroupID is null");
                        }

                        // Each row needs a non-null intEmailAddressID. The value goes through
                        // Convert.ToInt32 because the table loaders in this class store IDs as
                        // strings.
                        if (dr["intEmailAddressID"] == DBNull.Value)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEmailAddressID is null");
                        }
                        #endregion parameter validation
                                                
                        sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                        sqlParams1[1] = new SqlParameter("@intEmailAddressID", Convert.ToInt32(dr["intEmailAddressID"]));
                        sqlParams1[2] = new SqlParameter("@intIsDeleted", 0);

                        intReturnCode = objDBAccess.ExecuteSQL(dbcConn1, sqlCmd, sqlParams1);
                        if (intReturnCode != 0)
                            intReturnCode = 2791;
                    }
                    catch (SystemException SysE)
                    {
                        switch (intReturnCode)
                        {
                            //Throw  errors up the call stack				
                            case 8000:
                                break;
                            case 2791:
                                break;                            
                        }

                        throw new System.Exception(SysE.Message);
                    }
                }
            }
            return intReturnCode;
        }
        /// <summary>
        /// Links each entity row of dtEnt to this group through usp_AddEntityGroupEntity, one
        /// ExecuteSQL call per row with no transaction passed. A nonzero result becomes 2321, and
        /// the last row's code is returned.
        /// </summary>
        public int AssignEntities(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtEnt)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;            
            DataRow dr;

            if (dbcConn1.State == ConnectionState.Open)
            {
                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;

                for (int i = 0; i <= dtEnt.Rows.Count - 1; i++)
                {
                    try
                    {
                        dr = dtEnt.Rows[i];                        

                        sqlCmd = "usp_AddEntityGroupEntity";
                        sqlParams1 = new SqlParameter[3];

                        #region parameter validation
                        if (intEntityGroupID == 0)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityGroupID is null");
                        }

                        // intEntityID may arrive as the string GetEntityList stored in the table,
                        // and Convert.ToInt32 turns it back into an int for the parameter.
                        if (dr["intEntityID"] == DBNull.Value)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityID is null");
                        }
                        #endregion parameter validation

                        sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                        sqlParams1[1] = new SqlParameter("@intEntityID", Convert.ToInt32(dr["intEntityID"]));
                        sqlParams1[2] = new SqlParameter("@intIsDeleted", 0);
                        
                        //Execute the INSERT to the DB
                        intReturnCode = objDBAccess.ExecuteSQL(dbcConn1, sqlCmd, sqlParams1);
                        if (intReturnCode != 0)
                            intReturnCode = 2321;
                    }
                    catch (SystemException SysE)
                    {
                        switch (intReturnCode)
                        {
                            //Throw  errors up the call stack				
                            case 8000:
                                break;
                            case 2321:
                                break;                            
                        }

                        throw new System.Exception(SysE.Message);
                    }
                }
            }
            return intReturnCode;
        }

        /// <summary>
        /// Unlinks each entity in dtEnt from this group in three steps per row:
        /// usp_GetEntityUserGroupAccessByEntityGroup lists the access rows for this group and
        /// entity, UnassignUUGAccess deletes them, and usp_DeleteEntityGroupEntityX then removes
        /// the link. A nonzero result from that last delete becomes 2331.
        /// </summary>
        public int UnassignEntities(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtEnt)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;            
            DataRow dr;
            DataTable dtEntityAccess;

            if (dbcConn1.State == ConnectionState.Open)
            {                
                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;

                for (int i = 0; i <= dtEnt.Rows.Count - 1; i++)
                {
                    try
                    {
                        dr = dtEnt.Rows[i];

                        ///////////////////////////////////////////////////////////////////////////
                        // Before deleting an association of an entitygroup and an entity, make sure
                        // all euga and euuga rows assocaited with the entitygroup have been
                        // deleted.
                        ///////////////////////////////////////////////////////////////////////////
                        sqlCmd = "usp_GetEntityUserGroupAccessByEntityGroup";
                        sqlParams1 = new SqlParameter[4];
                        sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                        // Only the group and the entity narrow the lookup, and the user group and
                        // user are sent as DBNull. The entity value goes in exactly as stored in
                        // the row, before the DBNull check further down runs.
                        sqlParams1[1] = new SqlParameter("@intUserGroupID", DBNull.Value);
                        sqlParams1[2] = new SqlParameter("@intUserID", DBNull.Value);
                        sqlParams1[3] = new SqlParameter("@intEntityID", dr["intEntityID"]);

                        dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);

                        // A fresh table is built for each entity row. UnassignUUGAccess reads only
                        // intEntityUserGroupAccessID from it.
                        dtEntityAccess = new DataTable("dt");
                        dtEntityAccess.Columns.Add("intEntityGroupID");
                        dtEntityAccess.Columns.Add("intUserGroupID");
                        dtEntityAccess.Columns.Add("intUserID");
                        dtEntityAccess.Columns.Add("intEntityID");
                        dtEntityAccess.Columns.Add("intEntityUserGroupAccessID");

                        while (dbrReader1.Read())
                        {
                            // Debug.Write is compiled only into builds that define DEBUG, so these
                            // lines produce no output in other builds.
                            System.Diagnostics.Debug.Write("intEntityUserGroupAccessID:" + dbrReader1["intEntityUserGroupAccessID"].ToString());
                            System.Diagnostics.Debug.Write("\n");

                            DataRow dr2;
                            dr2 = dtEntityAccess.NewRow();
                            dr2["intEntityGroupID"] = intEntityGroupID;
                            dr2["intEntityUserGroupAccessID"] = dbrReader1["intEntityUserGroupAccessID"];
                            dtEntityAccess.Rows.Add(dr2);
                        }

                        if (dbrReader1.IsClosed == false)
                            dbrReader1.Close();

                        // delete eug or euga if found
                        if (dtEntityAccess != null)
                        {
                            // These deletes go through dbtSQLTrans1, whichever transaction this
                            // instance last began elsewhere, while the link delete below uses
                            // ExecuteSQL with no transaction. The code UnassignUUGAccess returns
                            // is overwritten by that link delete, so its outcome shows only
                            // through an exception.
                            if (dtEntityAccess.Rows.Count > 0) {
                                // Unassign UU & UG access from this EG
                                intReturnCode = UnassignUUGAccess(dbcConn1, objDBAccess, dtEntityAccess);
                            }
                        }
                        ///////////////////////////////////////////////////////////////////////////

                        sqlCmd = "usp_DeleteEntityGroupEntityX";
                        sqlParams1 = new SqlParameter[3];

                        #region parameter validation
                        if (intEntityGroupID == 0)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityGroupID is null");
                        }

                        if (dr["intEntityID"] == DBNull.Value)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityID is null");
                        }
                        #endregion parameter validation

                        sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                        sqlParams1[1] = new SqlParameter("@intEntityID", Convert.ToInt32(dr["intEntityID"]));
                        sqlParams1[2] = new SqlParameter("@intIsDeleted", 0);
                        
                        intReturnCode = objDBAccess.ExecuteSQL(dbcConn1, sqlCmd, sqlParams1);
                        if (intReturnCode != 0)
                            intReturnCode = 2331;
                    }
                    catch (SystemException SysE)
                    {
                        // Plain Exceptions, including the ones UnassignUUGAccess rethrows, leave
                        // the loop without reaching this block.
                        switch (intReturnCode)
                        {
                            //Throw  errors up the call stack				
                            case 8000:
                                break;
                            case 2331:
                                break;                            
                        }

                        throw new System.Exception(SysE.Message);
                    }
                }
            }
            return intReturnCode;
        }

        /// <summary>
        /// Deletes each access row named by intEntityUserGroupAccessID in dtUUGToBeUnassigned
        /// through usp_DeleteEntityUserGroupAccess, passing the dbtSQLTrans1 field to
        /// SpinExecuteSQL for every row. A nonzero result becomes 2241, and the last row's code is
        /// returned.
        /// </summary>
        public int UnassignUUGAccess(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtUUGToBeUnassigned)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            DataRow dr;

            if (dbcConn1.State == ConnectionState.Open)
            {
                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;

                for (int i = 0; i <= dtUUGToBeUnassigned.Rows.Count - 1; i++)
                {
                    try
                    {
                        dr = dtUUGToBeUnassigned.Rows[i];                        
                        sqlCmd = "usp_DeleteEntityUserGroupAccess";
                        sqlParams1 = new SqlParameter[2];

                        #region parameter validation
                        // Only the access ID is required, and the row's other columns are not
                        // read.
                        if (dr["intEntityUserGroupAccessID"] == DBNull.Value)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityUserGroupAccessID is null");
                        }
                        #endregion parameter validation                        
                        
                        sqlParams1[0] = new SqlParameter("@intEntityUserGroupAccessID", Convert.ToInt32(dr["intEntityUserGroupAccessID"]));
                        sqlParams1[1] = new SqlParameter("@intIsDeleted", 0);

                        intReturnCode = objDBAccess.SpinExecuteSQL(dbcConn1, dbtSQLTrans1, sqlCmd, sqlParams1);
                        if (intReturnCode != 0)
                            intReturnCode = 2241;
                    }
                    catch (SystemException SysE)
                    {
                        switch (intReturnCode)
                        {
                            //Throw  errors up the call stack				
                            case 8000:
                                break;
                            case 2231:
                                break;                            
                        }

                        throw new System.Exception(SysE.Message);
                    }
                }
            }
            return intReturnCode;
        }
        /// <summary>
        /// Grants access for each row of dtUUGToBeAssigned through
        /// usp_AddEntityUserGroupAccessGridView, one SpinExecuteSQL call per row using the
        /// dbtSQLTrans1 field. Each row names a user group, a user or both, and carries three
        /// access flags. A nonzero result becomes 2211.
        /// </summary>
        public int AssignUUGAccess(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtUUGToBeAssigned)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            DataRow dr;

            if (dbcConn1.State == ConnectionState.Open)
            {
                //Reinitializes error flag because code block uses sql transactions							
                intReturnCode = 0;

                for (int i = 0; i <= dtUUGToBeAssigned.Rows.Count - 1; i++)
                {
                    try
                    {
                        dr = dtUUGToBeAssigned.Rows[i];

                        sqlCmd = "usp_AddEntityUserGroupAccessGridView";
                        sqlParams1 = new SqlParameter[7];
                        
                        #region parameter validation
                        if (dr["intEntityGroupID"] == DBNull.Value)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityGroupID is null");
                        }

                        if (dr["intEntityID"] == DBNull.Value)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("intEntityID is null");
                        }

                        // At least one of intUserGroupID and intUserID must be present. For
                        // example, a row with user group 7 and a null user passes, and the null
                        // side is sent as DBNull.Value below.
                        if (dr["intUserGroupID"] == DBNull.Value && dr["intUserID"] ==  DBNull.Value)
                        {
                            intReturnCode = 8000;
                            throw new System.Exception("Both intUserGroupID and intUserID are null");
                        }
                        #endregion parameter validation
                        
                        sqlParams1[0] = new SqlParameter("@intEntityGroupID", Convert.ToInt32(dr["intEntityGroupID"]));

                        if (dr["intUserGroupID"] == DBNull.Value)                        
                            sqlParams1[1] = new SqlParameter("@intUserGroupID", DBNull.Value);
                        else
                            sqlParams1[1] = new SqlParameter("@intUserGroupID", Convert.ToInt32(dr["intUserGroupID"]));

                        if (dr["intUserID"] == DBNull.Value)
                            sqlParams1[2] = new SqlParameter("@intUserID", DBNull.Value);
                        else
                            sqlParams1[2] = new SqlParameter("@intUserID", Convert.ToInt32(dr["intUserID"]));

                        sqlParams1[3] = new SqlParameter("@intEntityID", Convert.ToInt32(dr["intEntityID"]));
                        // The three flag columns are converted with Convert.ToInt32 without a
                        // DBNull check. A bool true becomes 1, while a missing flag throws
                        // InvalidCastException, which the catch rewraps with its message.
                        sqlParams1[4] = new SqlParameter("@bitFtpPostAccess", Convert.ToInt32(dr["bitFtpPostAccess"]));
                        sqlParams1[5] = new SqlParameter("@bitFtpGetAccess", Convert.ToInt32(dr["bitFtpGetAccess"]));
                        sqlParams1[6] = new SqlParameter("@bitHttpPostAccess", Convert.ToInt32(dr["bitHttpPostAccess"]));

                        //Execute the INSERT to the DB
                        intReturnCode = objDBAccess.SpinExecuteSQL(dbcConn1, dbtSQLTrans1, sqlCmd, sqlParams1);
                        if (intReturnCode != 0)
                            intReturnCode = 2211;
                    }
                    catch (SystemException SysE)
                    {
                        switch (intReturnCode)
                        {
                            //Throw  errors up the call stack				
                            case 8000:
                                break;
                            case 2211:
                                break;                            
                        }

                        throw new System.Exception(SysE.Message);
                    }
                }
            }
            return intReturnCode;
        }

        /// <summary>
        /// Appends the users and user groups for this group that match strLastName, strFirstName
        /// and strQueryType to the caller's table, sending strLastName as the sort column and 0 as
        /// the start index. 1120 marks an empty result and is let through.
        /// </summary>
        public DataTable GetUserAndUserGroupList(SqlConnection dbcConn1, DBAccess objDBAccess, DataTable dtUUG, string strLastName, string strFirstName, int intStartRowIndex, int intMaximumRows, string strOrderByDirection, string strQueryType)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;

            try
            {
                DataRow dr;

                sqlCmd = "usp_GetUserAndUserGroupListByUserLastNameFirstName";
                sqlParams1 = new SqlParameter[6];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@strLastName", strLastName);
                sqlParams1[2] = new SqlParameter("@strFirstName", strFirstName);
                sqlParams1[3] = new SqlParameter("@strQueryType", strQueryType);
                sqlParams1[4] = new SqlParameter("@intStartRowIndex", 0);
                sqlParams1[5] = new SqlParameter("@strSortColumn", "strLastName");                
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);

                if (dtUUG.Columns.Contains("intUserGroupID") == false)
                    dtUUG.Columns.Add("intUserGroupID");
                if (dtUUG.Columns.Contains("strUserGroupName") == false)
                    dtUUG.Columns.Add("strUserGroupName");
                if (dtUUG.Columns.Contains("intUserID") == false)
                    dtUUG.Columns.Add("intUserID");
                if (dtUUG.Columns.Contains("strUserLastName") == false)
                    dtUUG.Columns.Add("strUserLastName");
                if (dtUUG.Columns.Contains("strUserFirstName") == false)
                    dtUUG.Columns.Add("strUserFirstName");
                if (dtUUG.Columns.Contains("strUserMiddleName") == false)
                    dtUUG.Columns.Add("strUserMiddleName");
                if (dtUUG.Columns.Contains("strInstitutionalIdentifier") == false)
                    dtUUG.Columns.Add("strInstitutionalIdentifier");

                while (dbrReader1.Read())
                {
                    //Populate the datatable
                    dr = dtUUG.NewRow();
                    // All seven values go through ToString, so a DBNull in any of them becomes an
                    // empty string in the table.
                    dr["intUserGroupID"] = dbrReader1["intUserGroupID"].ToString();
                    dr["strUserGroupName"] = dbrReader1["strUserGroupName"].ToString();
                    dr["intUserID"] = dbrReader1["intUserID"].ToString();
                    dr["strUserLastName"] = dbrReader1["strUserLastName"].ToString();
                    dr["strUserFirstName"] = dbrReader1["strUserFirstName"].ToString();
                    dr["strUserMiddleName"] = dbrReader1["strUserMiddleName"].ToString();
                    dr["strInstitutionalIdentifier"] = dbrReader1["strInstitutionalIdentifier"].ToString();
                    dtUUG.Rows.Add(dr);
                }

                //Cleanup
                objDBAccess.CloseDataReader(dbrReader1);

                if (dtUUG.Rows.Count == 0)
                    intReturnCode = 1120;

                if (intReturnCode != 0)
                {
                    switch (intReturnCode)
                    {
                        case 1120:
                            break;
                        default:
                            intReturnCode = 8200;
                            throw new System.Exception("usp_GetUserAndUserGroupListByUserLastNameFirstName failed");
                    }
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }
            
            return dtUUG;
        }

        /// <summary>
        /// Builds lookup strings for the users that match the name filters, offering both "Last,
        /// First" and "Last, First Middle" for each row, shorter form first. For example, last A,
        /// first B and middle C give "A, B" and "A, B C". With an empty middle name the second form
        /// is "A, B " with a trailing space, which differs from the first and goes through its own
        /// InSQLArray test.
        /// </summary>
        public string[] GetUserAndUserGroupList(SqlConnection dbcConn1, DBAccess objDBAccess, string strLastName, string strFirstName, string strQueryType)
        {
            String sqlCmd;
            SqlParameter[] sqlParams1;
            string[] strNames = null;
            string strLastFirstName, strUserName;

            try
            {
                sqlCmd = "usp_GetUserAndUserGroupListByUserLastNameFirstName";
                sqlParams1 = new SqlParameter[6];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@strLastName", strLastName);
                sqlParams1[2] = new SqlParameter("@strFirstName", strFirstName);
                sqlParams1[3] = new SqlParameter("@strQueryType", strQueryType);
                sqlParams1[4] = new SqlParameter("@intStartRowIndex", 0);
                sqlParams1[5] = new SqlParameter("@strSortColumn", "strLastName");
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);

                while (dbrReader1.Read())
                {
                    strUserName = dbrReader1["strUserLastName"].ToString() + ", " + dbrReader1["strUserFirstName"].ToString() + " " + dbrReader1["strUserMiddleName"].ToString();
                    strLastFirstName = dbrReader1["strUserLastName"].ToString() + ", " + dbrReader1["strUserFirstName"].ToString();
                    
                    if (objDBAccess.InSQLArray(strLastFirstName, ref strNames) == false)
                        objDBAccess.AddSQLArray(strLastFirstName, ref strNames);
                    if (objDBAccess.InSQLArray(strUserName, ref strNames) == false)
                        objDBAccess.AddSQLArray(strUserName, ref strNames);
                }

                //Cleanup
                objDBAccess.CloseDataReader(dbrReader1);

                // No rows leaves the array null and sets 1120, which is let through, so the caller
                // receives null.
                if (strNames == null)
                    intReturnCode = 1120;

                if (intReturnCode != 0)
                {
                    switch (intReturnCode)
                    {
                        case 1120:
                            break;
                        default:
                            intReturnCode = 8200;
                            throw new System.Exception("usp_GetUserAndUserGroupListByUserLastNameFirstName failed");
                    }
                }
            }
            catch (SystemException SysE)
            {
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }

            return strNames;
        }

        /// <summary>
        /// Returns intUserAndUserGroupCount for this group under strQueryType, with both name
        /// filters sent as a single space. The last row read supplies the value, and no rows give
        /// 0.
        /// </summary>
        public int GetUserAndUserGroupListCount(SqlConnection dbcConn1, DBAccess objDBAccess, string strQueryType)
        {
            //Set up local variables				
            String sqlCmd;
            SqlParameter[] sqlParams1;
            int intResult;

            try
            {
                sqlCmd = "usp_GetUserAndUserGroupListByUserLastNameFirstName";
                sqlParams1 = new SqlParameter[6];
                sqlParams1[0] = new SqlParameter("@intEntityGroupID", intEntityGroupID);
                sqlParams1[1] = new SqlParameter("@strLastName", " ");
                sqlParams1[2] = new SqlParameter("@strFirstName", " ");
                sqlParams1[3] = new SqlParameter("@strQueryType", strQueryType);
                sqlParams1[4] = new SqlParameter("@intStartRowIndex", 0);
                sqlParams1[5] = new SqlParameter("@strSortColumn", "strLastName");
                dbrReader1 = objDBAccess.GetDataReader(dbcConn1, sqlCmd, 0, sqlParams1);
                intResult = 0;

                while (dbrReader1.Read())
                {                    
                    intResult = Convert.ToInt32(dbrReader1["intUserAndUserGroupCount"]);
                }

                //Cleanup
                if (dbrReader1.IsClosed == false)
                    dbrReader1.Close();
            }
            catch (SystemException SysE)
            {
                if (dbrReader1 != null && dbrReader1.IsClosed == false)
                    dbrReader1.Close();
                
                throw new System.Exception(SysE.Message);
            }
            finally
            {
                intReturnCode = 0;
            }

            return intResult;
        }
    }    
}
