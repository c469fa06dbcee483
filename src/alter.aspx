<%@ Page Language="C#" AutoEventWireup="true" CodeFile="alter.aspx.cs" Inherits="alter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改评分</title>
</head>
<body>
    <form id="form1" runat="server">
        评价者：<asp:Label ID="lb_name" runat="server"></asp:Label>
        <asp:GridView ID="GridView1" runat="server"></asp:GridView>
        评分：<asp:DropDownList ID="DropDownList1" runat="server">
            <asp:ListItem>1</asp:ListItem>
            <asp:ListItem>2</asp:ListItem>
            <asp:ListItem>3</asp:ListItem>
            <asp:ListItem>4</asp:ListItem>
            <asp:ListItem>5</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="bt_alter" runat="server" Text="修改" OnClick="bt_alter_Click" />
    </form>
</body>
</html>
