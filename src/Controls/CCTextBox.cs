/*
 * Wraps a TextBox for single-line or multi-line text fields, passing Value and TextMode to the
 * inner box and reporting IsBlur as true. OnLoad sets the box's size from the inherited field size
 * values before the base load runs.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace BRATALOR.CMS.Controls
{
    public class CCTextBox : CCBase
    {
        public override string Value
        {
            get { return ((TextBox)(m_ctlValue)).Text; }
            set { ((TextBox)(m_ctlValue)).Text = value; }
        }
       
        public override Boolean IsBlur
        {
            get
            {
                return true;
            }
        }

        [
		Description("The text mode of the textbox"),
		Bindable(true),
		Category("Behavior")
		]
        public TextBoxMode TextMode
        {
            get { return ((TextBox)(m_ctlValue)).TextMode; }
            set { ((TextBox)(m_ctlValue)).TextMode = value; }
        }

        public CCTextBox()
        {
            m_ctlValue = new TextBox();
        }     

        protected override void OnLoad(EventArgs e)
        {
            //自己添写部分属性
            //文本框的宽度
            m_ctlValue.Attributes.Add("size", FieldSize.ToString());
            //如果是文本域
            if (TextMode == TextBoxMode.MultiLine)
            {
                //设置文本域的高度
                m_ctlValue.Height = Unit.Pixel(16 * FieldHSize);
                // A multi-line box is 16 pixels tall per FieldHSize unit, so a FieldHSize of 5
                // gives 80 pixels. The width is fixed at 400 pixels.
                m_ctlValue.Width = Unit.Pixel(400);
            }

            base.OnLoad(e);
        }
    }
}
