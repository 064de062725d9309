/*
 * Wraps an ASP.NET ListBox so a field can be edited as a list. Value maps to the selected item's
 * value, and Items and SelectionMode pass straight through to the inner control.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BRATALOR.SystemBase;

namespace BRATALOR.CMS.Controls
{
    public class CCListBox : CCBase
    {
        public override string Value
        {
            get {
                ListControl li = (ListControl)(m_ctlValue);
                return li.SelectedValue; 
            }
            set {
                ListControl li = (ListControl)(m_ctlValue);
                // When no item has the given value, FindByValue returns null and IndexOf gives -1.
                // Setting SelectedIndex to -1 clears the selection, and the getter then returns an
                // empty string.
                li.SelectedIndex = li.Items.IndexOf(li.Items.FindByValue(value));
            }
        }
       
        public override ListItemCollection Items
        {
            get
            {
                return ((ListControl)(m_ctlValue)).Items;
            }
        }

        [
		Bindable(true),
		Category("Behavior"),
		Description("The selection mode of the listbox")
		]
        public ListSelectionMode SelectionMode
        {
            get { return ((ListBox)(m_ctlValue)).SelectionMode; }
            set { ((ListBox)(m_ctlValue)).SelectionMode = value; }
        }

        public CCListBox()
        {
            m_ctlValue = new ListBox();
        }
    }
}
