<%@ Page Language="C#" AutoEventWireup="true" Inherits="Theatre_THprint" %>
<!DOCTYPE html>
<html>
<head>
    <title>OT Booking Status</title>
</head>
<body>
    <div id="PrintAreaDiv" runat="server"></div>
</body>
</html>
