<%@ Page Language="C#" EnableSessionState="ReadOnly" %>
<%@ Import Namespace="System.Drawing" %>
<%@ Import Namespace="System.Drawing.Imaging" %>
<%@ Import Namespace="System.IO" %>
<script runat="server">
	// Sends the Bitmap that WebBarcodeX left in Session["__bcx" + ctlid] to the browser as a GIF.
	protected void Page_Load(object sender, EventArgs e)
	{
		Bitmap bmp = Session["__bcx" + Request.QueryString["ctlid"]] as Bitmap;
		if (bmp == null)
		{
			Response.StatusCode = 404;
			Response.End();
			return;
		}
		MemoryStream gif = new MemoryStream();
		bmp.Save(gif, ImageFormat.Gif);
		Response.ContentType = "image/gif";
		gif.WriteTo(Response.OutputStream);
		Response.End();
	}
</script>
