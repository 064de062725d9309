/*
 * Pairs a TextBox with a button that opens a lookup tree popup. OnLoad, after the base load,
 * builds the button's client script and adds the button to the inherited right cell.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BRATALOR.SystemBase;
using BRATALOR.CMS.DataAccess;
using BRATALOR.SystemWebComponent.DataAccess;


namespace BRATALOR.CMS.Controls
{
    public class CCTree : CCBase
    {
        Button m_btnSelect;

        String popWindowPath = "../System/LookupTreePage.aspx";

        public override string Value
        {
            get { return ((TextBox)m_ctlValue).Text; }
            set { ((TextBox)m_ctlValue).Text = value; }
        }

        public override Boolean IsBlur
        {
            get
            {
                return true;
            }
        }

        public CCTree()
        {
            m_ctlValue = new TextBox();
            m_btnSelect = new Button();
            m_btnSelect.Text = "选择";
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The popup gets FieldDefinitionID as columnId and the text box's UniqueID as
            // fieldName. It opens 225 pixels left of and 95 pixels above the click, and return
            // false cancels the postback.
            string fixAction = "window.open('" + popWindowPath + "?columnId=" + FieldDefinitionID + "&" + "fieldName=" + m_ctlValue.UniqueID +
            "','','left=' + (event.screenX-225) + ',top=' + (event.screenY-95) + ',status=0,width=500,height=420');return false;";

            m_btnSelect.Attributes.Add("onclick", fixAction);

            m_rightCell.Controls.Add(m_btnSelect);
        }
    }
}
