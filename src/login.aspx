<%@ Page Language="C#" AutoEventWireup="true" CodeFile="login.aspx.cs" Inherits="login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>评价者登录</title>
</head>
<body>
    <form id="form1" runat="server">
        用户名：<asp:TextBox ID="txt_username" runat="server"></asp:TextBox><br />
        密　码：<asp:TextBox ID="txt_password" runat="server" TextMode="Password"></asp:TextBox><br />
        <asp:Button ID="btn_login" runat="server" Text="登录" OnClick="btn_login_Click" />
        <asp:Button ID="btn_reset" runat="server" Text="重置" OnClick="btn_reset_Click" />
    </form>
</body>
</html>
