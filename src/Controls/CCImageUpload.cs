/*
 * Edits an image path held in a TextBox and adds two extras: a button that opens an upload popup
 * and a link that opens the current image. OnLoad builds both client scripts after the base load
 * and appends both controls to the inherited right cell. Enabled set to false hides the select
 * button.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BRATALOR.SystemBase;
using System.Web.UI.HtmlControls;
using BRATALOR.CMS.Resource;

namespace BRATALOR.CMS.Controls
{
	public class CCImageUpload : BRATALOR.CMS.Controls.CCBase
	{
        private Button m_btnSelect;
        private HtmlAnchor m_lnkView;

        public override string Value
        {
            get { return ((TextBox)m_ctlValue).Text; }
            set { ((TextBox)m_ctlValue).Text = value; }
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
                m_btnSelect.Visible = value;
            }
        }
		
		public CCImageUpload()
		{
            m_ctlValue = new TextBox();
            m_btnSelect = new Button();
            m_lnkView = new HtmlAnchor();
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

				
            string page = "ImageUploadPage.aspx";
            // The popup receives the text box's UniqueID as fieldName and opens 225 pixels left of
            // the click. The trailing return false cancels the button's postback.
            string fixAction = "window.open('" + page + "?fieldName=" + m_ctlValue.UniqueID + "','','left=' + (event.screenX-225) + ',top=0,status=0,width=500,height=420');return false;";
            m_btnSelect.Text = "选取图片";
            m_btnSelect.Attributes.Add("onclick", fixAction);
            

            m_rightCell.Controls.Add(m_btnSelect);

            m_lnkView.Attributes.Add("onclick", "window.open('" + JsStringContent(Value) + "','','')");
            m_lnkView.InnerText = "浏览图片";
            m_lnkView.HRef = "#";

            m_rightCell.Controls.Add(m_lnkView);
        }

        private static string JsStringContent(string s)
        {
            if (s == null) return "";
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
	}
}
