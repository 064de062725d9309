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

namespace BRATALOR.CMS.PublishControls
{
    //This is the default called ColumnItem
    //Usually is a display table
    [
    //配置在ToolBox里面显示的Icon,没有名字,没有Description
    ParseChildren(true),
    PersistChildren(false)
    ]
    public partial class CCColumn : PublishControlBase
    {
        /// <summary>
        /// Name of the data row column this control prints.
        /// </summary>
        public String FieldName
        {
            get
            {
                return column;
            }
            set
            {
                column = value;
            }
        }

        #region OnLoad

        /// <summary>Called by the ASP.NET page framework to notify server controls that use composition-based 
        /// implementation to create any child controls they contain in preparation for posting back or rendering.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // Removes whatever base.CreateChildControls added, so only the value is shown.
            this.Controls.Clear();

            // Any failure, such as no row or an unknown column, leaves the control empty. The
            // value is written as raw markup, not HTML-encoded.
            try
            {
                //Read the Data to Print it.
                LiteralControl l = new LiteralControl(dataRow[FieldName].ToString());
                this.Controls.Add(l);

            }
            catch (Exception)
            {
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Builds the child during load so it is in place before rendering.
            EnsureChildControls();
        }
        #endregion
    }
}
