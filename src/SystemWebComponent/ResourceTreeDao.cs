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
        /// through its child channels (all read in one query); null where no channel matches.
        /// </summary>
        public TreeSet GetResourceTreeSet(string mWhere)
        {
            this.GetSession();
            try
            {
                IList roots = session.CreateQuery("from ResourceTree " + mWhere + " order by ResourceTreeID").List();
                if (roots.Count == 0) return null;
                ResourceTree root = (ResourceTree)roots[0];
                IList channels = session.CreateQuery("from ResourceTree order by ResourceTreeID").List();
                TreeSet tSet = new TreeSet("ResourceTree");
                tSet.Root = new TreeSetItem(root.ResourceTreeID, root.Name, root.ResourceTreeID.ToString());
                FillChildren(tSet.Root, root.ResourceTreeID, channels);
                return tSet;
            }
            finally
            {
                session.Close();
            }
        }

        private static void FillChildren(TreeSetItem mParentItem, int mParentID, IList mChannels)
        {
            foreach (ResourceTree child in mChannels)
            {
                if (child.ParentID != mParentID) continue;
                TreeSetItem item = new TreeSetItem(child.ResourceTreeID, child.Name, child.ResourceTreeID.ToString());
                mParentItem.AddChild(item);
                FillChildren(item, child.ResourceTreeID, mChannels);
            }
        }
    }
}
