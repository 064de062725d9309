/*
 * Serializable data holder describing one field of a channel: display type, database column,
 * sizes, order and flags. Each property stores and returns its backing field with no checks. Flags
 * such as IsSearchable are strings, and FieldLookups stays null until assigned.
 */
using System;
using System.Collections;


namespace BRATALOR.CMS.Model
{
	/// <summary>
	///	物件 for CMS_FieldDefinition
	/// </summary>
	[Serializable]
	public class CMS_FieldDefinition
	{
		private string _SubTypeCode;
		private string _FieldDisplayTypeCode;
		private string _FieldDbColumnName;
		/// <summary>
		/// ChannelID, FieldDefinitionID and the size and order values are 0 until set.
		/// </summary>
		private int _ChannelID;
		private int _FieldDefinitionID;
		private int _FieldHSize;
		private string _FieldDisplayName;
		private int _FieldOrder;
		private int _FieldSize;
		private string _IsSearchable;
		private string _IsSortable;
		private string _IsShown;
		private string _IsGenerated;
		private string _RefData;
        
        private IList _FieldLookups;

		
		public CMS_FieldDefinition()
		{
		}

		#region Public properties

		public string SubTypeCode
		{
			get { return _SubTypeCode; }
			set { _SubTypeCode = value; }
		}

		public string FieldDisplayTypeCode
		{
			get { return _FieldDisplayTypeCode; }
			set { _FieldDisplayTypeCode = value; }
		}

		/// <summary>
		/// MetaDataDao registers this name as a STR column when it is built from a list of
		/// definitions.
		/// </summary>
		public string FieldDbColumnName
		{
			get { return _FieldDbColumnName; }
			set { _FieldDbColumnName = value; }
		}

		public int ChannelID
		{
			get { return _ChannelID; }
			set { _ChannelID = value; }
		}

		public int FieldDefinitionID
		{
			get { return _FieldDefinitionID; }
			set { _FieldDefinitionID = value; }
		}

		public int FieldHSize
		{
			get { return _FieldHSize; }
			set { _FieldHSize = value; }
		}

		public string FieldDisplayName
		{
			get { return _FieldDisplayName; }
			set { _FieldDisplayName = value; }
		}
        public string IsGenerated
        {
            get { return _IsGenerated;  }
            set { _IsGenerated = value; }
        }
		public int FieldOrder
		{
			get { return _FieldOrder; }
			set { _FieldOrder = value; }
		}

		public int FieldSize
		{
			get { return _FieldSize; }
			set { _FieldSize = value; }
		}

		public string IsSearchable
		{
			get { return _IsSearchable; }
			set { _IsSearchable = value; }
		}

		public string IsSortable
		{
			get { return _IsSortable; }
			set { _IsSortable = value; }
		}

		public string IsShown
		{
			get { return _IsShown; }
			set { _IsShown = value; }
		}


		public string RefData
		{
			get { return _RefData; }
			set { _RefData = value; }
		}
        /// <summary>
        /// Any IList is accepted, and nothing here checks its element type.
        /// </summary>
        public IList FieldLookups
        {
            get { return _FieldLookups; }
            set { _FieldLookups = value; }
        }

		#endregion
	}
}
