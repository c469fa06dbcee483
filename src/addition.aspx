<%@ Page Language="C#" AutoEventWireup="true" CodeFile="addition.aspx.cs" Inherits="addition" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>用户列表</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="data_user" runat="server"></asp:GridView>
    </form>
</body>
</html>
