<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../PrintPharmacy.aspx.cs" Inherits="Pharmacy_PrintPharmacy" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Print Pharmacy</title>
    <script src="../Scripts/jquery-1.12.4.min.js"></script>
    <script type="text/javascript">
        function ShowError(title, message) {
            alert(title + ': ' + message);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <span id="spTitle" class="TitleDisplay" runat="server"></span>
        <div id="PGBorder">
            <div id="PrintAreaDiv" runat="server"></div>
        </div>
    </form>
</body>
</html>
