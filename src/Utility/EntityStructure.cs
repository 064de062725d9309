using System.Collections.Generic;

namespace BRATALOR.Utility.DataAccessUtil
{
    /// <summary>
    /// The table that a DataAccessObj works on: its name, its fields with their types ("INT" or
    /// "STR") and its primary key.
    /// </summary>
    public class EntityStructure
    {
        private string tableName;
        private string pk;
        private Dictionary<string, string> fieldTypes = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        public EntityStructure(string mTableName)
        {
            tableName = mTableName;
        }

        public string TableName
        {
            get { return tableName; }
        }

        public string PK
        {
            get { return pk; }
        }

        public void AddFields(string mName, string mType, bool mIsNullable)
        {
            fieldTypes[mName] = mType;
        }

        public void SetPK(string mName)
        {
            pk = mName;
        }

        /// <summary>The type of a field, or null where the table has no such field.</summary>
        public string GetFieldType(string mName)
        {
            string type;
            return fieldTypes.TryGetValue(mName, out type) ? type : null;
        }
    }
}
