/*
 * Wraps a RadioButtonList, laid out horizontally in flow layout, for single-choice fields. Value
 * reads and sets the selected item by value, and Items exposes the inner list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BRATALOR.CMS.Controls
{
    public class CCRadioButtonList : CCBase
    {
        public override string Value
        {
            get
            {
                ListControl li = (ListControl)(m_ctlValue);
                return li.SelectedValue;
            }
            set
            {
                ListControl li = (ListControl)(m_ctlValue);
                // A value not present in Items gives index -1, which leaves no button selected.
                // The getter then returns an empty string.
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

        public CCRadioButtonList()
        {
            m_ctlValue = new RadioButtonList();
            ((RadioButtonList)m_ctlValue).RepeatDirection = RepeatDirection.Horizontal;
            ((RadioButtonList)m_ctlValue).RepeatLayout = RepeatLayout.Flow;
            ((RadioButtonList)m_ctlValue).ValidationGroup = m_ctlValue.ID;
        }
    }
}
