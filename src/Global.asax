<%-- Stand-in for the sign-in: the full application sets the user's hospital code at sign-in;
     here each session takes the appSettings HoCode from Web.config. --%>
<%@ Application Language="C#" %>
<script runat="server">
    void Session_Start(object sender, EventArgs e)
    {
        Session["HoCode"] = System.Configuration.ConfigurationManager.AppSettings["HoCode"];
    }
</script>
