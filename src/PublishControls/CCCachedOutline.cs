/*
 * Renders a DataSet kept in application state under CacheKey as a list of template-built items. No
 * query runs here: OnLoad only reads the cached object, and if nothing is stored under the key,
 * the control adds no children. Otherwise it adds a header item, one item per row of the first
 * table, then a footer item, in that order, so Controls matches the render order. Each row item is
 * built from ItemTemplate, and SetItemColumnData hands that row to the CCColumn controls placed
 * directly in it.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Resources;
using BRATALOR.CMS.DataAccess;
using BRATALOR.SystemBase;

namespace BRATALOR.CMS.PublishControls
{
	[DefaultProperty("Text"), 
	ToolboxData("<{0}:CCCachedOutline runat=server></{0}:CCCachedOutline>")]	
	public class CCCachedOutline : PublishControlBase
	{
		#region Field

		private string cacheKey;
		private string tableName;
		private string where;
		private string orderBy;
		private int maxSize;
		private string channelCode;
		private int channelID;

		private System.Web.UI.ITemplate itemTemplate;					// 表示项模块
		private System.Web.UI.ITemplate headerTemplate;					// 表头模板
		private System.Web.UI.ITemplate footerTemplate;					// 表尾模板

		#endregion

		#region Property

		[Bindable(true), 
		Category("Appearance"), 
		DefaultValue(""), 
		Localizable(true)]
		public string Text 
		{
			// Kept in ViewState so the value survives postbacks; a missing entry reads as an empty
			// string.
			get 
			{
				String s = (String)ViewState["Text"];
				return ((s == null) ? String.Empty : s);
			}

			set 
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// Names the application-state entry that OnLoad reads; that entry must hold a DataSet with
		/// at least one table.
		/// </summary>
		public string CacheKey 
		{
			get 
			{
				return this.cacheKey;
			}
			set 
			{
				this.cacheKey = value;
			}
		}
		public string TableName 
		{
			get 
			{
				return this.tableName;
			}
			set 
			{
				this.tableName = value;
			}
		}

		public string Where
		{
			get 
			{
				return this.where;
			}
			set 
			{
				this.where = value;
			}
		}

		public string OrderBy
		{
			get 
			{
				return this.orderBy;
			}
			set 
			{
				this.orderBy = value;
			}
		}

		public int MaxSize
		{
			get 
			{
				return this.maxSize;
			}
			set 
			{
				this.maxSize = value;
			}
		}

		public string ChannelCode
		{
			get 
			{
				return channelCode;
			}
			set 
			{
				channelCode = value;
			}
		}

		public int ChannelID
		{
			get 
			{
				return channelID;
			}
			set 
			{
				channelID = value;
			}
		}

		
		/// <summary>
		/// Instantiated once per data row; CCColumn controls placed directly in it receive that
		/// row.
		/// </summary>
		[       
		Browsable(false),
		TemplateContainer(typeof(CCOutlineItem)),
		DefaultValue(null),
		PersistenceModeAttribute(PersistenceMode.InnerProperty)
		]
		public virtual System.Web.UI.ITemplate ItemTemplate
		{
			get 
			{
				return this.itemTemplate;
			}
			set 
			{
				this.itemTemplate = value;
			}
		}

		
		[       
		Browsable(false),
		TemplateContainer(typeof(CCOutlineItem)),
		DefaultValue(null),
		PersistenceModeAttribute(PersistenceMode.InnerProperty)
		]
		public virtual System.Web.UI.ITemplate HeaderTemplate
		{
			get 
			{
				return this.headerTemplate;
			}
			set 
			{
				this.headerTemplate = value;
			}
		}

		
		[       
		Browsable(false),
		TemplateContainer(typeof(CCOutlineItem)),
		DefaultValue(null),
		PersistenceModeAttribute(PersistenceMode.InnerProperty)
		]
		public virtual System.Web.UI.ITemplate FooterTemplate
		{
			get 
			{
				return this.footerTemplate;
			}
			set 
			{
				this.footerTemplate = value;
			}
		}

		#endregion
	
		#region Function

		/// <summary>
		/// Only direct children whose exact type is CCColumn get the row: the check compares types
		/// exactly, so subclasses are skipped, and it doesn't descend into nested controls.
		/// </summary>
		private void SetItemColumnData(CCOutlineItem item, DataRow row)
		{
			foreach ( System.Web.UI.Control childControl in item.Controls)
			{
				if ( childControl.GetType() == typeof( CCColumn))
				{
					CCColumn ccColumn = (CCColumn)childControl;	
					ccColumn.SetDataRow(row);
				}
			}

		}


		#endregion

		#region Override Function 

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Application state is shared by every request, so a missing entry leaves this control
			// empty instead of failing later on the cast.
			if ( this.Context.Application[this.CacheKey]==null) return;
			DataSet ds=(DataSet)this.Context.Application[this.CacheKey];
			//使用headerTemplate
			if ( headerTemplate!=null)
			{
				CCOutlineItem tmp_item = new CCOutlineItem( 0, System.Web.UI.WebControls.ListItemType.Item);
				headerTemplate.InstantiateIn( tmp_item);
				Controls.Add(tmp_item);	
			}
			foreach( DataRow dr in ds.Tables[0].Rows )
			{
				// Every row gets its own item; with no ItemTemplate the item is still added but
				// holds no columns, so that row renders nothing.
				CCOutlineItem tmp_item = new CCOutlineItem( 0, ListItemType.Item);
				if ( itemTemplate!=null) itemTemplate.InstantiateIn(tmp_item);
				SetItemColumnData(tmp_item,dr);
				this.Controls.Add(tmp_item);			
			}
			// The footer is added last, after all row items, so it renders at the end.
			if ( footerTemplate!=null)
			{
				CCOutlineItem tmp_item = new CCOutlineItem( 0, System.Web.UI.WebControls.ListItemType.Item);
				footerTemplate.InstantiateIn( tmp_item);
				Controls.Add(tmp_item);	
			}

		}

		
		#endregion


	}
}
