<%@ Page Language="C#" ValidateRequest="false" %>
<%@ Import Namespace="System.Collections" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="BRATALOR.CMS.Controls" %>
<%@ Import Namespace="BRATALOR.CMS.DataAccess" %>
<%@ Import Namespace="BRATALOR.CMS.Model" %>
<%@ Import Namespace="BRATALOR.SystemBase" %>
<%@ Import Namespace="BRATALOR.SystemWebComponent" %>
<script runat="server">
    // The edit page of a channel: one editor per field definition of the channel, and Save stores
    // the values as a new document of the channel.
    int channelID;
    List<CCBase> editors = new List<CCBase>();

    protected void Page_Init(object sender, EventArgs e)
    {
        channelID = Convert.ToInt32(Request.QueryString["ChannelID"] ?? "1");
        FieldDefinitionDao dao = new FieldDefinitionDao(XFMainApplication.Instance.HibSessions);
        foreach (CMS_FieldDefinition field in dao.GetFieldDefinition("where ChannelID=" + channelID))
        {
            CCBase editor = CCFactory.CreateControl(field.FieldDisplayTypeCode);
            editor.ID = field.FieldDbColumnName;
            editor.Title = field.FieldDisplayName;
            editor.ColumnName = field.FieldDbColumnName;
            editor.FieldSize = field.FieldSize;
            editor.FieldHSize = field.FieldHSize;
            editor.FieldDefinitionID = field.FieldDefinitionID;
            editor.RefData = field.RefData;
            if (editor.Items != null && field.FieldLookups != null)
            {
                foreach (CMS_FieldLookup lookup in field.FieldLookups)
                    editor.Items.Add(new ListItem(lookup.LookupText, lookup.LookupValue));
            }
            editors.Add(editor);
            fields.Controls.Add(editor);
        }
        fields.Controls.Add(new ListBoxNamer());
    }

    // Mono's ListBox renders no name, and so posts nothing, while its ID is unset. Once the editors
    // have added their inputs (in their OnLoad), this names their list boxes, before the posted
    // values are read.
    class ListBoxNamer : Control
    {
        protected override void OnLoad(EventArgs e)
        {
            foreach (Control editor in Parent.Controls) Name(editor, editor.ID);
        }

        static void Name(Control control, string editorID)
        {
            foreach (Control child in control.Controls)
            {
                if (child is ListBox && child.ID == null) child.ID = editorID + "_list";
                Name(child, editorID);
            }
        }
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        Hashtable values = new Hashtable();
        values["ChannelID"] = channelID;
        foreach (CCBase editor in editors)
        {
            if (!String.IsNullOrEmpty(editor.Value)) values[editor.ColumnName] = editor.Value;
        }
        MetaDataDao dao = new MetaDataDao(XFWebApplication.Instance.ConnectionString);
        dao.AddMetaData(values);

        DataSet ds = new DataSet();
        dao.GetMetaData(ds, "MetaDataID DESC", "ChannelID=" + channelID, 1);
        DataRow row = ds.Tables[0].Rows[0];
        StringBuilder stored = new StringBuilder("<dl id=\"stored\"><dt>MetaDataID</dt><dd>" + row["MetaDataID"] + "</dd>");
        foreach (CCBase editor in editors)
            stored.Append("<dt>" + editor.ColumnName + "</dt><dd>" + Server.HtmlEncode(Convert.ToString(row[editor.ColumnName])) + "</dd>");
        result.Text = stored.Append("</dl>").ToString();
    }
</script>
<html>
<head><title>Edit</title></head>
<body>
    <form id="form1" runat="server">
        <asp:PlaceHolder ID="fields" runat="server" />
        <asp:Button ID="save" runat="server" Text="Save" OnClick="Save_Click" />
        <asp:Literal ID="result" runat="server" />
    </form>
</body>
</html>
