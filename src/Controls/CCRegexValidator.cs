/*
 * Pairs a TextBox with a RegularExpressionValidator. The box gets the fixed ID txtValue, and the
 * validator is pointed at it and added as a child. Render writes the inherited table followed by
 * the validator. Child creation happens once per request, either from data binding or from
 * EnsureChildControls in OnLoad and OnPreRender. View state is wrapped in a one-element array.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BRATALOR.SystemBase;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;
using BRATALOR.CMS.Resource;

namespace BRATALOR.CMS.Controls
{
	public class CCRegexValidator : BRATALOR.CMS.Controls.CCBase
	{
        RegularExpressionValidator m_ctlReValidator;

        public override string Value
        {
            get { return ((TextBox)m_ctlValue).Text; }
            set { ((TextBox)m_ctlValue).Text = value; }
        }

		public CCRegexValidator()
		{
            m_ctlValue = new TextBox();
            m_ctlValue.ID = "txtValue";
            m_ctlReValidator = new RegularExpressionValidator();
        }
         
        [
        Browsable(false)
        ]
        public string ErrorMessage
        {
            // The same text becomes both the validation error message and the validator's tooltip.
            set 
            {
                m_ctlReValidator.ErrorMessage = value;
                m_ctlReValidator.ToolTip = value;
            }
        }

        [
        Browsable(false)
        ]
        public string ValidationExpression
        {
            set { m_ctlReValidator.ValidationExpression = value; }
        }


        [
        Browsable(false)
        ]
        public override bool Enabled
        {
            // The setter does not call the base, so assigning Enabled has no effect here.
            set
            {

            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            m_table.RenderControl(writer);
            m_ctlReValidator.RenderControl(writer);
        }

        //#CCBase
        protected override void CreateChildControls()
        {
            ClearChildViewState();

            // ControlToValidate depends on the ID set in the constructor, and the validator's ID
            // is derived from it, giving REVALIDATOR_txtValue.
            m_ctlReValidator.ControlToValidate = m_ctlValue.ID;
            m_ctlReValidator.ID = "REVALIDATOR_"+m_ctlValue.ID;

            m_ctlReValidator.Visible = true;
            Controls.Add(m_ctlReValidator);
        }

        //#CCBase
        protected override void OnDataBinding(EventArgs e)
        {
            CreateChildControls();
            // Marking children as created stops a later EnsureChildControls from adding the
            // validator a second time.
            ChildControlsCreated = true;
        }

        //#CCBase
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            EnsureChildControls();
        }

        //#CCBase
        protected override void OnPreRender(EventArgs e)
        {
            EnsureChildControls();
        }
//#CCBase
        protected override object SaveViewState()
        {
            // This array layout must match LoadViewState, which reads element 0 back into the
            // base.
            object baseState = base.SaveViewState();
            object[] allStates = new object[1];
            allStates[0] = baseState;
            return allStates;
        }

        //#CCBase
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] myState = (object[])savedState;
                if (myState[0] != null)
                    base.LoadViewState(myState[0]);
            }
        }
	}
}
