<%@ Page Language="C#" AutoEventWireup="true" CodeFile="score.aspx.cs" Inherits="score" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>用户评分</title>
</head>
<body>
    <form id="form1" runat="server">
        评价者：<asp:Label ID="lb_name" runat="server"></asp:Label>
        <asp:GridView ID="data_user_comment" runat="server"></asp:GridView>
        评分：<asp:DropDownList ID="DropDownList1" runat="server">
            <asp:ListItem>1</asp:ListItem>
            <asp:ListItem>2</asp:ListItem>
            <asp:ListItem>3</asp:ListItem>
            <asp:ListItem>4</asp:ListItem>
            <asp:ListItem>5</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="bt_sure" runat="server" Text="确定" OnClick="bt_sure_Click" />
    </form>
</body>
</html>
