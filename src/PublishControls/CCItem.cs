/*
 * Publishing control that carries a Text string kept in view state and a CurrentRow DataRow kept
 * in a plain field.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security.Principal;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using BRATALOR.SystemBase;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace BRATALOR.CMS.PublishControls
{
    //This is the default called ExchangeItem
    //Usually is a display table
    [ToolboxData("<{0}:CCItem runat=server></{0}:CCItem>")]
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class CCItem : PublishControlBase
    {
        /// <summary>
        /// Browsable(false) hides this property from the designer's property grid, though it stays
        /// bindable.
        /// </summary>
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Bindable(true)]
        [Browsable(false)]
        public string Text
        {
            get
            {
                // An unset or null Text reads back as an empty string.
                String s = (String)ViewState["Text"];
                return((s == null) ? String.Empty : s);
            }

            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// Unlike Text, the row is not kept in view state, so it has to be assigned again on each
        /// request.
        /// </summary>
        private DataRow currentRow;
        public virtual DataRow CurrentRow
        {
            get
            {
                return (this.currentRow);
            }
            set
           {
                this.currentRow = value;
            }
        }
    }
}
