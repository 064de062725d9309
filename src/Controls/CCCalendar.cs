/*
 * Wraps a TextBox as a date input. Value reads and writes the box text. OnLoad, after the base
 * load, styles the box, limits input to 10 characters and adds a client onclick that passes the
 * box to a GetCalendar script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BRATALOR.SystemBase;

namespace BRATALOR.CMS.Controls
{
    public class CCCalendar : CCBase
    {
        override public string Value
        {
            get { return ((TextBox)m_ctlValue).Text; }
            set { ((TextBox)m_ctlValue).Text = value; }
        }

        public CCCalendar()
        {
            m_ctlValue = new TextBox();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            m_ctlValue.CssClass = "inputdate";
            ((TextBox)m_ctlValue).MaxLength = 10;
            m_ctlValue.Attributes.Add("size", "10");
            m_ctlValue.Attributes.Add("onclick", "GetCalendar(window.document.all." + m_ctlValue.UniqueID + ")");
            // Writes the current Value into the rendered value attribute at load time.
            m_ctlValue.Attributes.Add("value", Value);
        }
    }
}
