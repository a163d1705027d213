<%-- Sign-in stand-in: signing in is no part of this site. It puts the user id it is given in
     Session["userid"] and opens the profile page. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Request["userid"]))
        {
            Session["userid"] = Request["userid"];
            Response.Redirect("~/Talents/Default.aspx");
        }
    }
</script>
<html><body><form>User id <input name="userid" /> <input type="submit" value="Sign in" /></form></body></html>
