using System.Collections;
using NHibernate;
using BRATALOR.Utility.Tree;

namespace BRATALOR.SystemWebComponent.DataAccess
{
    /// <summary>
    /// Reads the channel tree.
    /// </summary>
    public class ResourceTreeDao : HibDaoBase
    {
        public ResourceTreeDao(ISessionFactory mSessionFactory)
            : base(mSessionFactory)
        { }

        /// <summary>
        /// The tree from the first channel that mWhere picks (such as " Where Code='news'") down
        /// through its child channels; null where no channel matches.
        /// </summary>
        public TreeSet GetResourceTreeSet(string mWhere)
        {
            this.GetSession();
            try
            {
                IList roots = session.CreateQuery("from ResourceTree " + mWhere + " order by ResourceTreeID").List();
                if (roots.Count == 0) return null;
                ResourceTree root = (ResourceTree)roots[0];
                TreeSet tSet = new TreeSet("ResourceTree");
                tSet.Root = new TreeSetItem(root.ResourceTreeID, root.Name, root.ResourceTreeID.ToString());
                FillChildren(tSet.Root, root.ResourceTreeID);
                return tSet;
            }
            finally
            {
                session.Close();
            }
        }

        private void FillChildren(TreeSetItem mParentItem, int mParentID)
        {
            IList children = session.CreateQuery("from ResourceTree where ParentID = :parentID order by ResourceTreeID")
                .SetInt32("parentID", mParentID).List();
            foreach (ResourceTree child in children)
            {
                TreeSetItem item = new TreeSetItem(child.ResourceTreeID, child.Name, child.ResourceTreeID.ToString());
                mParentItem.AddChild(item);
                FillChildren(item, child.ResourceTreeID);
            }
        }
    }
}
