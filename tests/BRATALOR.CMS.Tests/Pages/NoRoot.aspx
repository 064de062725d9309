<%@ Page Language="C#" %>
<%@ Register TagPrefix="cms" Namespace="BRATALOR.CMS.PublishControls" Assembly="BRATALOR.CMS" %>
<form runat="server"><cms:CCChannelTree ID="tree" runat="server" /></form>
