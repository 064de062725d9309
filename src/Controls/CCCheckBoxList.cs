/*
 * Wraps a horizontal, flow-laid-out CheckBoxList in the CCBase title-and-value layout and exposes
 * its checked items as one ';;'-joined string.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BRATALOR.CMS.Controls
{
	/// <summary>
	/// CCCheckBoxList 的摘要说明。
	/// </summary>
	public class CCCheckBoxList:CCBase
	{
		public override bool IsBlur
		{
			get{return true;}
		}
        
		/// <summary>
		/// For items A, B and C with A and C checked, a read gives "A;;C;;". Writing that string
		/// back checks A and C again.
		/// </summary>
		public override string Value
		{
			get{
				return GetListControlValues((ListControl)m_ctlValue);			
			}
			set{
					ListControl lc=(ListControl)m_ctlValue;
					SetListControlValues(lc,value);
			}
		}

		public override ListItemCollection Items{get{return ((ListControl)m_ctlValue).Items;}}
		
		public CCCheckBoxList()
		{
			m_ctlValue=new CheckBoxList();
			((CheckBoxList)m_ctlValue).RepeatDirection=RepeatDirection.Horizontal;
			((CheckBoxList)m_ctlValue).RepeatLayout=RepeatLayout.Flow;
			((CheckBoxList)m_ctlValue).ValidationGroup=m_ctlValue.ID;

		}
	}
}
