using System.Collections.Generic;

namespace BRATALOR.Utility.Tree
{
    /// <summary>
    /// A named tree of items, such as the lookup tree of a field or the channel tree.
    /// </summary>
    public class TreeSet
    {
        private string name;
        private TreeSetItem root;

        public TreeSet(string mName)
        {
            name = mName;
        }

        public string Name
        {
            get { return name; }
        }

        public TreeSetItem Root
        {
            get { return root; }
            set { root = value; }
        }
    }

    /// <summary>
    /// An item of a TreeSet: its id, the text shown and the value it stands for, and the items
    /// below it.
    /// </summary>
    public class TreeSetItem
    {
        private int id;
        private string text;
        private string value;
        private List<TreeSetItem> children = new List<TreeSetItem>();

        public TreeSetItem(int mID, string mText, string mValue)
        {
            id = mID;
            text = mText;
            value = mValue;
        }

        public int ID
        {
            get { return id; }
        }

        public string Text
        {
            get { return text; }
        }

        public string Value
        {
            get { return value; }
        }

        public IList<TreeSetItem> Children
        {
            get { return children; }
        }

        public void AddChild(TreeSetItem mChild)
        {
            children.Add(mChild);
        }
    }
}
