using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace BRATALOR.Utility.DataAccessUtil
{
    /// <summary>
    /// Reads and writes the rows of one table, described by an EntityStructure, through
    /// System.Data.SqlClient. Values are sent as parameters typed by their field's type; where and
    /// order-by strings are used as given.
    /// </summary>
    public class DataAccessObj
    {
        private EntityStructure entity;
        private string connString;

        public DataAccessObj(EntityStructure mEntity, string mConnectionString)
        {
            entity = mEntity;
            connString = mConnectionString;
        }

        /// <summary>
        /// Inserts a row of the values keyed by column name. The primary key is left to the
        /// database, and keys that are no field of the table are passed over.
        /// </summary>
        public void InsertData(SortedList mRow)
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            SqlCommand cmd = new SqlCommand();
            foreach (DictionaryEntry entry in mRow)
            {
                string name = (string)entry.Key;
                if (!AddParameter(cmd, name, entry.Value)) continue;
                columns.Append(columns.Length == 0 ? "" : ",").Append(name);
                values.Append(values.Length == 0 ? "@" : ",@").Append(name);
            }
            cmd.CommandText = "insert into " + entity.TableName + " (" + columns + ") values (" + values + ")";
            Execute(cmd);
        }

        /// <summary>
        /// Sets the values keyed by column name on the row whose primary key is mPKValue.
        /// </summary>
        public void UpdateData(SortedList mRow, int mPKValue)
        {
            StringBuilder sets = new StringBuilder();
            SqlCommand cmd = new SqlCommand();
            foreach (DictionaryEntry entry in mRow)
            {
                string name = (string)entry.Key;
                if (!AddParameter(cmd, name, entry.Value)) continue;
                sets.Append(sets.Length == 0 ? "" : ",").Append(name).Append("=@").Append(name);
            }
            cmd.CommandText = "update " + entity.TableName + " set " + sets + " where " + entity.PK + "=@PKValue";
            cmd.Parameters.Add("@PKValue", SqlDbType.Int).Value = mPKValue;
            Execute(cmd);
        }

        public void DeleteData(int mPKValue)
        {
            SqlCommand cmd = new SqlCommand("delete from " + entity.TableName + " where " + entity.PK + "=@PKValue");
            cmd.Parameters.Add("@PKValue", SqlDbType.Int).Value = mPKValue;
            Execute(cmd);
        }

        /// <summary>Fills the table named after the entity's table with the rows mWhere picks.</summary>
        public void GetData(DataSet mDs, string mWhere)
        {
            Fill(mDs, "select * from " + entity.TableName + " where " + mWhere, 0);
        }

        /// <summary>
        /// Fills the table named after the entity's table with the fields of mFieldList, at most
        /// mMaxSize rows (0 means all). An empty where or order by is left out.
        /// </summary>
        public void GetData(DataSet mDs, string mFieldList, string mOrderBy, string mWhere, int mMaxSize)
        {
            string sql = "select " + mFieldList + " from " + entity.TableName;
            if (!String.IsNullOrEmpty(mWhere)) sql += " where " + mWhere;
            if (!String.IsNullOrEmpty(mOrderBy)) sql += " order by " + mOrderBy;
            Fill(mDs, sql, mMaxSize);
        }

        public void GetData(DataTable mDt, string mSql)
        {
            using (SqlConnection conn = new SqlConnection(connString))
            {
                new SqlDataAdapter(mSql, conn).Fill(mDt);
            }
        }

        private void Fill(DataSet mDs, string mSql, int mMaxSize)
        {
            using (SqlConnection conn = new SqlConnection(connString))
            {
                new SqlDataAdapter(mSql, conn).Fill(mDs, 0, mMaxSize, entity.TableName);
            }
        }

        private bool AddParameter(SqlCommand mCmd, string mName, object mValue)
        {
            string type = entity.GetFieldType(mName);
            if (type == null || String.Equals(mName, entity.PK, StringComparison.OrdinalIgnoreCase)) return false;
            SqlParameter p = mCmd.Parameters.Add("@" + mName, type == "INT" ? SqlDbType.Int : SqlDbType.NVarChar);
            p.Value = mValue ?? DBNull.Value;
            return true;
        }

        private void Execute(SqlCommand mCmd)
        {
            using (SqlConnection conn = new SqlConnection(connString))
            {
                mCmd.Connection = conn;
                conn.Open();
                mCmd.ExecuteNonQuery();
            }
        }
    }
}
