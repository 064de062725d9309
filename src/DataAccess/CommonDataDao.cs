/*
 * Fills a caller's DataSet from one fixed table: GetData builds a select from an optional filter
 * and sort, and opens the shared connection only for the fill.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;

namespace BRATALOR.CMS.DataAccess
{
	public class CommonDataDao
	{
		protected SqlConnection conn;
		protected string connString;
		protected string tableName;

		public CommonDataDao(string mConnectionString,string mTableName)
		{
			connString=mConnectionString;
			conn=new SqlConnection(connString);
			tableName=mTableName;
		}

		public void GetData(DataSet mDs,string mOrderBy,string mWhere,int mMaxSize)
		{
			// An empty or null filter becomes 1=1, so the where clause still parses and every row
			// matches.
			if(mWhere=="" || mWhere==null) mWhere="1=1";
			try
			{
				conn.Open();
				string strSQL="select * from " + tableName + " where " + mWhere;
				if ( mOrderBy!="" && mOrderBy!=null) strSQL=strSQL+" order by " + mOrderBy;
				SqlDataAdapter dataCommand=new SqlDataAdapter(strSQL,conn);
				// Clearing the named table first makes repeated calls replace its rows instead of
				// appending; Fill then takes at most mMaxSize rows from the first, and 0 takes
				// all.
				if(mDs.Tables.Contains(tableName))mDs.Tables[tableName].Rows.Clear();
				dataCommand.Fill(mDs,0,mMaxSize,tableName);
			}
			catch(Exception e)
			{
				throw e;
			}
			finally{
				conn.Close();
			}
		}
	}
}
