/*
 * Reads and writes rows of the CMS_MetaData table through a DataAccessObj built from an
 * EntityStructure that lists the table's columns. One constructor derives the columns from field
 * definitions and the other uses a fixed mapping. Every query and write method then hands its data
 * or filter to that shared object. ID lookups first turn string IDs into integer literals, while
 * the general lookups pass the caller's field list, order and where strings on unchanged.
 */
using System;
using System.Data;
using NHibernate;
using System.Collections;
using BRATALOR.Utility.DataAccessUtil;

namespace BRATALOR.CMS.DataAccess
{
	/// <summary>
	///	ADO.NET Data Access Class Base for MetaData
	/// </summary>
	public class MetaDataDao
	{ 
        /// <summary>
        /// Shared by every method. Whichever constructor runs creates it once, and it carries the
        /// column layout used for all later reads and writes.
        /// </summary>
        protected DataAccessObj dao;

        //dao-meta data dao constructor with fields-2008/06/21 
        public MetaDataDao(string mConnectionString, IList fields)
        {
            // Each element of fields is cast to CMS_FieldDefinition by the foreach, so any other
            // element type throws. Each FieldDbColumnName is registered as a STR column, and
            // MetaDataID is named as the primary key.
            EntityStructure mEntityStructure = new EntityStructure("CMS_MetaData");
            foreach (Model.CMS_FieldDefinition f in fields)
            {
                mEntityStructure.AddFields(f.FieldDbColumnName, "STR", false);
                mEntityStructure.SetPK("MetaDataID");
            }
            // The structure must be complete before DataAccessObj is created from it, so column
            // changes belong above this line.
            this.dao = new DataAccessObj(mEntityStructure, mConnectionString);
        }
        //dao - metadata constructor without fields - 2008/06/21
        public MetaDataDao(string mConnectionString)
        {
            // Builds the fixed mapping for CMS_MetaData. MetaDataID and ChannelID are INT columns
            // and every other column is STR, including numeric-looking ones such as ClickCount and
            // date-like ones such as opDate1.
            EntityStructure mEntityStructure = new EntityStructure("CMS_MetaData");
            #region Field Mapping

            mEntityStructure.AddFields("MetaDataID", "INT", false);
            mEntityStructure.AddFields("ChannelID", "INT", false);
            mEntityStructure.AddFields("Title", "STR", false);
            mEntityStructure.AddFields("Identifier", "STR", false);
            mEntityStructure.AddFields("Creator", "STR", false);
            mEntityStructure.AddFields("Subject", "STR", false);
            mEntityStructure.AddFields("Classification", "STR", false);
            mEntityStructure.AddFields("Description", "STR", false);
            mEntityStructure.AddFields("Publisher", "STR", false);
            mEntityStructure.AddFields("LanguageId", "STR", false);
            mEntityStructure.AddFields("DocDate", "STR", false);
            mEntityStructure.AddFields("Coverag", "STR", false);
            mEntityStructure.AddFields("Relation", "STR", false);
            mEntityStructure.AddFields("Type", "STR", false);
            mEntityStructure.AddFields("FormatOfData", "STR", false);
            mEntityStructure.AddFields("Rights", "STR", false);
            mEntityStructure.AddFields("LastModifiedBy", "STR", false);
            mEntityStructure.AddFields("Screenshot", "STR", false);
            mEntityStructure.AddFields("contributor", "STR", false);
            mEntityStructure.AddFields("source", "STR", false);
            mEntityStructure.AddFields("IsFree", "STR", false);
            mEntityStructure.AddFields("Attributes", "STR", false);
            mEntityStructure.AddFields("FilePath", "STR", false);
            mEntityStructure.AddFields("opUserName1", "STR", false);
            mEntityStructure.AddFields("opUserName2", "STR", false);
            mEntityStructure.AddFields("opUserName3", "STR", false);
            mEntityStructure.AddFields("opUserName4", "STR", false);
            mEntityStructure.AddFields("opUserName5", "STR", false);
            mEntityStructure.AddFields("opUserName6", "STR", false);
            mEntityStructure.AddFields("opUserName7", "STR", false);
            mEntityStructure.AddFields("StatusCode", "STR", false);
            mEntityStructure.AddFields("Attribute01", "STR", false);
            mEntityStructure.AddFields("Attribute02", "STR", false);
            mEntityStructure.AddFields("Attribute03", "STR", false);
            mEntityStructure.AddFields("Attribute04", "STR", false);
            mEntityStructure.AddFields("Attribute05", "STR", false);
            mEntityStructure.AddFields("Attribute06", "STR", false);
            mEntityStructure.AddFields("Attribute07", "STR", false);
            mEntityStructure.AddFields("Attribute08", "STR", false);
            mEntityStructure.AddFields("Attribute09", "STR", false);
            mEntityStructure.AddFields("Attribute10", "STR", false);
            mEntityStructure.AddFields("Attribute11", "STR", false);
            mEntityStructure.AddFields("Attribute12", "STR", false);
            mEntityStructure.AddFields("Attribute13", "STR", false);
            mEntityStructure.AddFields("Attribute14", "STR", false);
            mEntityStructure.AddFields("Attribute15", "STR", false);
            mEntityStructure.AddFields("Attribute16", "STR", false);
            mEntityStructure.AddFields("Attribute17", "STR", false);
            mEntityStructure.AddFields("Attribute18", "STR", false);
            mEntityStructure.AddFields("Attribute19", "STR", false);
            mEntityStructure.AddFields("Attribute20", "STR", false);
            mEntityStructure.AddFields("Attribute21", "STR", false);
            mEntityStructure.AddFields("Attribute22", "STR", false);
            mEntityStructure.AddFields("Attribute23", "STR", false);
            mEntityStructure.AddFields("Attribute24", "STR", false);
            mEntityStructure.AddFields("Attribute25", "STR", false);
            mEntityStructure.AddFields("Attribute26", "STR", false);
            mEntityStructure.AddFields("Attribute27", "STR", false);
            mEntityStructure.AddFields("Attribute28", "STR", false);
            mEntityStructure.AddFields("Attribute29", "STR", false);
            mEntityStructure.AddFields("Attribute30", "STR", false);
            mEntityStructure.AddFields("Attribute31", "STR", false);
            mEntityStructure.AddFields("Attribute32", "STR", false);
            mEntityStructure.AddFields("Attribute33", "STR", false);
            mEntityStructure.AddFields("Attribute34", "STR", false);
            mEntityStructure.AddFields("Attribute35", "STR", false);
            mEntityStructure.AddFields("Attribute36", "STR", false);
            mEntityStructure.AddFields("Attribute37", "STR", false);
            mEntityStructure.AddFields("Attribute38", "STR", false);
            mEntityStructure.AddFields("Attribute39", "STR", false);
            mEntityStructure.AddFields("Attribute40", "STR", false);
            mEntityStructure.AddFields("Attribute41", "STR", false);
            mEntityStructure.AddFields("Attribute42", "STR", false);
            mEntityStructure.AddFields("Attribute43", "STR", false);
            mEntityStructure.AddFields("Attribute44", "STR", false);
            mEntityStructure.AddFields("Attribute45", "STR", false);
            mEntityStructure.AddFields("Attribute46", "STR", false);
            mEntityStructure.AddFields("Attribute47", "STR", false);
            mEntityStructure.AddFields("Attribute48", "STR", false);
            mEntityStructure.AddFields("Attribute49", "STR", false);
            mEntityStructure.AddFields("Attribute50", "STR", false);
            mEntityStructure.AddFields("Attribute51", "STR", false);
            mEntityStructure.AddFields("Attribute52", "STR", false);
            mEntityStructure.AddFields("Attribute53", "STR", false);
            mEntityStructure.AddFields("Attribute54", "STR", false);
            mEntityStructure.AddFields("Attribute55", "STR", false);
            mEntityStructure.AddFields("Attribute56", "STR", false);
            mEntityStructure.AddFields("Attribute57", "STR", false);
            mEntityStructure.AddFields("Attribute58", "STR", false);
            mEntityStructure.AddFields("Attribute59", "STR", false);
            mEntityStructure.AddFields("Attribute60", "STR", false);
            mEntityStructure.AddFields("FullText", "STR", false);
            mEntityStructure.AddFields("Url", "STR", false);
            mEntityStructure.AddFields("Keyword", "STR", false);
            mEntityStructure.AddFields("ImagePath", "STR", false);
            mEntityStructure.AddFields("CreatorAddress", "STR", false);
            mEntityStructure.AddFields("CreatorEmail", "STR", false);
            mEntityStructure.AddFields("ContributorAddress", "STR", false);
            mEntityStructure.AddFields("ContributorEmail", "STR", false);
            mEntityStructure.AddFields("ContributorType", "STR", false);
            mEntityStructure.AddFields("opDate1", "STR", false);
            mEntityStructure.AddFields("opDate2", "STR", false);
            mEntityStructure.AddFields("opDate3", "STR", false);
            mEntityStructure.AddFields("opDate4", "STR", false);
            mEntityStructure.AddFields("opDate5", "STR", false);
            mEntityStructure.AddFields("opDate6", "STR", false);
            mEntityStructure.AddFields("opDate7", "STR", false);
            mEntityStructure.AddFields("ClickCount", "STR", false);
            mEntityStructure.SetPK("MetaDataID");
            #endregion

            // The connection string goes to DataAccessObj together with the finished structure.
            this.dao = new DataAccessObj(mEntityStructure, mConnectionString);

        }

        #region 原有的Add,AddMetaData方法
        /// <summary>
        /// Copies the hashtable into a SortedList, which orders entries by key, and then inserts it
        /// like AddMetaData(SortedList). The keys must be mutually comparable, or the SortedList
        /// constructor throws.
        /// </summary>
        public void AddMetaData(Hashtable metaData)
        {
            SortedList data = new SortedList(metaData);
            this.dao.InsertData(data);
        }

        #endregion

        /// <summary>
        /// Turns an ID string into an integer literal for a SQL filter, or into NULL when it does
        /// not parse. "42" gives 42, and " 7" gives 7 because int.TryParse accepts surrounding
        /// spaces. "abc", an empty string and null all give NULL, which matches no row in an
        /// equality or IN test.
        /// </summary>
        private static string ToIdLiteral(string id)
        {
            int value;
            return int.TryParse(id, out value) ? value.ToString() : "NULL";
        }

        /// <summary>
        /// Select MetaData Data
        /// </summary>
        /// <param name="dsMetaData">Dataset to fill</param>
        /// <param name="pkValue">Primary Key</param>
        public void GetMetaData(DataSet dsMetaData, string metaDataID)
        {
            // Ensures the dataset has a CMS_MetaData table before the fetch. The other GetMetaData
            // overloads do the same.
            if (!dsMetaData.Tables.Contains("CMS_MetaData")) dsMetaData.Tables.Add("CMS_MetaData");
            // The filter is MetaDataID= followed by the parsed literal, such as "MetaDataID= 42"
            // or "MetaDataID= NULL".
            this.dao.GetData(dsMetaData, "MetaDataID= " + ToIdLiteral(metaDataID));
        }

        /// <summary>
        /// Fetches every row whose MetaDataID appears in the given string IDs, using a single IN
        /// filter. A null array throws at the foreach.
        /// </summary>
        public void GetMetaData(DataSet dsMetaData, string[] metaDataIDs)
        {
            if (!dsMetaData.Tables.Contains("CMS_MetaData")) dsMetaData.Tables.Add("CMS_MetaData");
            string where = "";
            // Each ID becomes a literal followed by a comma. IDs "5" and "x" give "5,NULL,", and
            // cutting the trailing comma yields "MetaDataID in (5,NULL)".
            foreach (string id in metaDataIDs)
            {
                where = where + ToIdLiteral(id) + ",";
            }
            // An empty array would leave where empty, and Substring would then throw for a length
            // of -1. "NULL," is used instead, yielding "in (NULL)", which returns no rows.
            if (metaDataIDs.Length == 0) where = "NULL,";
            where = where.Substring(0, where.Length - 1);
            this.dao.GetData(dsMetaData, "MetaDataID in (" + where + ")");
        }

        /// <summary>
        /// Select MetaData Data
        /// </summary>
        /// <param name="dsMetaData">Dataset to fill</param>
        /// <param name="mOrderby">order By String</param>
        /// <param name="mWhere">Filter string</param>
        /// <param name="mMaxSize">max record Size</param>

        public void GetMetaData(DataSet dsMetaData, string mOrderby, string mWhere, int mMaxSize)
        {
            // Uses "*" as the field list, so all columns are requested.
            this.GetMetaData(dsMetaData, "*", mOrderby, mWhere, mMaxSize);
        }

        /// <summary>
        /// Select MetaData Data
        /// </summary>
        /// <param name="dsMetaData">Dataset to fill</param>
        /// <param name="mFieldList">Requesting FieldList</param>
        /// <param name="mOrderby">order By String</param>
        /// <param name="mWhere">Filter string</param>
        /// <param name="mMaxSize">max record Size</param>
        public void GetMetaData(DataSet dsMetaData, string mFieldList, string mOrderby, string mWhere, int mMaxSize)
        {
            // The field list, order, where and size values reach DataAccessObj.GetData unchanged,
            // so callers must supply valid SQL fragments for CMS_MetaData themselves.
            if (!dsMetaData.Tables.Contains("CMS_MetaData")) dsMetaData.Tables.Add("CMS_MetaData");
            this.dao.GetData(dsMetaData, mFieldList, mOrderby, mWhere, mMaxSize);
        }

        public void GetStatusCode(DataTable dtStatus)
        {
            // Runs a fixed statement into the given DataTable, producing one row per distinct
            // StatusCode value in CMS_MetaData.
            this.dao.GetData(dtStatus,"select distinct StatusCode from CMS_MetaData");
        }


        public void AddMetaData(SortedList row)
        {
            this.dao.InsertData(row);
        }

        /// <summary>
        /// Update MetaDataData Data
        /// </summary>
        /// <param name="dsMetaData">Dataset to update</param>
        /// <param name="pkValue">Primary Key</param>
        public void UpdateMetaData(SortedList row, int pkValue)
        {
            // Update and delete take the key as an int, unlike the GetMetaData lookups, which
            // parse string IDs through ToIdLiteral.
            this.dao.UpdateData(row, pkValue);
        }

        /// <summary>
        /// Delete MetaData Data
        /// </summary>
        /// <param name="pkValue">Primary Key</param>
        public void DeleteMetaData(int pkValue)
        {
            this.dao.DeleteData(pkValue);
        }
    }
}
