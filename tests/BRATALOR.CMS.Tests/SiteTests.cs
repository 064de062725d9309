/*
 * Drives the hosted example site through SiteHost. Each test fetches a page and checks the markup
 * of the field editors and publishing controls, and some post the page back. The edit test then
 * reads the saved row straight from the database with MetaDataDao, to confirm that each editor
 * stored its value.
 */
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using BRATALOR.CMS.DataAccess;
using BRATALOR.SystemBase;
using Xunit;
using static BRATALOR.CMS.Tests.SiteHost;

namespace BRATALOR.CMS.Tests
{
    /// <summary>The field editors and the publishing controls in the pages of the hosted example site.</summary>
    public class SiteTests
    {
        [Fact]
        public void EditPageRendersEachEditorAndSaveStoresThePostedValues()
        {
            // The edit page for channel 1 shows one editor per field definition, each under a span
            // holding its label.
            string html = Get("Edit.aspx", "ChannelID=1");
            foreach (string title in new[] { "标题", "摘要", "语言", "主题", "关键词", "免费", "类型", "日期", "正文", "分类", "图片", "相关文档" })
                Assert.Contains("<span>" + title + "</span>", html);
            // The generated control names are found from the labels: by default After takes the
            // first name attribute after each label. The document editor needs its text input, so
            // it gets its own pattern.
            string title1 = After(html, "标题"), date = After(html, "日期"), tree = After(html, "分类"), image = After(html, "<span>图片"),
                document = After(html, "相关文档", "<input type=\"text\" name=\"([^\"]+)\""), keyword = After(html, "关键词");
            Assert.Contains("name=\"" + title1 + "\" size=\"40\"", html);
            Assert.Matches("<textarea [^>]*size=\"0\" style=\"height:80px;width:400px;\"", html);
            // The calendar button passes the date field to GetCalendar through
            // window.document.all.
            Assert.Contains("GetCalendar(window.document.all." + date + ")", html);
            Assert.Contains("LookupTreePage.aspx?columnId=10&amp;fieldName=" + tree + "&#39;", html);
            Assert.Contains("ImageUploadPage.aspx?fieldName=" + image + "&#39;", html);
            Assert.Contains("SelectRelatedDocumentPage.aspx?RefData=news&amp;ChannelID=1&amp;fieldName=" + document + "&amp;", html);

            // Arguments alternate between field name and value. The keyword list names its boxes
            // by index, so replacing $0 with $2 ticks another box of the same list. The last pair
            // presses the Save button.
            string saved = Post("Edit.aspx", "ChannelID=1", html,
                title1, "Hello 世界", After(html, "摘要"), "two lines", "LanguageId_list", "en", "Subject_list", "economy",
                keyword, "news", keyword.Replace("$0", "$2"), "video", After(html, "免费"), "N", After(html, "类型"), "comment",
                date, "2008-08-08", After(html, "正文", "<textarea name=\"([^\"]+)\""), "<p>body</p>", tree, "home",
                image, "/img/a.png", document, "42", "save", "Save");
            // The page writes the stored MetaDataID after saving, and that id is used to read the
            // row back.
            string id = Regex.Match(saved, "<dt>MetaDataID</dt><dd>(\\d+)</dd>").Groups[1].Value;

            var ds = new DataSet();
            new MetaDataDao(XFWebApplication.Instance.ConnectionString).GetMetaData(ds, id);
            DataRow row = ds.Tables[0].Rows[0];
            // The two keyword boxes are stored as "news;;video;;", which is the ";;" joining
            // CCCheckBoxList uses. The posted date text comes back as a DateTime.
            Assert.Equal(new object[] { 1, "Hello 世界", "two lines", "en", "economy", "news;;video;;", "N", "comment", new System.DateTime(2008, 8, 8), "<p>body</p>", "home", "/img/a.png", "42" },
                new[] { "ChannelID", "Title", "Description", "LanguageId", "Subject", "Keyword", "IsFree", "Type", "DocDate", "FullText", "Classification", "ImagePath", "Relation" }.Select(c => row[c]));
        }

        [Fact]
        public void OptionBoxRegexValidatorAndDisabledHtmlEditorInATestPage()
        {
            string html = Get("Controls.aspx");
            // The bracketed text echoes the page's state: the option box's values and the
            // validator's target and pattern.
            Assert.Contains("[N|N,Y|txtValue|\\d+]", html);
            // The disabled HTML editor renders its text in a disabled span and writes no textarea.
            Assert.Contains("<span class=\"aspNetDisabled\">read only</span>", html);
            Assert.DoesNotContain("<textarea", html);

            Assert.Contains("name=\"txtValue\"", html);
            // Picks the option input whose value is Y, then posts it together with a number that
            // passes the \d+ pattern.
            string posted = Post("Controls.aspx", "", html, After(html, "Option", "name=\"([^\"]+)\" value=\"Y\""), "Y", "txtValue", "123", "go", "Go");
            Assert.Contains("[Y|Y,N|txtValue|\\d+]", posted);
            Assert.Contains(">valid", posted);
            // Letters fail the digits-only pattern, and the page reports invalid.
            Assert.Contains(">invalid", Post("Controls.aspx", "", html, "txtValue", "abc", "go", "Go"));
        }

        [Fact]
        public void PublishPageShowsTheChannelTreeAndTheOutlines()
        {
            string html = Get("Publish.aspx");
            // The links come in depth-first order: city (4) sits under local news (2), so it comes
            // before world news (3).
            Assert.Equal(new[] { "1\" target=\"_self\" style=\"border-style:None;text-decoration:none;\">新闻", "2\" target=\"_self\" style=\"border-style:None;text-decoration:none;\">本地新闻",
                "4\" target=\"_self\" style=\"border-style:None;text-decoration:none;\">城市", "3\" target=\"_self\" style=\"border-style:None;text-decoration:none;\">国际新闻" },
                Regex.Matches(html, "href=\"Publish.aspx\\?NodeID=([^<]+)<").Cast<Match>().Select(m => m.Groups[1].Value));

            // A long title is cut to 20 characters plus "...". The date is shown in two formats,
            // the second with a French month name, and the last cell is the title URL-encoded with
            // +.
            Assert.Contains("<table id=\"outline\"><tr><td>1</td><td>City council opens t...</td><td>2008-06-21</td><td>juin 21</td><td>City+council+opens+the+new+library</td></tr>"
                + "<tr><td>2</td><td>Spring festival</td><td>2008-02-07</td><td>février 7</td><td>Spring+festival</td></tr><tr><td>3</td>", html);
            // The outline shows exactly three rows.
            Assert.Equal(3, Regex.Matches(Regex.Match(html, "<table id=\"outline\">.*?</table>").Value, "<tr>").Count);
            Assert.Contains("<ul id=\"outlineEx\"><li>local: 本地新闻</li><li>world: 国际新闻</li></ul>", html);
            Assert.Contains("<ol id=\"cached\"><li>City council opens the new library</li><li>Spring festival</li></ol>", html);
            Assert.Contains("<span id=\"notCached\"></span>", html);
        }

        [Fact]
        public void ChannelTreeWithoutARootFailsWithXFException()
        {
            // A channel tree with neither root property set makes the page fail with status 500.
            // The error page names the XFException type and a message naming RootChannelID and
            // RootChannelCode.
            string html = Get("NoRoot.aspx", "", 500);
            Assert.Contains("BRATALOR.SystemBase.XFException", html);
            Assert.Contains("RootChannelID和RootChannelCode不能同时为空", html);
        }
    }
}
