/*
 * Checks how the editor factory maps display-type codes to control classes and modes, the fixed
 * list of workflow nodes, and how the list, option-box and column controls turn selections and
 * null dates into text. The tests build the controls directly, with no page or database.
 */
using System.Linq;
using System.Web.UI.WebControls;
using BRATALOR.CMS;
using BRATALOR.CMS.Controls;
using BRATALOR.CMS.PublishControls;
using Xunit;

namespace BRATALOR.CMS.Tests
{
    public class ControlRulesTests
    {
        [Theory]
        [InlineData("TEXTBOX_SL", typeof(CCTextBox))]
        [InlineData("TEXTBOX_ML", typeof(CCTextBox))]
        [InlineData("LISTBOX_SL", typeof(CCListBox))]
        [InlineData("LISTBOX_ML", typeof(CCListBox))]
        [InlineData("OPTIONBOX_CB", typeof(CCCheckBoxList))]
        [InlineData("OPTIONBOX_RB", typeof(CCRadioButtonList))]
        [InlineData("DROPDOWN", typeof(CCDropDownList))]
        [InlineData("DATE", typeof(CCCalendar))]
        [InlineData("HTMLBOX", typeof(CCHtmlEditor))]
        [InlineData("TREELOOKUP", typeof(CCTree))]
        [InlineData("FILEUPLOAD", typeof(CCImageUpload))]
        [InlineData("DOCUMENT", typeof(CCDocument))]
        [InlineData("NO_SUCH_TYPE", typeof(CCTextBox))]
        public void CreateControlMakesTheEditorOfEachDisplayType(string code, System.Type expected)
        {
            // Each code yields its own editor class, and the last row shows that a code the
            // factory does not know falls back to a text box.
            Assert.IsType(expected, CCFactory.CreateControl(code));
        }

        [Fact]
        public void CreateControlSetsTextAndSelectionModes()
        {
            Assert.Equal(TextBoxMode.SingleLine, ((CCTextBox)CCFactory.CreateControl(CCControlType.TEXTBOX_SL)).TextMode);
            Assert.Equal(TextBoxMode.MultiLine, ((CCTextBox)CCFactory.CreateControl(CCControlType.TEXTBOX_ML)).TextMode);
            // An unknown code also gets the single-line mode, the same as TEXTBOX_SL.
            Assert.Equal(TextBoxMode.SingleLine, ((CCTextBox)CCFactory.CreateControl("UNKNOWN")).TextMode);
            Assert.Equal(ListSelectionMode.Single, ((CCListBox)CCFactory.CreateControl(CCControlType.LISTBOX_SL)).SelectionMode);
            Assert.Equal(ListSelectionMode.Multiple, ((CCListBox)CCFactory.CreateControl(CCControlType.LISTBOX_ML)).SelectionMode);
        }

        [Fact]
        public void WorkflowListsItsProcessNodes()
        {
            var codes = CMSApplication.Instance.AllProcessNodeList.Select(n => n.NodeCode + ":" + n.OrderNumber);
            // The nodes come in the order listed, not sorted by OrderNumber: NEW has -1 and EXPORT
            // and WORD have negative numbers, but they sit at the end.
            Assert.Equal(new[] { "NEW:-1", "UPDATE:0", "MARK:1", "VERIFY:2", "PUBLISH:3", "DELETE:4", "EXPORT:-2", "WORD:-3" }, codes);
            // Instance must return the same object on every read, so the node list above belongs
            // to one shared application object.
            Assert.Same(CMSApplication.Instance, CMSApplication.Instance);
        }

        [Fact]
        public void CheckBoxListJoinsSelectedValuesAndSelectsThemBack()
        {
            var box = new CCCheckBoxList();
            foreach (var v in new[] { "a", "b", "c" }) box.Items.Add(v);
            // The value is split on ";;", so "a;;c;;" selects a and c and leaves b unselected. The
            // empty trailing pieces match no item.
            box.Value = "a;;c;;";
            Assert.Equal(new[] { true, false, true }, box.Items.Cast<ListItem>().Select(i => i.Selected));
            // Reading the value joins the selected items back, with ";;" after each one, so the
            // written string comes back unchanged.
            Assert.Equal("a;;c;;", box.Value);
        }

        [Fact]
        public void OptionBoxReadsAndSetsCommaSeparatedValues()
        {
            var box = new CCOptionBox();
            foreach (var v in new[] { "Y", "N" }) box.Items.Add(v);
            // The items are Y then N, but after this call Value reads N and SelectedValues returns
            // the same "N,Y" that was written.
            box.SelectedValues = "N,Y";
            Assert.Equal("N", box.Value);
            Assert.Equal("N,Y", box.SelectedValues);
            box.Value = "Y,N";
            // Writing Value with a comma-separated list selects every listed item.
            Assert.Equal(new[] { true, true }, box.Items.Cast<ListItem>().Select(i => i.Selected));
        }

        [Fact]
        public void ColumnWithADateFormatShowsANullDateAsEmpty()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("DocDate", typeof(System.DateTime));
            var column = new CCColumn { Column = "DocDate", DateFormat = "yyyy-MM-dd" };
            // The only row holds DBNull in a DateTime column, and DateFormat is set on the column.
            column.SetDataRow(table.Rows.Add(System.DBNull.Value));
            var text = new System.IO.StringWriter();
            column.RenderControl(new System.Web.UI.HtmlTextWriter(text));
            // Instead of formatting the null date, the column renders nothing at all.
            Assert.Equal("", text.ToString());
        }
    }
}
