/*
 * Two plain data holders. ProcessNodeModel is a number, name and code triple set through its
 * constructor. CMS_FieldLookup is a serializable lookup item that points to its field definition
 * and holds child items, which together form a tree.
 */
using System;
using System.Collections;

namespace BRATALOR.CMS.Model
{
	/// <summary>
	/// ProcessNodeModel 的摘要说明。
	/// </summary>
	public class ProcessNodeModel
	{
		private int orderNumber;
		private string nodeName;
		private string nodeCode;

		public ProcessNodeModel(int mOrderNumber,string mNodeName,string mNodeCode)
		{
			orderNumber=mOrderNumber;
			nodeName=mNodeName;
			nodeCode=mNodeCode;
		}

		public int OrderNumber
		{
			get { return orderNumber ; }
			set { orderNumber = value; }
		}
		public string NodeName
		{
			get { return nodeName ; }
			set { nodeName = value; }
		}
		public string NodeCode
		{
			get { return nodeCode ; }
			set { nodeCode = value; }
		}
	}
	
	/// <summary>
	/// CMS_FieldLookup 的摘要说明。
	/// </summary>
	[Serializable]
	public class CMS_FieldLookup
	{

		public CMS_FieldLookup()
		{
		}
		//*************************** Property *****************************
		public string LookupText
		{
			get{ return _LookupText;}
			set{_LookupText=value;}
		}
		/// <summary>
		/// DeleteFieldLookup loads the parent by this ID and goes on without error when no parent
		/// matches.
		/// </summary>
		public int ParentID
		{
			get{ return _ParentID;}
			set{_ParentID=value;}
		}
		public int FieldLookupID
		{
			get{ return _FieldLookupID;}
			set{_FieldLookupID=value;}
		}
		public int LookupOrder
		{
			get{ return _LookupOrder;}
			set{_LookupOrder=value;}
		}
		public string LookupValue
		{
			get{ return _LookupValue;}
			set{_LookupValue=value;}
		}
		/// <summary>
		/// Kept apart from FieldDefinition, so setting one does not change the other.
		/// </summary>
		public int FieldDefinitionID
		{
			get{ return _FieldDefinitionID;}
			set{_FieldDefinitionID=value;}
		}
		/// <summary>
		/// Child lookup items. The DAO walks this list to build the tree and clears it before a
		/// delete. It stays null until something assigns it.
		/// </summary>
		public IList ChildNotes
		{
			get{ return _ChildNotes;}
			set{_ChildNotes=value;}
		}
		public CMS_FieldDefinition FieldDefinition
		{
			get{ return _FieldDefinition;}
			set{_FieldDefinition=value;}
		}
		//*************************** Private Property *****************************
		private string _LookupText;
		private int _ParentID;
		private int _FieldLookupID;
		private int _LookupOrder;
		private string _LookupValue;
		private int _FieldDefinitionID;
		private IList _ChildNotes;
		private CMS_FieldDefinition _FieldDefinition;
	}
}
