/*
 * Form field controls that pair a title label with a value control in a one-row table, plus a
 * factory that builds the matching subclass from a type code. CCFactory picks and configures a
 * concrete control. CCBase lays out the label and m_ctlValue when the control loads, and keeps
 * field metadata in view state so it survives postbacks. A subclass sets m_ctlValue in its
 * constructor and implements Value. List-based subclasses can share the ';;' join and split
 * helpers.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BRATALOR.CMS.Controls
{
	/// <summary>
	/// CCFactory 的摘要说明。
	/// </summary>
	public class CCFactory
	{
		/// <summary>
		/// Text box and list box codes also set the mode on the new control. Any unlisted code,
		/// null included, falls to the default branch and gets a CCTextBox with its default text
		/// mode.
		/// </summary>
		public static CCBase CreateControl(string controlType)
		{
			CCBase ctl;
			switch (controlType)
			{	
				case "TEXTBOX_SL":
					ctl=new CCTextBox();
					((CCTextBox)ctl).TextMode=TextBoxMode.SingleLine;
					break;
				case "TEXTBOX_ML":
					ctl=new CCTextBox();
					((CCTextBox)ctl).TextMode=TextBoxMode.MultiLine;
					break;
				case "LISTBOX_SL":
					ctl=new CCListBox();
					((CCListBox)ctl).SelectionMode=ListSelectionMode.Single;
					break;
				case "LISTBOX_ML":
					ctl=new CCListBox();
					((CCListBox)ctl).SelectionMode=ListSelectionMode.Multiple;
					break;
				case "OPTIONBOX_CB":
					ctl=new CCCheckBoxList();
					break;
				case "OPTIONBOX_RB":
					ctl=new CCRadioButtonList();
					break;
				case "DROPDOWN":
					ctl=new CCDropDownList();
					break;
				case "DATE":
					ctl=new CCCalendar();
					break;
				case "HTMLBOX":
					ctl=new CCHtmlEditor();
					break;
				case "TREELOOKUP":
					ctl=new CCTree();
					break;
				case "FILEUPLOAD":
					ctl=new CCImageUpload();
					break;
				case "DOCUMENT":
					ctl=new CCDocument();
					break;
				default:
					ctl=new CCTextBox();
					break;
			}
			return ctl;
		}
	}
	
	/// <summary>
	/// CCBase 的摘要说明。
	/// </summary>
	public abstract class CCBase:WebControl
	{
		/// <summary>
		/// Set by each subclass constructor and cast by subclasses to its concrete type. OnLoad
		/// leaves it out of the layout when it is null.
		/// </summary>
		protected WebControl m_ctlValue;
		protected Label m_lblTitle=new Label();
		/// <summary>
		/// These layout parts are null until OnLoad builds them, so a subclass that adds to
		/// m_rightCell must call base.OnLoad first.
		/// </summary>
		protected Table m_table =null;
		protected TableRow m_row =null;
		protected TableCell m_leftCell=null;
		protected TableCell m_rightCell=null;
		
		[
			Category("Appearance"),
			Bindable(true),
 		    Description("The value of the field")
		]
		public abstract string Value
		{
			get;
			set;
		}
		
		/// <summary>
		/// Builds a table holding one row: a 150px left cell with the title label and a right cell
		/// with the value control. The table is then added to this control's children, and the
		/// whole layout is rebuilt on every load.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			m_table=new Table();
			m_row=new TableRow();
			m_leftCell=new TableCell();
			m_leftCell.Width=Unit.Pixel(150);
			m_leftCell.Controls.Add(this.m_lblTitle);
			m_row.Controls.Add(this.m_leftCell);
			m_rightCell=new TableCell();
			if(m_ctlValue !=null)
				m_rightCell.Controls.Add(this.m_ctlValue);
			m_row.Controls.Add(this.m_rightCell);
			m_table.Controls.Add(this.m_row);
			this.Controls.Add(this.m_table);
		}
		
		/// <summary>
		/// The setter sets the title label's own Enabled to true, whatever value it is given.
		/// </summary>
		public override bool Enabled
		{
			get {return base.Enabled;}
			set 
			{
				base.Enabled=value;
				this.m_lblTitle.Enabled=true;
			}
		}

		[
 			Category("Appearance"),
			Bindable(true),
			Description("The title of the field")
		]
		public virtual string Title
		{
			get{return this.m_lblTitle.Text;}
			set{this.m_lblTitle.Text=value;}
		}
		
		[
			Category("Appearance"),
			Bindable(true),
			Description("The width of title column"),
			DefaultValue("30%")
		]
		public virtual Unit TitleWidth
		{
			// Sets the label's width, not the left cell's, which stays 150px. The DefaultValue
			// attributes only inform designers; this code never applies 30% or 70%.
			get{return this.m_lblTitle.Width;}
			set{this.m_lblTitle.Width=value;}
		}
		
		[
			Category("Appearance"),
			Bindable(true),
			Description("The style of title column")
		]
		public string TitleCSS
		{
			get{return this.m_lblTitle.CssClass;}
			set{this.m_lblTitle.CssClass=value;}
		}
		
		[
			Category("Appearance"),
			Bindable(true),
 		    Description("The width of value column"),
			DefaultValue("70%")
		]
		public virtual Unit ValueWidth
		{
			// Reads and writes m_ctlValue directly, so it needs the subclass constructor to have
			// set it.
			get{return m_ctlValue.Width;}
			set{m_ctlValue.Width=value;}
		}

		[
			Category("Appearance"),
			Bindable(true),
			Description("The style of value column")
		]
		public virtual string ValueCSS
		{
			get{return this.m_ctlValue.CssClass;}
			set{this.m_ctlValue.CssClass=value;}
		}

		[
			Category("Appearance"),
			Bindable(true),
			Description("The responsing column name of the field")
		]
		public virtual string ColumnName
		{
			// Reads null when it has never been set.
			get{return ViewState["ColumnName"] as string;}
			set{ViewState["ColumnName"]=value;}
		}

		public int FieldDefinitionID
		{
			// An unset ID reads as 0, because Convert.ToInt32 maps null to 0.
			get{return Convert.ToInt32(ViewState["FieldDefinitionID"]);}
			set{ViewState["FieldDefinitionID"]=value;}
		}
        
		[
			Category("Appearance"),
			Bindable(true),
			Description("The size of the field"),
			DefaultValue(0)
		]
		public virtual int FieldSize
		{
			// An unset size reads as 0, and the first read also stores that 0 in view state.
			get{
				if(ViewState["FieldSize"]==null) ViewState["FieldSize"]=0;
				return (int)ViewState["FieldSize"];
			}
			set{ViewState["FieldSize"]=value;}
		}
		
		[
			Category("Appearance"),
			Bindable(true),
			Description("The height of the field"),
			DefaultValue(0)
		]
		public virtual int FieldHSize
		{
			get{
				if(ViewState["FieldHSize"]==null) ViewState["FieldHSize"]=0;
				return (int)ViewState["FieldHSize"];
			}
			set{ViewState["FieldHSize"]=value;}
		}
		
		/// <summary>
		/// These flags are strings rather than booleans. An unset flag reads as "N", and the first
		/// read stores that default.
		/// </summary>
		public string IsSearchable
		{
			get{
				if(ViewState["IsSearchable"]==null) ViewState["IsSearchable"]="N";
				return ViewState["IsSearchable"] as string;
			}
			set{ViewState["IsSearchable"]=value;}
		}
		
		public string IsSortable
		{
			get{
				if(ViewState["IsSortable"]==null) ViewState["IsSortable"]="N";
				return ViewState["IsSortable"] as string;}
			set{ViewState["IsSortable"]=value;}
		}

		public string IsShown
		{
			get{
				if(ViewState["IsShown"]==null) ViewState["IsShown"]="N";
				return ViewState["IsShown"] as string;
			}
			set{ViewState["IsShown"]=value;}
		}
		
		public string IsGenerated
		{
			get{
				if(ViewState["IsGenerated"]==null) ViewState["IsGenerated"]="N";
				return ViewState["IsGenerated"] as string;
			}
			set{ViewState["IsGenerated"]=value;}
		}
				
		[
			Category("Misc"),
			Bindable(true),
			Description("The collection of items in the list")
		]
		public virtual ListItemCollection Items {get{return null;}}
		
		/// <summary>
		/// Stored under the view state key "RefChannelId". An unset value reads as an empty string.
		/// </summary>
		public string RefData
		{
			get{
				if(ViewState["RefChannelId"]==null) ViewState["RefChannelId"]="";
				return ViewState["RefChannelId"] as string;
			}
			set{ViewState["RefChannelId"]=value;}
		}

		/// <summary>
		/// False here. CCCheckBoxList overrides it to return true.
		/// </summary>
		public virtual bool IsBlur
		{
			get{return false;}
		}
		
		/// <summary>
		/// Each selected value is followed by ";;", so the result ends with the separator and is
		/// empty when nothing is selected. Selected "x" and "y" give "x;;y;;".
		/// </summary>
		protected string GetListControlValues(ListControl ctl)
		{
			string returnValue="";
			foreach(ListItem item in ctl.Items)
			{
				if (item.Selected)
				{
					returnValue += item.Value + ";;";
				}
			}
			return returnValue;
		}
		/// <summary>
		/// Clears every selection first, then selects each item whose value matches a piece. The
		/// empty piece after a trailing ";;" selects only an item whose value is empty, and a null
		/// string throws at Split.
		/// </summary>
		protected void SetListControlValues(ListControl ctl,string values)
		{
			ctl.ClearSelection();
			string[] items = values.Split(new string[]{";;"},StringSplitOptions.None);
			foreach(string item in items)
			{
				ListItem lItem=ctl.Items.FindByValue(item);
				if(lItem!=null) lItem.Selected=true;
			}

		}
	}
}
