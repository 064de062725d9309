/*
 * Field control for choosing a related document. A hidden text box holds the value, and a button
 * opens a selection page in a popup window, passing the box's UniqueID and the link label's
 * ClientID in the query string.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

namespace BRATALOR.CMS.Controls
{
	/// <summary>
	/// CCDocument 的摘要说明。
	/// </summary>
	public class CCDocument:CCBase
	{
		private string linkText;
		
		public override string Value
		{
			get{return ((TextBox)m_ctlValue).Text;}
			set{((TextBox)m_ctlValue).Text=value;}
		}
		private Button m_btnSelect=null;
		private Label  m_lblLink=null;

		public CCDocument()
		{
			m_ctlValue=new TextBox();
			m_btnSelect=new Button();
			m_lblLink=new Label();
		}
		/// <summary>
		/// Write-only, and copied into the label only during OnLoad, so it must be set before the
		/// control loads.
		/// </summary>
		public string LinkText
		{
			set
			{
				linkText=value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			//add m_lblLink
			base.OnLoad(e);
			m_lblLink.ID="lblLink";
			m_rightCell.Controls.Add(m_lblLink);

			string searchPage="../System/SelectRelatedDocumentPage.aspx";
			
            // RefData is Unicode-encoded and ChannelID is taken from this page's own query string.
            // The popup opens 225px left of the click, and the trailing "return false" stops the
            // button from posting back.
            string attrIns = "window.open(\"" + searchPage + "?RefData=" + HttpUtility.UrlEncodeUnicode(this.RefData) + "&ChannelID=" + HttpUtility.UrlEncode(this.Page.Request.QueryString["ChannelID"]) + "&fieldName="+m_ctlValue.UniqueID+ "&linkName=" + m_lblLink.ClientID +"\",\"\",\"left=\" + (event.screenX-225) + \",top=0,width=500,height=420,scrollbars=yes\");return false;";
			m_btnSelect.Text="选择关联文档";
			m_btnSelect.Attributes.Add("onclick", attrIns);
			m_rightCell.Controls.Add(m_btnSelect);
			m_lblLink.Text=linkText;
			// The display:none style keeps the box out of sight, yet the box still posts its
			// value.
			m_ctlValue.Style.Add(HtmlTextWriterStyle.Display,"none"); ;
		}
	}
}
