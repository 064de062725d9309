/*
 * Carries one channel row as ResourceTreeDao reads it through NHibernate, where ResourceTreeID and
 * Name become a tree item's id, value and text.
 */
namespace BRATALOR.SystemWebComponent.DataAccess
{
    /// <summary>
    /// A channel of the site's channel tree (table CMS_ResourceTree).
    /// </summary>
    public class ResourceTree
    {
        private int resourceTreeID;
        private string code;
        private string name;
        private int parentID;

        public int ResourceTreeID
        {
            get { return resourceTreeID; }
            set { resourceTreeID = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// FillChildren hangs a channel under the one whose ResourceTreeID equals this value.
        /// </summary>
        public int ParentID
        {
            get { return parentID; }
            set { parentID = value; }
        }
    }
}
