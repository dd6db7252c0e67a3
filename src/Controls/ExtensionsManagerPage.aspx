<%@ Page Language="C#" Inherits="Dormedor.Extensions.Controls.ExtensionsManagerPage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Extensions Manager</title>
</head>
<body>
    <form id="ExtensionsManagerForm" runat="server">
    </form>
</body>
</html>
