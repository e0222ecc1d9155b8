<%@ Page Language="C#" %>
<%@ Register TagPrefix="epic" Namespace="epicFlash" Assembly="epicFlash" %>
<!DOCTYPE html>
<html>
<head>
	<title>epicFlash example</title>
</head>
<body>
	<epic:epicFlashControl ID="movie" runat="server" Source="~/movie.swf" Width="400" Height="300" BgColor="#336699" FlashPlayerDetection="true" RedirectURL="noflash.html" />
</body>
</html>
