<%@ Page Language="C#" %>
<%@ Register TagPrefix="pv" Namespace="PribeVex.Web.UI.WebControls" Assembly="PribeVex.Web.UI.MultipleFileUploader" %>
<script runat="server">
	void Upload_Click(object sender, EventArgs e)
	{
		foreach (HtmlInputFile field in Uploader.Files)
			if (field.PostedFile != null && field.PostedFile.ContentLength > 0)
				Result.Text += Server.HtmlEncode(field.PostedFile.FileName) + ": " + field.PostedFile.ContentLength + " bytes<br>";
	}
</script>
<html>
<body>
	<form runat="server">
		<pv:MultipleFileUploader ID="Uploader" runat="server" FilesText="File" FilesCount="3" />
		<asp:Button ID="Upload" runat="server" Text="Upload" OnClick="Upload_Click" />
		<asp:Literal ID="Result" runat="server" />
	</form>
</body>
</html>
