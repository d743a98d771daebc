using System.Collections.Generic;
using System.Data.SqlClient;

namespace DravaNo
{
    /// <summary>
    /// Labels holds the site's texts (the Labels table) by name, loaded once through
    /// LabelsGetList and kept in the session under "objLabels".
    /// </summary>
    public class Labels
    {
        Dictionary<string, string> dicLabels = new Dictionary<string, string>();
        SqlDataReader objDataReader;

        /// <summary>
        /// Loads every label; returns how many there are.
        /// </summary>
        public int GetData(SqlConnection dbcConn1, DBAccess objDBAccess)
        {
            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "LabelsGetList";
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCommand.Connection = dbcConn1;

            objDataReader = objDBAccess.GetDataReader(sqlCommand, objDataReader);
            while (objDataReader.Read())
            {
                dicLabels[(string)objDataReader["LabelName"]] = (string)objDataReader["LabelText"];
            }
            objDataReader.Close();
            return dicLabels.Count;
        }

        /// <summary>
        /// The text of the label named, or "" when there is none.
        /// </summary>
        public string GetLabel(string strLabelName)
        {
            string strText;
            return dicLabels.TryGetValue(strLabelName, out strText) ? strText : "";
        }
    }
}
