<%@ Page Language="C#" AutoEventWireup="true" Inherits="DataSnapdotnetClient.MainForm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Departments</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>
            <asp:Label ID="Label1" runat="server" AssociatedControlID="tbUsername" Text="User name" />
            <asp:TextBox ID="tbUsername" runat="server" />
            <asp:Label ID="Label2" runat="server" AssociatedControlID="tbPassword" Text="Password" />
            <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" />
            <asp:Button ID="btLogin" runat="server" Text="Log in" OnClick="Button2_Click" />
        </p>
        <p><asp:Label ID="cvUser" runat="server" /></p>
        <p>
            <asp:Button ID="ButtonParams" runat="server" Text="List departments" OnClick="ButtonParams_Click" />
            <asp:Button ID="Button1" runat="server" Text="Show departments in the grid" OnClick="Button1_Click" />
            <asp:Button ID="ButtonSend" runat="server" Text="Send a new department" OnClick="ButtonSend_Click" />
        </p>
        <p><asp:Literal ID="GridPanel" runat="server" /></p>
        <asp:GridView ID="GridView1" runat="server" />
    </form>
</body>
</html>
