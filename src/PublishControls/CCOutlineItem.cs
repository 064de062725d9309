/*
 * Naming container that holds one instantiated template for CCOutline. Implementing
 * INamingContainer scopes child IDs to each item, so one template can be instantiated many times.
 * Index and item type are fixed at construction.
 */
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BRATALOR.CMS.PublishControls
{
    /// <summary>
    /// Template container for the items of CCOutline.
    /// </summary>
    [
    ToolboxItem(false),
    AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal),
    AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)
    ]
    public class CCOutlineItem : Control, IDataItemContainer, INamingContainer
    {
        /// <summary>
        /// DataItem is only stored here. CCOutline hands rows to CCColumn children instead of
        /// setting this.
        /// </summary>
        private object dataItem;
        private int itemIndex;
        private ListItemType itemType;

        public CCOutlineItem(int itemIndex, ListItemType itemType)
        {
            this.itemIndex = itemIndex;
            this.itemType = itemType;
        }

        public virtual object DataItem
        {
            get
            {
                return dataItem;
            }
            set
            {
                dataItem = value;
            }
        }

        public virtual int ItemIndex
        {
            get
            {
                return itemIndex;
            }
        }

        public virtual ListItemType ItemType
        {
            get
            {
                return itemType;
            }
        }

        /// <summary>
        /// DataItemIndex and DisplayIndex both return ItemIndex. CCOutline creates every item with
        /// index 0, so each item reports 0 for both.
        /// </summary>
        int IDataItemContainer.DataItemIndex
        {
            get
            {
                return ItemIndex;
            }
        }

        int IDataItemContainer.DisplayIndex
        {
            get
            {
                return ItemIndex;
            }
        }
    }
}
