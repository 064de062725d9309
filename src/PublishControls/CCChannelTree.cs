/*
 * Renders a TreeView of resource tree nodes under one root channel, chosen by RootChannelID or,
 * failing that, by RootChannelCode. OnLoad builds a SQL filter and loads the node set through
 * ResourceTreeDao. It then fills a new tree with the link target and URL and adds it to this
 * control on every load.
 */
using System;
using System.Security.Permissions;
using System.Security.Principal;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BRATALOR.SystemBase;
using BRATALOR.SystemWebComponent.DataAccess;
using BRATALOR.Utility.Web;
using BRATALOR.Utility.Tree;
using BRATALOR.SystemWebComponent;

namespace BRATALOR.CMS.PublishControls
{
    [ToolboxData("<{0}:CCChannelTree runat=server></{0}:CCChannelTree>")]
    public class CCChannelTree : PublishControlBase
    {
        TreeView treeControl;

        string nodeCss;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            String sqlInfo;
            // RootChannelID wins whenever it is not -1. For example, ID 12 gives " Where
            // ResourceTreeID=12", and any code is then ignored.
            if (rootChannelID != -1)
            {
                sqlInfo = " Where ResourceTreeID=" + rootChannelID;
            }
            else if (RootChannelCode != "N/A")
            {
                // Single quotes inside the code are doubled, so the code a'b gives " Where
                // Code='a''b'". A null code becomes an empty literal.
                sqlInfo = " Where Code='" + (rootChannelCode ?? "").Replace("'", "''") + "'";
            }
            else
            {
                // Thrown when RootChannelID is still -1 and RootChannelCode is still "N/A", which
                // are both defaults.
                throw new XFException("E01001", "RootChannelID和RootChannelCode不能同时为空");
            }

            treeControl = new TreeView();
            if (nodeCss != "")
            {
                treeControl.NodeStyle.CssClass = nodeCss;
            }
            

            ResourceTreeDao treeDao = new ResourceTreeDao(XFMainApplication.Instance.HibSessions);
            TreeSet treeSet = treeDao.GetResourceTreeSet(sqlInfo);

            WebsysUtility.FillTreeView(treeControl, treeSet, this.linkTarget, this.linkUrl);

            this.Controls.Add(treeControl);
        }

        int rootChannelID = -1;
        public int RootChannelID
        {
            get
            {
                return rootChannelID;
            }
            set
            {
                rootChannelID = value;
            }
        }

        String rootChannelCode = "N/A";
        public String RootChannelCode
        {
            get
            {
                return rootChannelCode;
            }
            set
            {
                rootChannelCode = value;
            }
        }


        String linkTarget = "_self";
        public String LinkTarget
        {
            get
            {
                return linkTarget;
            }
            set
            {
                linkTarget = value;
            }
        }
        /// <summary>
        /// OnLoad passes this default, together with LinkTarget, to FillTreeView when it fills the
        /// tree.
        /// </summary>
        String linkUrl = "OutlinePage.aspx?NodeID=";
        public String LinkUrl
        {
            get
            {
                return linkUrl;
            }
            set
            {
                linkUrl = value;
            }
        }

        public string NodeCss
        {
            get
            {
                return nodeCss;
            }
            set
            {
                nodeCss = value;
            }
        }
    }
}
