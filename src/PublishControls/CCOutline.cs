/*
 * Builds a templated list of CMS_MetaData rows. OnLoad queries rows using OrderBy, Where and
 * MaxSize. It then adds an optional header, one item per row and an optional footer, in that
 * order, as CCOutlineItem children. Each row item is filled from ItemTemplate before every
 * top-level CCColumn in it receives the row. Templates must be set before OnLoad, since they are
 * instantiated there.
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
using BRATALOR.SystemBase;
using System.Data;
using System.Xml.Serialization;
using BRATALOR.CMS.DataAccess;

namespace BRATALOR.CMS.PublishControls
{
    /// <summary>
    /// Summary description for CCOutline.
    /// </summary>
    [
    //配置在ToolBox里面显示的Icon,没有名字,没有Description
    ToolboxData("<{0}:CCOutline runat=server></{0}:CCOutline>"),
    //设置直接点击出来的属性是Text
    DefaultProperty("Text")
    ]
    public class CCOutline : PublishControlBase
    {

        [
        Localizable(true),
        Category("Appearance"),
        DefaultValue(""),
        Bindable(true)
        ]
        public string Text
        {
            get
            {
                // Text lives in view state, so it survives postbacks, and an unset value reads as
                // an empty string.
                string s = (string)ViewState["Text"];
                return ((s == null) ? String.Empty : s);
            }

            set
            {
                ViewState["Text"] = value;
            }
        }

        string tableName = null;
        public string TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                tableName = value;
            }
        }

        //设置want where的属性
        String where = null;
        /// <summary>
        /// Passed to MetaDataDao as a raw filter string, so it must be a valid SQL condition on
        /// CMS_MetaData.
        /// </summary>
        public String Where
        {
            get
            {
                return where;
            }
            set
            {
                this.where = value;
            }
        }

        string orderBy = null;
        public string OrderBy
        {
            get
            {
                return orderBy;
            }
            set
            {
                orderBy = value;
            }
        }

        /// <summary>
        /// Defaults to 0 and is handed to the DAO unchanged as the maximum record count.
        /// </summary>
        private int maxSize;
        public int MaxSize
        {
            set
            {
                maxSize = value;
            }
            get
            {
                return maxSize;
            }
        }

        private string channelCode;
        public string ChannelCode
        {
            set
            {
                channelCode = value;
            }
            get
            {
                return channelCode;
            }
        }

        private int channelID;
        public int ChannelID
        {
            set
            {
                channelID = value;
            }
            get
            {
                return channelID;
            }
        }

        // The template that is in charge of "regular" items (as in
        // "not alternating" items).

        private ITemplate itemTemplate;

        /// <SUMMARY>
        /// <para>Gets or sets the template to display table items in the
        ///    collection.</para>
        ///</SUMMARY>

        [
        DefaultValue(null),
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(CCOutlineItem))
        ]
        public virtual ITemplate ItemTemplate
        {
            // TemplateContainer tells the page parser that bindings in this template run inside a
            // CCOutlineItem.
            get
            {
                return itemTemplate;
            }

            set
            {
                itemTemplate = value;
            }
        }

        private ITemplate headerTemplate;

        /// <SUMMARY>
        /// <para>Gets or sets the template to display the header row
        ///    for individual table.</para>
        ///</SUMMARY>

        [
        Browsable(false),
        DefaultValue(null),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(CCOutlineItem))
        ]
        public virtual ITemplate HeaderTemplate
        {
            get
            {
                return(headerTemplate);
            }

            set
            {
                headerTemplate = value;
            }
        }

        private ITemplate footerTemplate;

        /// <SUMMARY>
        /// <para>Gets or sets the template to display the footer
        ///    row for an individual table.</para>
        ///</SUMMARY>

        [
        Browsable(false),
        DefaultValue(null),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(CCOutlineItem))
        ]
        public virtual ITemplate FooterTemplate
        {
            get
            {
                return(footerTemplate);
            }

            set
            {
                footerTemplate = value;
            }
        }

        /// <summary>
        /// Hands the row to each direct child that is exactly a CCColumn. Nested controls and
        /// subclasses of CCColumn are skipped, because the check compares types exactly and does
        /// not recurse.
        /// </summary>
        private void SetItemColumnData(CCOutlineItem item, DataRow row)
        {
            //Iterator the item.Controls
            //If item is ExchageColumn,Call SetDataRow
            foreach (Control c in item.Controls)
            {
                if (c.GetType() == typeof(CCColumn))
                {
                    CCColumn col = (CCColumn)c;
                    col.SetDataRow(row);
                }
            }
        }

        #region 初始化数据
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DataSet ds = new DataSet();
            // The DAO uses the fixed column mapping and the application's connection string.
            MetaDataDao dao = new MetaDataDao(XFWebApplication.Instance.ConnectionString);
            
            // This overload adds CMS_MetaData to the fresh dataset before fetching, so Tables[0]
            // below is that table.
            dao.GetMetaData(ds, this.orderBy,this.where, this.maxSize);

            // Header and footer are optional, but their containers use the same index and item
            // type as the row items.
            if (this.headerTemplate != null)
            {
                CCOutlineItem headerItem = new CCOutlineItem(0, ListItemType.Item);
                headerTemplate.InstantiateIn(headerItem);
                this.Controls.Add(headerItem);
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                CCOutlineItem newItem = new CCOutlineItem(0, ListItemType.Item);
                // Without an ItemTemplate each row still gets an empty container, and
                // SetItemColumnData then finds no columns to fill.
                if (this.itemTemplate != null) itemTemplate.InstantiateIn(newItem);
                // Runs after the template is instantiated, because SetItemColumnData only sees the
                // controls the template has already added.
                SetItemColumnData(newItem, row);
                this.Controls.Add(newItem);
                
            }

            //添加底部项目
            if (this.footerTemplate != null)
            {
                // Added last, so the footer follows all row items in control order.
                CCOutlineItem footerItem = new CCOutlineItem(0, ListItemType.Item);
                footerTemplate.InstantiateIn(footerItem);
                this.Controls.Add(footerItem);
            }
            
            
        }
        #endregion

    }
}
