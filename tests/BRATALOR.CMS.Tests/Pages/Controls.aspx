<%@ Page Language="C#" ValidateRequest="false" %>
<%@ Register TagPrefix="cc" Namespace="BRATALOR.CMS.Controls" Assembly="BRATALOR.CMS" %>
<script runat="server">
    protected void Page_Init(object sender, EventArgs e)
    {
        option.Items.Add("Y");
        option.Items.Add("N");
        html.Enabled = false;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack) { option.SelectedValues = "N,Y"; html.Value = "read only"; }
    }
    protected void Go_Click(object sender, EventArgs e)
    {
        valid.Text = IsValid ? "valid" : "invalid";
    }
    protected void Page_PreRenderComplete(object sender, EventArgs e)
    {
        RegularExpressionValidator v = (RegularExpressionValidator)validator.FindControl("REVALIDATOR_txtValue");
        result.Text = "[" + option.Value + "|" + option.SelectedValues + "|" + v.ControlToValidate + "|" + v.ValidationExpression + "]";
    }
</script>
<form runat="server">
<cc:CCOptionBox ID="option" runat="server" Title="Option" />
<cc:CCRegexValidator ID="validator" runat="server" ValidationExpression="\d+" ErrorMessage="digits" />
<cc:CCHtmlEditor ID="html" runat="server" Title="Body" />
<asp:Literal ID="result" runat="server" />
<asp:Button ID="go" runat="server" Text="Go" OnClick="Go_Click" /><asp:Literal ID="valid" runat="server" />
</form>
