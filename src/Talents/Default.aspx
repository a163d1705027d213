<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="Talents_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Profile</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><asp:Image ID="Image2" runat="server" /> <asp:Label ID="Label11" runat="server" /></p>
<p>First name <asp:TextBox ID="TextBox1" runat="server" /></p>
<p>Last name <asp:TextBox ID="TextBox2" runat="server" /></p>
<p>Date of birth <asp:TextBox ID="TextBox3" runat="server" /></p>
<p>Gender <asp:RadioButtonList ID="RadioButtonList1" runat="server">
<asp:ListItem>Male</asp:ListItem><asp:ListItem>Female</asp:ListItem></asp:RadioButtonList></p>
<p>Address <asp:TextBox ID="TextBox4" runat="server" /></p>
<p>Country <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /></p>
<p>State <asp:DropDownList ID="DropDownList2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList2_SelectedIndexChanged" /></p>
<p>City <asp:DropDownList ID="DropDownList3" runat="server" /></p>
<p>Pincode <asp:TextBox ID="TextBox5" runat="server" /></p>
<p>Phone <asp:TextBox ID="TextBox6" runat="server" /></p>
<p>Email <asp:TextBox ID="TextBox7" runat="server" /></p>
<p>Photo <asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Update" OnClick="Button1_Click" /> <asp:Button ID="Button3" runat="server" Text="Clear" OnClick="Button3_Click" /></p>
</form>
</body>
</html>
