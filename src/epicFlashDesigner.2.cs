using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Drawing;

namespace epicFlash
{
	public class epicFlashDesigner : ControlDesigner
	{
		public epicFlashDesigner()
		{
		}

		public override string GetDesignTimeHtml()
		{
			//create design time rendering of the control to display

			String sHTML;
			epicFlashControl myControl;

			myControl = (epicFlashControl)this.Component;

			sHTML = "<TABLE cellSpacing=0 cellPadding=0 background=/epicFlash//epicFlashControl/epic_logo_01.gif border=0><TR><TD></TD>";
			sHTML = sHTML + "<TD align=left><FONT face=\"Tahoma\" size=\"-4\"><B>&nbsp;epicFlash&nbsp;Settings</B></FONT></DIV></TD></TR><TR><TD width=2></TD><TD>";
			sHTML = sHTML + "<TABLE cellPadding=2 cellSpacing=0 border=\"1\"><TR>";
			sHTML = sHTML + "<TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\"><B>Source</B></FONT></TD>";
			sHTML = sHTML + "<TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\">" + HttpUtility.HtmlEncode(myControl.Source) + "</FONT></TD></TR>";
			sHTML = sHTML + "<TR><TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\"><B>Width</B></FONT></TD>";
			sHTML = sHTML + "<TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\">" + myControl.Width + myControl.WidthUnit + "</FONT></TD></TR>";
			sHTML = sHTML + "<TR><TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\"><B>Height</B></FONT></TD>";
			sHTML = sHTML + "<TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\">" + myControl.Height + myControl.HeightUnit + "</FONT></TD></TR>";
			sHTML = sHTML + "<TR><TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\"><B>Background Color</B></FONT></TD>";
			sHTML = sHTML + "<TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\">" + HttpUtility.HtmlEncode(myControl.BgColor) + "</FONT></TD></TR>";
			sHTML = sHTML + "<TR><TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\"><B>Quality</B></FONT></TD>";
			sHTML = sHTML + "<TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\">" + myControl.Quality + "</FONT></TD></TR>";
			sHTML = sHTML + "<TR><TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\"><B>Scale</B></FONT></TD>";
			sHTML = sHTML + "<TD align=\"left\"><FONT face=\"Tahoma\" size=\"-2\">" + myControl.Scale + "</FONT></TD></TR></TABLE>";
			sHTML = sHTML + "</TD></TR></TABLE>";

			return sHTML;
		}	
	}
}
