/*
 * Draws the control's design-time placeholder: a bordered table at the control's full size, with a
 * centered logo image and a help note.
 */
namespace epicFlash
{
	using global::System;
	using global::System.Web;
	using global::System.ComponentModel.Design;
	using global::System.Web.UI.Design;
	using global::System.Drawing;

	public class epicFlashDesigner : ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			epicFlashControl control;
			int width;
			int height;
			int nwidth;
			int nheight;
			string html;
			
			control = (epicFlashControl) this.Component;
			width = control.Width;
			height = control.Height;
			// The image starts at the control's size and is capped at 196 by 83, so a 300 by 50
			// control shows a 196 by 50 image.
			nwidth = width;
			nheight = height;
			if (width > 196) 
			{
				nwidth = 196;
			}
			if (height > 83) 
			{
				nheight = 83;
			}
			html = "<table border='1' width='" + width.ToString() + "' height='" + height.ToString() + "'><tr><td align='center' valign='center' bgcolor='#ffffff'><img src='http://www.vendor.example/images/flashnet/logo.jpg' width='" + nwidth.ToString() + "' height='" + nheight.ToString() + "'>";
			// The help note is added only when the control is taller than 160.
			if (height > 160) 
				{
					html = html + "<br><br><font size='2'><i>Questions?<br>Please visit <b>http://www.vendor.example/forum/</b></i></font>";
				}
			html = html + "</td></tr></table>";
			return html;
		}
	}
}
