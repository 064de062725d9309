<%@ Application Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="BRATALOR.CMS.DataAccess" %>
<%@ Import Namespace="BRATALOR.SystemBase" %>
<script runat="server">
    // The site keeps the published documents in its application state, for CCCachedOutline.
    protected void Application_Start(object sender, EventArgs e)
    {
        DataSet published = new DataSet();
        new CommonDataDao(XFWebApplication.Instance.ConnectionString, "CMS_MetaData")
            .GetData(published, "DocDate DESC", "StatusCode='PUBLISH'", 0);
        Application["PublishedNews"] = published;
    }
</script>
