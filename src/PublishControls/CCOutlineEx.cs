/*
 * Queries a table on every load and renders the rows as a list of template-built items. OnLoad
 * passes TableName, Where, OrderBy and MaxSize to CommonDataDao with the application's connection
 * string. It then adds a header item, one item per returned row and a footer item, in that order.
 * Each row item is built from ItemTemplate, and SetItemColumnData gives the row to the CCColumn
 * controls placed directly in it.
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
	ToolboxData("<{0}:CCOutlineEx runat=server></{0}:CCOutlineEx>")]	
	public class CCOutlineEx : PublishControlBase
	{
		#region Field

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

		/// <summary>
		/// Inserted as raw SQL after where; empty or null selects all rows.
		/// </summary>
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

		/// <summary>
		/// Appended after order by only when not empty or null.
		/// </summary>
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

		/// <summary>
		/// Maximum number of rows filled, starting from the first; 0 fills all.
		/// </summary>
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
		/// Same rule as the row binding elsewhere: only direct children of exact type CCColumn
		/// receive the row.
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
			string tableName = this.tableName;
			// A new accessor, and so a new connection, is created on each load.
			CommonDataDao dataAccessor=new CommonDataDao(XFWebApplication.Instance.ConnectionString,tableName);
			DataSet ds=new DataSet();
			// The query runs before any child is added, so if it throws, the exception leaves
			// OnLoad and no partial items are added. Because the DataSet is new, the filled table
			// is Tables[0].
			dataAccessor.GetData(ds,orderBy,where,maxSize);
			//使用headerTemplate
			if ( headerTemplate!=null)
			{
				CCOutlineItem tmp_item = new CCOutlineItem( 0, System.Web.UI.WebControls.ListItemType.Item);
				headerTemplate.InstantiateIn( tmp_item);
				Controls.Add(tmp_item);	
			}
			// Each returned row gets its own item; without an ItemTemplate the item is added
			// empty.
			foreach( DataRow dr in ds.Tables[0].Rows )
			{
				CCOutlineItem tmp_item = new CCOutlineItem( 0, ListItemType.Item);
				if ( itemTemplate!=null) itemTemplate.InstantiateIn(tmp_item);
				SetItemColumnData(tmp_item,dr);
				this.Controls.Add(tmp_item);			
			}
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
