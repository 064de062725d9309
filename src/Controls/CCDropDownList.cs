/*
 * Field control wrapping a DropDownList; Value is the selected item's value.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace BRATALOR.CMS.Controls
{
	/// <summary>
	/// CCDropDownList 的摘要说明。
	/// </summary>
	public class CCDropDownList : CCBase
	{
		public override string Value{
			get{return ((ListControl)m_ctlValue).SelectedValue;}
			// An unknown value makes FindByValue return null, IndexOf(null) gives -1, and that
			// clears the selection.
			set{
				ListControl lc=(ListControl)m_ctlValue;
				lc.SelectedIndex=lc.Items.IndexOf(lc.Items.FindByValue(value));
			}
		}

		public override ListItemCollection Items{get{return ((ListControl)m_ctlValue).Items;}}

		public CCDropDownList()
		{
			m_ctlValue=new DropDownList();
		}
	}
}
