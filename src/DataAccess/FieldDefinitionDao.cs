/*
 * Data access for field definitions and their lookup items through NHibernate. Each method opens a
 * session through the base class, runs one query or change, flushes, and closes the session in a
 * finally block. Filters arrive as raw HQL text placed right after the entity name, so a caller
 * passes either nothing or a whole "where ..." clause. Lookup items form a tree through
 * ChildNotes, and GetLookupTree turns a query result into a TreeSet rooted at its first row.
 */
using System.Collections;
using NHibernate;
using NHibernate.Cfg;
using BRATALOR.Utility.Tree;
using BRATALOR.CMS.Model;


namespace BRATALOR.CMS.DataAccess
{
    /// <summary>
    /// FieldDefinitionDao 的摘要说明。
    /// </summary>
    public class FieldDefinitionDao: BRATALOR.SystemWebComponent.DataAccess.HibDaoBase
    {
        //构造函数
        public FieldDefinitionDao(ISessionFactory mSessionFactory)
            : base(mSessionFactory)
        { }

        /// <summary>
        /// mWhere sits between the entity name and the ORDER BY, so it must be empty or a complete
        /// where clause. Results come sorted by FieldOrder.
        /// </summary>
        public IList GetFieldDefinition(string mWhere)
        {
            this.GetSession();
            try
            {
                IQuery m_query = session.CreateQuery("from CMS_FieldDefinition " + mWhere + " order by FieldOrder ASC");

                //执行查询后返回的是一个SQLQuery列表
                IList m_fielddefinition = m_query.List();
                session.Flush();

                return m_fielddefinition;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// The generated identifier is read after Flush has written the row, then cast to int.
        /// </summary>
        public int AddFieldDefinition(CMS_FieldDefinition model)
        {
            this.GetSession();
            try
            {
                session.Save(model);
                session.Flush();
                return (int)session.GetIdentifier(model);
            }
            finally
            {
                session.Close();
            }
        }
        public void UpdateFieldDefinition(CMS_FieldDefinition model)
        {
            this.GetSession();
            try
            {
                // SaveOrUpdate lets the same call insert a new model or update an existing one.
                session.SaveOrUpdate(model);
                session.Flush();
            }
            finally
            {
                session.Close();
            }
        }
        public void DeleteFieldDefinition(string mWhere)
        {
            this.GetSession();
            try
            {
                // Deletes every definition that matches the HQL filter; an empty filter matches
                // all rows.
                session.Delete("from CMS_FieldDefinition " + mWhere);
                session.Flush();
            }
            finally
            {
                session.Close();
            }
        }


        //*************************Lookup******************************

        public int AddFieldLookup(CMS_FieldLookup model)
        {
            this.GetSession();
            try
            {
                session.Save(model);
                session.Flush();
                return (int)session.GetIdentifier(model);
            }
            finally
            {
                session.Close();
            }

        }
        public void UpdateFieldLookup(CMS_FieldLookup model)
        {
            this.GetSession();
            try
            {
                session.SaveOrUpdate(model);
                session.Flush();
            }
            finally
            {
                session.Close();
            }
        }
        /// <summary>
        /// Unlinks the node from its children, its field definition and its parent collection
        /// before deleting it. The parent is looked up by ParentID, and a missing parent is
        /// skipped. An unknown id leaves fdlNode null, and the next line then throws.
        /// </summary>
        public void DeleteFieldLookup(int id)
        {
            this.GetSession();
            try
            {
                //查询出该结点
                CMS_FieldLookup fdlNode = session.Get(typeof(CMS_FieldLookup), id) as CMS_FieldLookup;
                fdlNode.ChildNotes.Clear();
                //在字段定义下删除该结点
                CMS_FieldDefinition fdd = fdlNode.FieldDefinition;
                fdd.FieldLookups.Remove(fdlNode);
                //在父结点的childnodes集合下删除该结点
                CMS_FieldLookup fdlParent = session.Get(typeof(CMS_FieldLookup), fdlNode.ParentID) as CMS_FieldLookup;
                if (fdlParent != null) fdlParent.ChildNotes.Remove(fdlNode);
                //从数据库中删除
                session.Delete(fdlNode);
                session.Flush();
            }
            finally
            {
                session.Close();
            }
        }
        public IList GetFieldLookup(string mWhere)
        {
            this.GetSession();
            try
            {
                // Rows are sorted by ParentID, then LookupOrder. GetLookupTree treats row 0 of
                // this order as the tree root.
                IQuery m_query = session.CreateQuery("from CMS_FieldLookup " + mWhere + " order by ParentID,LookupOrder ASC");

                //执行查询后返回的是一个SQLQuery列表
                IList m_fieldlookup = m_query.List();
                session.Flush();

                return m_fieldlookup;
            }
            finally
            {
                session.Close();
            }
        }
        /// <summary>
        /// Returns null when no rows match. Only the first row is used; its ChildNotes are walked
        /// recursively, so other rows count only if they can be reached from it. Each item carries
        /// the lookup ID, its text, and the ID as a string.
        /// </summary>
        public TreeSet GetLookupTree(string mWhere)
        {
            TreeSet tSet = null;
            IList fieldLookups = GetFieldLookup(mWhere);
            if (fieldLookups != null && fieldLookups.Count > 0)
            {
                tSet = new TreeSet("LookupTree");
                CMS_FieldLookup root = fieldLookups[0] as CMS_FieldLookup;
                TreeSetItem tRoot = new TreeSetItem(root.FieldLookupID, root.LookupText, root.FieldLookupID.ToString());
                tSet.Root = tRoot;
                foreach (CMS_FieldLookup fdl in root.ChildNotes)
                {
                    FillTreeSet(fdl, tRoot);
                }
            }

            return tSet;
        }
        /// <summary>
        /// Depth-first: adds the node under its parent, then recurses into its children in list
        /// order, so recursion depth equals tree depth.
        /// </summary>
        private void FillTreeSet(CMS_FieldLookup mNode, TreeSetItem mParentItem)   //mNode就是当前要处理的结点，mParentItem就是加入这个节点的父结点
        {
            //递归
            TreeSetItem currItem=new TreeSetItem(mNode.FieldLookupID,mNode.LookupText,mNode.FieldLookupID.ToString());
            mParentItem.AddChild(currItem);
            for(int i=0;i<mNode.ChildNotes.Count;i++)
            {
                FillTreeSet(mNode.ChildNotes[i] as CMS_FieldLookup, currItem);
            }
        }
    }
}
