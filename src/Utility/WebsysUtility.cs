using System.Web.UI.WebControls;
using BRATALOR.Utility.Tree;

namespace BRATALOR.Utility.Web
{
    public class WebsysUtility
    {
        /// <summary>
        /// Fills the TreeView with one node per item of the set, nested as in the set. Each node
        /// shows the item's text and links to mUrl followed by the item's value, in mTarget.
        /// </summary>
        public static void FillTreeView(TreeView mTreeView, TreeSet mTreeSet, string mTarget, string mUrl)
        {
            mTreeView.Nodes.Clear();
            if (mTreeSet == null || mTreeSet.Root == null) return;
            mTreeView.Nodes.Add(CreateNode(mTreeSet.Root, mTarget, mUrl));
        }

        private static TreeNode CreateNode(TreeSetItem mItem, string mTarget, string mUrl)
        {
            TreeNode node = new TreeNode(mItem.Text, mItem.Value);
            node.NavigateUrl = mUrl + mItem.Value;
            node.Target = mTarget;
            foreach (TreeSetItem child in mItem.Children)
            {
                node.ChildNodes.Add(CreateNode(child, mTarget, mUrl));
            }
            return node;
        }
    }
}
