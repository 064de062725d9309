/*
 * Shows a field's HTML content either in an FCKeditor rich text editor or, when disabled, in a
 * read-only Label. The constructor creates both controls, and OnLoad sizes the editor to 600 by
 * 450 pixels and adds it to the inherited right cell. The Enabled setter flips which of the two is
 * visible. ValueWidth and ValueCSS report empty values and ignore assignments.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BRATALOR.SystemBase;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;
using BRATALOR.CMS.Resource;
using BRATALOR;

namespace BRATALOR.CMS.Controls
{
	public class CCHtmlEditor : BRATALOR.CMS.Controls.CCBase
	{
        FCKeditor m_ctlEditor;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_ctlEditor.Width = Unit.Pixel(600);
            m_ctlEditor.Height = Unit.Pixel(450);
            m_rightCell.Controls.Add(m_ctlEditor);
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                m_ctlEditor.Visible = value;
                m_ctlValue.Visible = !value;
            }
        }

        public override Unit ValueWidth
        {
            get
            {
                return Unit.Empty;
            }
            set
            {
               
            }
        }

        public override string ValueCSS
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        public override string Value
        {
            get
            {
                return m_ctlEditor.Value;
            }
            set
            {
                // The setter writes to both the editor and the label so the read-only view shows
                // the same text, while the getter reads only the editor.
                m_ctlEditor.Value = value;
                ((Label)m_ctlValue).Text = value;
            }
        }

		public CCHtmlEditor()
		{
            
            m_ctlValue = new Label();
            m_ctlEditor = new FCKeditor();
            // BasePath tells FCKeditor where its script files live, here relative to the
            // application root.
            m_ctlEditor.BasePath = "~/FCKeditor/";
            m_ctlEditor.ToolbarSet = "Default";
		}
	}
}
