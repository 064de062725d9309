/*
 * Wraps a CheckBoxList so a field can hold several checked options. Value accepts a
 * comma-separated list of item values, and Items exposes the inner list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BRATALOR.SystemBase;

namespace BRATALOR.CMS.Controls
{
    public class CCOptionBox : CCBase
    {
        public string SelectedValues
        {
            get {
                string[] selectedValues = ValueScripts.Split(ValueScripts.OPTIONBOX_SPLIT);
                CheckBoxList cbl = (CheckBoxList)(m_ctlValue);
                foreach(ListItem li in cbl.Items)
                {
                    if(li.Selected)
                    {
                        selectedValues[0] = li.Value;
                    }
                    else
                    {
                        selectedValues[1] = li.Value;
                    }
                }

                return selectedValues[0] + "," + selectedValues[1]; 
            }

            // Checks only the item whose value equals the first element of
            // ValueScripts.Split(value) and unchecks every other item.
            set {
                CheckBoxList cbl = (CheckBoxList)(m_ctlValue);
                string[] selectedValues = ValueScripts.Split(value);
                foreach(ListItem li in cbl.Items)
                {
                    if (li.Value == selectedValues[0])
                        li.Selected = true;
                    else
                        li.Selected = false;
                }
            }
        }

        /// <summary>
        /// Returns CheckBoxList.SelectedValue: the value of the lowest-index checked item, or an
        /// empty string when none is checked. A multi-value selection therefore reads back as one
        /// value.
        /// </summary>
        public override string Value
        {
            get
            {
                CheckBoxList cbl = (CheckBoxList)(m_ctlValue);
                return cbl.SelectedValue;
            }
            set
            {
                CheckBoxList cbl = (CheckBoxList)(m_ctlValue);

                // A null value leaves the current checks unchanged. An empty string clears them,
                // unless some item's value is itself empty.
                if (value == null)
                {
                    return;
                }

                char[] valseps = { ',' };
                // Matching is exact after splitting on commas. With items a, b and c, "a,c" checks
                // a and c, but "a, c" checks only a because " c" keeps its space. Unknown values
                // are ignored.
                string[] vals = value.Split(valseps);
                cbl.ClearSelection();
                foreach (string val in vals)
                {
                    foreach (ListItem li in cbl.Items)
                    {
                        if (li.Value == val)
                            li.Selected = true;
                    }
                }
            }
        }

        public override ListItemCollection Items
        {
            get
            {
                return ((ListControl)(m_ctlValue)).Items;
            }
        }

        public CCOptionBox()
        {
            m_ctlValue = new CheckBoxList();
        }
    }
}
