/*
 * A base for publishing controls that reads a per-user session state object at init, plus
 * CCColumn, which renders one column of a supplied DataRow as text. CCColumn formats dates, can
 * URL-encode the text, and shortens long text before writing it. It renders nothing until
 * SetDataRow has been called.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using BRATALOR.SystemBase;


namespace BRATALOR.CMS.PublishControls
{
	/// <summary>
	/// PublishControlBase 的摘要说明。
	/// </summary>
	public class PublishControlBase : WebControl
	{
		protected WebSessionState sessionState;
        
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Read from the session key "SessionState". It is null when the key is absent, and a
			// value of any other type makes the cast throw.
			sessionState=(WebSessionState)Page.Session["SessionState"];
		}
	}

	[
	DefaultProperty("Text"), 
		ToolboxData("<{0}:CCColumn runat=server></{0}:CCColumn>")
	]
	public partial class CCColumn : PublishControlBase
	{
		/// <summary>
		/// These settings live in plain fields, not view state, so they hold only for the request
		/// in which they are set.
		/// </summary>
		private bool urlEncoded=false;
		private bool isLink=false;
		private int maxLength=0;
		private string dateCulture="";
		private string dateFormat="";
		private string linkUrl;
		private string linkTarget;
		private string column;
		private DataRow dataRow;

		[
 		Bindable(true), 
		Category("Appearance"), 
		DefaultValue(""), 
		Localizable(true)
		] 
		public string Text 
		{
			get 
			{
				string s = (string)ViewState["Text"];
				return((s == null) ? String.Empty : s);
			}

			set 
			{
				ViewState["Text"] = value;
			}
		}

		public bool UrlEncoded
		{
			get{return urlEncoded;}
			set{urlEncoded=value;}
		}

		public bool IsLink
		{
			get{return isLink;}
			set{isLink=value;}
		}
		public int MaxLength
		{
			get{return maxLength;}
			set{maxLength=value;}
		}
		public string DateCulture
		{
			get{return dateCulture;}
			set{dateCulture=value;}
		}
		public string DateFormat
		{
			get{return dateFormat;}
			set{dateFormat=value;}
		}
		public string LinkUrl
		{
			get{return linkUrl;}
			set{linkUrl=value;}
		}
		public string LinkTarget
		{
			get{return linkTarget;}
			set{linkTarget=value;}
		}
		public string Column
		{
			get{return column;}
			set{column=value;}
		}
		
		public void SetDataRow(DataRow mRow)
		{
			dataRow=mRow;
		}
		/// <summary>
		/// Date formatting runs only when DateFormat is non-empty and the value is not DBNull. The
		/// value must then be a DateTime, or the cast throws.
		/// </summary>
		protected override void Render(HtmlTextWriter output) 
		{
			if(dataRow==null) return;
			string value=dataRow[column].ToString();
			//date
			if(dateFormat !="" && dataRow[column]!=DBNull.Value)
			{
				if(dateCulture !="")
				{
					// The culture is built from its name with user overrides turned off (false).
					System.Globalization.DateTimeFormatInfo df=new System.Globalization.CultureInfo(dateCulture,false).DateTimeFormat;
					value=((DateTime)dataRow[column]).ToString(dateFormat,df);
				}
				else value=((DateTime)dataRow[column]).ToString(dateFormat);
			}
			//urlencode
			if(urlEncoded) value=Context.Server.UrlEncode(value);
			// Truncation is measured after encoding: with MaxLength 5, "abcdefg" becomes
			// "abcde...", and a MaxLength of 0 writes the full text.
			if(maxLength !=0)
			{
				if(value.Length>maxLength)
				{
					value=value.Substring(0,maxLength)+"...";
				}
			}
			output.Write(value);
		}
	}
}
