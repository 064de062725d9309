<%@ Page Language="C#" %>
<%@ Register TagPrefix="cms" Namespace="BRATALOR.CMS.PublishControls" Assembly="BRATALOR.CMS" %>
<html>
<head><title>Publish</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Channels</h2>
        <cms:CCChannelTree ID="channels" runat="server" RootChannelCode="news" LinkUrl="Publish.aspx?NodeID=" LinkTarget="_self" />

        <h2>Documents of channel 1</h2>
        <cms:CCOutline ID="outline" runat="server" Where="ChannelID=1" OrderBy="MetaDataID" MaxSize="3">
            <HeaderTemplate><table id="outline"></HeaderTemplate>
            <ItemTemplate><tr><td><cms:CCColumn runat="server" Column="MetaDataID" /></td><td><cms:CCColumn runat="server" FieldName="Title" MaxLength="20" /></td><td><cms:CCColumn runat="server" Column="DocDate" DateFormat="yyyy-MM-dd" /></td><td><cms:CCColumn runat="server" Column="DocDate" DateFormat="MMMM d" DateCulture="fr-FR" /></td><td><cms:CCColumn runat="server" Column="Title" UrlEncoded="true" /></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </cms:CCOutline>

        <h2>Channels as a table</h2>
        <cms:CCOutlineEx ID="outlineEx" runat="server" TableName="CMS_ResourceTree" Where="ParentID=1" OrderBy="Code">
            <HeaderTemplate><ul id="outlineEx"></HeaderTemplate>
            <ItemTemplate><li><cms:CCColumn runat="server" Column="Code" />: <cms:CCColumn runat="server" Column="Name" /></li></ItemTemplate>
            <FooterTemplate></ul></FooterTemplate>
        </cms:CCOutlineEx>

        <h2>Published documents, from the application state</h2>
        <cms:CCCachedOutline ID="cached" runat="server" CacheKey="PublishedNews">
            <HeaderTemplate><ol id="cached"></HeaderTemplate>
            <ItemTemplate><li><cms:CCColumn runat="server" Column="Title" /></li></ItemTemplate>
            <FooterTemplate></ol></FooterTemplate>
        </cms:CCCachedOutline>
        <cms:CCCachedOutline ID="notCached" runat="server" CacheKey="NothingHere">
            <HeaderTemplate><ol id="notCached"></HeaderTemplate>
            <ItemTemplate><li><cms:CCColumn runat="server" Column="Title" /></li></ItemTemplate>
            <FooterTemplate></ol></FooterTemplate>
        </cms:CCCachedOutline>
    </form>
</body>
</html>
