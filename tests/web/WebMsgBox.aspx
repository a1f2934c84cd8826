<%@ Page Language="C#" %>
<%@ Import Namespace="Artemis" %>
<script runat="server">
    // The tests' own page for AXPC.WebMsgBox, served by tests/run.sh.
    void Page_Load(object sender, EventArgs e)
    {
        Response.Write(AXPC.WebMsgBox(Request.QueryString["msg"], this) ? "<p>shown</p>" : "<p>failed</p>");
    }
</script>
