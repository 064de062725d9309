<%@ Page Language="C#" %>
<html>
<head><title>BRATALOR.CMS example</title></head>
<body>
    <ul>
        <li><a href="Edit.aspx?ChannelID=1">Edit a document of channel 1</a></li>
        <li><a href="Publish.aspx">The publishing controls</a></li>
    </ul>
</body>
</html>
