/*
 * Renders a Flash movie into an ASP.NET page as HTML and script, driven by properties set on the
 * control before it renders. Render reads the shared private fields and emits, in order: a marker
 * comment, an optional player-version check from DetectString, optional hidden text from
 * WriteText, an optional script call to AC_FL_RunContent, and a noscript block holding an object
 * tag with param children and a nested embed tag. Most settings are written up to three times in
 * slightly different spellings, so a new setting usually has to be added to the script call, the
 * params and the embed attributes. JsEncode escapes every free-form string placed inside a quoted
 * script literal.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Drawing;

namespace epicFlash
{
	/// <summary>
	/// The license is checked in the constructor, so an instance can't exist without a license the
	/// provider accepts. Properties live in plain fields rather than ViewState, so values set from
	/// code last only for the current request unless they are set again.
	/// </summary>
	[LicenseProvider(typeof(ServerLicenseProvider)), DefaultProperty("src"), ToolboxData("<{0}:epicFlashControl runat=server></{0}:epicFlashControl>"), Designer(typeof(epicFlashDesigner))]
	public class epicFlashControl : Control 
	{
		//Variables
		private int _width = 350;
		/// <summary>
		/// Width and height default to 350 by 250. _widthUnit and _heightUnit start at Pixels, the
		/// enum's zero member, which writes the bare number.
		/// </summary>
		private int _height = 250;
		private SizeUnit _widthUnit;
		private SizeUnit _heightUnit;
		private string _bgcolor = "";
		private string _base = "";
		private bool _menu = true;
		/// <summary>
		/// _wmode, _scale and _align start at their enum's zero member: Window, None and Default.
		/// Default align writes no align at all.
		/// </summary>
		private WModeOptions _wmode;
		private QualityOptions _quality = QualityOptions.High;
		private ScaleOptions _scale;
		private AlignOptions _align;
		private ScriptAccess _allowscriptaccess = ScriptAccess.Always;
		/// <summary>
		/// _mav and _miv feed both the codebase version suffix and the detection script. With the
		/// defaults 7 and 19, the suffix is 7,0,19,0.
		/// </summary>
		private int _miv = 19;
		private int _mav = 7;
		private string _src = "";
		private bool _play = true;
		private bool _loop = true;
		/// <summary>
		/// _detect and _showtext default to false. Each has an effect only when its companion
		/// string, _redirect or _Text, is non-empty.
		/// </summary>
		private bool _detect;
		private string _redirect = "";
		private string _Text = "";
		private bool _showtext;
		/// <summary>
		/// _eolas defaults to true, so the script call is written unless it is turned off. The
		/// noscript markup is written either way.
		/// </summary>
		private bool _eolas = true;
		/// <summary>
		/// _urlEncode decides whether FlashVars keys and values go through HttpUtility.UrlEncode
		/// before they are joined. It is exposed as HTMLEncodeFlashVars.
		/// </summary>
		private bool _urlEncode = true;
		/// <summary>
		/// Maps names to values. Render enumerates the keys as strings and converts each value with
		/// Convert.ToString.
		/// </summary>
		private Hashtable _flashvars;

		//default constructor
		public epicFlashControl()
		{
			// LicenseManager.Validate throws a LicenseException when no valid license is granted,
			// so construction fails instead of rendering. The license field's null initializer
			// runs before this constructor body, so it does not undo this assignment.
			license = LicenseManager.Validate(typeof(epicFlashControl), this);
			// FlashVars starts as an empty table, so callers can add entries directly and Render
			// can enumerate it without a null check.
			_flashvars = new Hashtable();
		}

		//License provider
		License license = null;
		public void SetLicense(string lic)
		{
		}

		//Get Properties
		[Bindable(true), Category("Script Access"), Description("Change Script Access"), Browsable(true)]
		public ScriptAccess AllowScriptAccess 
		{
			get 
			{ 
				return _allowscriptaccess;
			} 
			set
			{
				_allowscriptaccess = value;
			}
		}
		[Bindable(true), Category("Flash Movie Location"), DefaultValue(""), Description("Base URL for relative paths within .swf"), Browsable(true)]
		public string Base 
		{
			get 
			{ 
				return _base;
			} 
			set
			{
				_base = value;
			}
		}
		[Bindable(true), Category("Flash Player Version"), DefaultValue(7), Description("Major version of the .swf file"), Browsable(true)]
		public int MajorVersion 
		{
			get 
			{ 
				return _mav;
			} 
			set
			{
				_mav = value;
			}
		}
		[Bindable(true), Category("Flash Movie Properties"), Description(".swf FlashVars"), Browsable(false)]
		public Hashtable FlashVars 
		{
			get 
			{ 
				return _flashvars;
			} 
			// If the table is replaced with null, Render fails when it enumerates the keys, and
			// that failure surfaces as the ApplicationException thrown by Render's catch.
			set 
			{
				_flashvars = value;
			}
		}
		/// <summary>
		/// Despite its name, this toggles URL encoding of FlashVars keys and values. The writer
		/// HTML-encodes the object param and embed attribute regardless of this setting.
		/// </summary>
		[Bindable(true), Category("Flash Movie Properties"), Description("HTML Encode FlashVars"), Browsable(false)]
		public bool HTMLEncodeFlashVars 
		{
			get 
			{ 
				return _urlEncode;
			} 
			set
			{
				_urlEncode = value;
			}
		}
		[Bindable(true), Category("Flash Player Version"), DefaultValue(19), Description("Minor version of the .swf file"), Browsable(true)]
		public int MinorVersion 
		{
			get 
			{ 
				return _miv;
			} 
			set
			{
				_miv = value;
			}
		}
		[Bindable(true), Category("Flash Movie Location"), DefaultValue(""), Description("Source of the .swf file"), Browsable(true)]
		public string Source 
		{
			get 
			{ 
				return _src;
			} 
			set 
			{
				_src = value;
			}
		}
		/// <summary>
		/// Width is combined with WidthUnit in all three outputs: 100 with Percent writes 100%, and
		/// 100 with Pixels writes 100.
		/// </summary>
		[Bindable(true), Category("Flash Movie Layout"), DefaultValue(0), Description("Width of the .swf file"), Browsable(true)]
		public int Width 
		{
			get 
			{ 
				return _width;
			} 
			set 
			{ 
				_width = value;
			}
		}
		[Bindable(true), Category("Flash Movie Layout"), DefaultValue(SizeUnit.Pixels), Description("Unit used to determine the width of the .swf file"), Browsable(true)]
		public SizeUnit WidthUnit 
		{
			get 
			{ 
				return _widthUnit;
			} 
			set 
			{ 
				_widthUnit = value;
			}
		}
		[Bindable(true), Category("Flash Movie Properties"), DefaultValue(true), Description("Determines whether the .swf will play automatically"), Browsable(true)]
		public bool Play 
		{
			get 
			{
				return _play;
			} 
			set
			{
				_play = value;
			}
		}
		[Bindable(true), Category("Flash Movie Properties"), DefaultValue(true), Description("Determines whether the .swf will loop"), Browsable(true)]
		public bool Loop 
		{
			get 
			{ 
				return _loop;
			} 
			set 
			{ 
				_loop = value;
			}
		}
		[Bindable(true), Category("Flash Movie Layout"), DefaultValue(0), Description("Height of the .swf file"), Browsable(true)]
		public int Height 
		{
			get 
			{ 
				return _height;
			} 
			set 
			{ 
				_height = value;
			}
		}
		[Bindable(true), Category("Flash Movie Layout"), DefaultValue(SizeUnit.Pixels), Description("Units used in the height of the .swf file"), Browsable(true)]
		public SizeUnit HeightUnit 
		{
			get 
			{ 
				return _heightUnit;
			} 
			set 
			{ 
				_heightUnit = value;
			}
		}
		/// <summary>
		/// BgColor is written as given, with no format check. When it is empty, no bgcolor is
		/// written anywhere. ColorToHex turns a Color into a #rrggbb string.
		/// </summary>
		[Bindable(true), Category("Flash Movie Properties"), DefaultValue(""), Description("Background color of the .swf file"), Browsable(true)]
		public string BgColor 
		{
			get 
			{ 
				return _bgcolor;
			} 
			set 
			{
				_bgcolor = value;
			}
		}
		[Bindable(true), Category("Flash Movie Properties"), DefaultValue(true), Description("Display the full menu to user"), Browsable(true)]
		public bool Menu 
		{
			get 
			{ 
				return _menu;
			} 
			set 
			{
				_menu = value;
			}
		}
		[Bindable(true), Category("Flash Movie Properties"), DefaultValue(WModeOptions.Window), Description("Change the WMode of the .swf"), Browsable(true)]
		public WModeOptions WMode 
		{
			get 
			{ 
				return _wmode;
			} 
			set 
			{
				_wmode = value;
			}
		}
		[Bindable(true), Category("Flash Movie Properties"), DefaultValue(QualityOptions.High), Description("Change the quality of the .swf"), Browsable(true)]
		public QualityOptions Quality 
		{
			get 
			{ 
				return _quality;
			} 
			set 
			{
				_quality = value;
			}
		}
		[Bindable(true), Category("Flash Movie Properties"), DefaultValue(AlignOptions.Default), Description("Change the alignment of the .swf"), Browsable(true)]
		public AlignOptions Align 
		{
			get 
			{ 
				return _align;
			} 
			set 
			{
				_align = value;
			}
		}
		/// <summary>
		/// Both ShowText and a non-empty Text are needed for WriteText's hidden block to appear.
		/// </summary>
		[Bindable(true), Category("Search Optimization"), DefaultValue(""), Description("For search optimization you can add some Text which will be only visible in the Page Source."), Browsable(true)]
		public bool ShowText
		{
			get
			{ return _showtext;}
			set
			{ _showtext = value;}
		}
		[Bindable(true), Category("Search Optimization"), DefaultValue(""), Description("The Text you would like to display for the search optimization."), Browsable(true)]
		public string Text
		{
			get
			{ return _Text;}
			set
			{ _Text = value;}
		}
		[Bindable(true), Category("Eolas Fix"), DefaultValue(true), Description("Inserts a script which 'fixes' the Eolas Internet Explorer patch."), Browsable(true)]
		public bool EolasFix 
		{
			get 
			{
				return _eolas;
			} 
			set
			{
				_eolas = value;
			}
		}
		/// <summary>
		/// The detection script is emitted only when this is true and RedirectURL is non-empty. The
		/// required version comes from MajorVersion and MinorVersion.
		/// </summary>
		[Bindable(true), Category("Flash Detection"), DefaultValue(false), Description("Detects for the presence of the proper Flash Player version."), Browsable(true)]
		public bool FlashPlayerDetection
		{
			get 
			{
				return _detect;
			}
			set
			{ _detect = value;}
		}
		[Bindable(true), Category("Flash Detection"), DefaultValue(false), Description("The URL to redirect to if the proper Flash version is not detected."), Browsable(true)]
		public string RedirectURL
		{
			get 
			{ return _redirect;}
			set
			{ _redirect = value;}
		}
		[Bindable(true), Category("Flash Movie Properties"), DefaultValue(ScaleOptions.None), Description("Change scaling of the .swf"), Browsable(true)]
		public ScaleOptions Scale 
		{
			get 
			{ 
				return _scale;
			} 
			set 
			{
				_scale = value;
			}
		}

		/// <summary>
		/// Formats each channel as lowercase hex and pads a single digit with a leading zero, so
		/// every channel is two characters. For example, R=10, G=255, B=0 gives 0a, ff and 00, and
		/// the method returns #0aff00.
		/// </summary>
		private string ColorToHex(Color actColor)
		{
			string sRed;
			string sGreen;
			string sBlue;
			byte actByte;

			actByte = actColor.R;
			sRed = actByte.ToString("x");
			if (sRed.Length == 1)
				sRed = "0" + sRed;
			
			actByte = actColor.G;
			sGreen = actByte.ToString("x");
			if (sGreen.Length == 1)
				sGreen = "0" + sGreen;
			
			actByte = actColor.B;
			sBlue = actByte.ToString("x");
			if (sBlue.Length == 1)
				sBlue = "0" + sBlue;
			
			return "#" + sRed + sGreen + sBlue;
		}

		private static string JsEncode(string value)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in value)
			{
				if (c == '\\' || c == '\'' || c == '"')
				{
					sb.Append('\\').Append(c);
				}
				else if (c < 0x20 || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
				{
					sb.Append("\\u" + ((int)c).ToString("x4"));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		//Render Funtion for Output
		protected override void Render(HtmlTextWriter output) 
		{
			try 
			{
				#region Output object/embed

				// The marker comment is written before anything else, even when detection and text
				// output are skipped.
				output.Write("<!-- epicFlashControl V2.2.01 -->" + Environment.NewLine); 

				//resolve URL is necessary
				_src = ResolveUrl(_src);
				// Source and Base are passed through ResolveUrl and stored back in their fields.
				// An app-relative path such as ~/movies/intro.swf therefore becomes a
				// browser-usable path, and after rendering the Source and Base properties return
				// the resolved value.
				_base = ResolveUrl(_base);

				#region Detection
				//Flash Player detection script
				if (_detect && _redirect.Length > 0) 
				{
					// Minor is passed as 0 and MinorVersion goes in as the revision. With the
					// defaults, the script therefore requires 7, 0, 19.
					output.Write(DetectString(_mav,0,_miv,_redirect));	
				}

				#endregion

				#region Text Search
				if (_showtext && _Text.Length > 0) 
				{
					// The hidden text is written before the wrapper div, outside it.
					output.Write(WriteText(_Text));
				}

				#endregion

				//string for the object codebase
				string codebase = "http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=" + _mav.ToString() + ",0," + _miv.ToString() + ",0";
				// This reads the scheme of the current request, so it needs an HttpContext.
				// Rendering outside a request fails here and is reported through the catch at the
				// end.
				string prefix = HttpContext.Current.Request.Url.Scheme;

				if (prefix == "https") 
				{
					// On an https page the codebase is switched to https as well. The string
					// contains a single http: to replace.
					codebase = codebase.Replace("http:","https:");
				}

				#region OutputDataString
				// Every instance writes the same fixed id on this wrapper div.
				output.Write("<div id=\"epicflashcontrol\">"); 
				// The script path passes each setting to AC_FL_RunContent as alternating name and
				// value arguments. This control only emits the call, so the page has to supply
				// that function.
				if (_eolas) 
				{
					 output.Write("<script type=\"text/javascript\">"); 
					//start outputting the AC_FL_RunContent tag. We do this because eolas requires us to output the correct HTML code
					//in order to function.
					output.Write("AC_FL_RunContent(");
					// Arguments are single-quoted, which is why free-form strings go through
					// JsEncode. Numbers and enum names are written directly.
					output.Write("'codebase','" + codebase + "'");
					//output width
					if (_widthUnit == SizeUnit.Percent) 
					{
						output.Write(",'width','" + _width.ToString() + "%'");
					} 
					else 
					{
						output.Write(",'width','" + _width.ToString() + "'");
					}
					//output height
					if (_heightUnit == SizeUnit.Percent) 
					{
						output.Write(",'height','" + _height.ToString() + "%'");
					} 
					else 
					{
						output.Write(",'height','" + _height.ToString() + "'");
					}
					//output src
					output.Write(",'src','" + JsEncode(System.Text.RegularExpressions.Regex.Replace(_src, "\\.swf", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase)) + "'");
					// The src argument removes every .swf match case-insensitively through the
					// regex. The name argument lowercases the whole path first and then removes
					// .swf. For movies/Intro.SWF, src is movies/Intro and name is movies/intro.
					output.Write(",'name','" + JsEncode(_src.ToLower().Replace(".swf","")) + "'");
					//output base if necessary
					if (_base.Length > 0) 
					{
						// The base argument is passed only when Base is set.
						output.Write(",'base','" + JsEncode(_base) + "'");
					}
					//output the rest
					output.Write(",'quality','" + _quality.ToString() + "'");
					//determine align for better match with the Embed tag
					string align = "";
					// Three members need a fixed spelling because their names contain underscores.
					// Default leaves align empty, so the check below writes nothing. Any other
					// member is written as its lowercased name, so Left gives left.
					switch(_align) 
					{ 
						case AlignOptions.Absolute_Middle:
							align = "absmiddle";
							break;
						case AlignOptions.Absolute_Bottom:
							align = "absbottom";
							break;
						case AlignOptions.Text_Top:
							align = "texttop";
							break;
						case AlignOptions.Default:
							break;
						default:
							align = _align.ToString().ToLower();
							break;
					}
					if (align.Length > 0) 
					{
						output.Write(",'align','" + align + "'");
					}
					//build information for the flashvars, including whether to encode it or not
					string flashvars = "";
					// cnt counts pairs already added, so the ampersand goes only between pairs.
					// Hashtable enumeration order is not defined, so the pair order can differ
					// from the order in which entries were added.
					int cnt = 0;

					// The foreach casts each key to string. A non-string key throws here, outside
					// the inner try, and ends rendering.
					foreach(string k in FlashVars.Keys) 
					{
						try 
						{
							if (cnt > 0) 
							{
								flashvars = flashvars + "&";
							}
							if (_urlEncode) 
							{
								// With encoding on, the value x y&z becomes x+y%26z, so an
								// ampersand inside a value is not read as a separator.
								flashvars = flashvars + HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(Convert.ToString(FlashVars[k]));
							} 
							else 
							{
								// Without encoding, keys and values are joined as given, so an
								// ampersand or equals sign inside them changes how the pairs
								// split.
								flashvars = flashvars + k + "=" + Convert.ToString(FlashVars[k]);
							}
							cnt++;
						} 
						catch 
						{
						}
					}

					if (flashvars.Length > 0) 
					{
						output.Write(",'flashvars','" + JsEncode(flashvars) + "'");
					}
					//output the bgcolor if necessary
					if (_bgcolor != "") 
					{
						output.Write(",'bgcolor'" + ",'" + JsEncode(_bgcolor) + "'");
					}
					//finish the output of attributes
					output.Write(",'wmode','" + _wmode + "'");
					// The bool settings are written with bool.ToString, giving True or False.
					// wmode and scale are written as enum names, such as Window and None.
					output.Write(",'menu','" + _menu + "'");
					output.Write(",'play','" + _play + "'");
					output.Write(",'loop','" + _loop + "'");
					output.Write(",'scale','" + _scale + "'");
					// Only script access is lowercased in the call, giving always or never.
					output.Write(",'allowscriptaccess','" + _allowscriptaccess.ToString().ToLower() + "'");
					//finish the output with the closing parenthesis and close tag
					output.Write(" );</script>" + Environment.NewLine); 
				}

				//now we must start the output of the noscript object/param/embed tags with all information necessary
				
				output.Write("<noscript>");
				//start outputting the object tag
				output.WriteBeginTag("object");

				//set classid common to all
				output.WriteAttribute("classid","clsid:D27CDB6E-AE6D-11cf-96B8-444553540000");

				//assign the codebase attribute
				output.WriteAttribute("codebase",codebase);

				//assign width
				if (_widthUnit == SizeUnit.Percent) 
				{
					output.WriteAttribute("width",_width.ToString() + "%");
				} 
				else 
				{
					output.WriteAttribute("width",_width.ToString());
				}

				//assign height
				if (_heightUnit == SizeUnit.Percent) 
				{
					output.WriteAttribute("height",_height.ToString() + "%");
				} 
				else 
				{
					output.WriteAttribute("height",_height.ToString());
				}
				//assign id (ActiveX only)
				output.WriteAttribute("id",this.ID);

				//close the object
				output.Write('>');
				//output the first param which is absolutely necessary -> movie
				output.WriteBeginTag("param");
				// WriteBeginTag writes the opening <param without closing it, so attributes can
				// follow. Each tag is then closed by writing '>' by hand; without that write, the
				// next tag would land inside this one.
				output.WriteAttribute("name","movie");
				// The true argument makes the writer HTML-encode the value. The params that carry
				// fixed or enum-derived values are written without encoding.
				output.WriteAttribute("value",_src,true);
				output.Write('>');
				//output the second param which is outputted if a base value was given. helpful for relative paths
				if (_base.Length > 0) 
				{
					output.WriteBeginTag("param");
					output.WriteAttribute("name","base");
					output.WriteAttribute("value",_base,true);
					output.WriteLine('>');
				}
				//output the rest of param values 
				output.WriteBeginTag("param");
				output.WriteAttribute("name","quality");
				output.WriteAttribute("value",_quality.ToString().ToLower());
				output.Write('>');

				output.WriteBeginTag("param");
				output.WriteAttribute("name","wmode");
				output.WriteAttribute("value",_wmode.ToString().ToLower());
				output.Write('>');

				output.WriteBeginTag("param");
				output.WriteAttribute("name","menu");
				output.WriteAttribute("value",_menu.ToString().ToLower());
				output.Write('>');

				output.WriteBeginTag("param");
				output.WriteAttribute("name","play");
				// Unlike menu and loop, play is not lowercased here, so it reads True or False.
				output.WriteAttribute("value",_play.ToString());
				output.Write('>');

				output.WriteBeginTag("param");
				output.WriteAttribute("name","loop");
				output.WriteAttribute("value",_loop.ToString().ToLower());
				output.Write('>');

				output.WriteBeginTag("param");
				output.WriteAttribute("name","scale");
				output.WriteAttribute("value",_scale.ToString().ToLower());
				output.Write('>');

				#region Params
				//determine align
				string align2 = "";
				// align2 and flashvars2 repeat the script block's work because align and flashvars
				// are declared inside its if and are out of scope here. This markup is still
				// needed when EolasFix is false.
				switch(_align) 
				{ 
					case AlignOptions.Absolute_Middle:
						align2 = "absmiddle";
						break;
					case AlignOptions.Absolute_Bottom:
						align2 = "absbottom";
						break;
					case AlignOptions.Text_Top:
						align2 = "texttop";
						break;
					case AlignOptions.Default:
						break;
					default:
						align2 = _align.ToString().ToLower();
						break;
				}
				if (align2.Length > 0) 
				{
					output.WriteBeginTag("param");
					output.WriteAttribute("name","align");
					output.WriteAttribute("value",align2.ToLower());
					output.Write('>');
				}
				//output the flashvars param
				string flashvars2 = "";
				int cnt2 = 0;

				foreach(string k in FlashVars.Keys) 
				{
					try 
					{
						if (cnt2 > 0) 
						{
							flashvars2 = flashvars2 + "&";
						}
						if (_urlEncode) 
						{
							flashvars2 = flashvars2 + HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(Convert.ToString(FlashVars[k]));
						} 
						else 
						{
							flashvars2 = flashvars2 + k + "=" + Convert.ToString(FlashVars[k]);
						}
						cnt2++;
					} 
					catch 
					{
					}
				}

				if (flashvars2.Length > 0) 
				{
					output.Write(Environment.NewLine);
					output.WriteBeginTag("param");
					output.WriteAttribute("name","flashvars");
					// Here the writer HTML-encodes the joined pairs instead of JsEncode, so each
					// ampersand is written as &amp;.
					output.WriteAttribute("value",flashvars2,true);
					output.Write('>');
				}

				//output bgcolor if necessary
				if (_bgcolor != "") 
				{
					output.Write(Environment.NewLine);
					output.WriteBeginTag("param");
					output.WriteAttribute("name","bgcolor");
					output.WriteAttribute("value",_bgcolor,true);
					output.Write('>');
					output.Write(Environment.NewLine);
				}

				//output AllowScriptAccess
				output.Write(Environment.NewLine);
				// AllowScriptAccess is written unconditionally, since the setting has no empty
				// state.
				output.WriteBeginTag("param");
				output.WriteAttribute("name","AllowScriptAccess");
				output.WriteAttribute("value",_allowscriptaccess.ToString().ToLower());
				output.Write('>');
				output.Write(Environment.NewLine);
				#endregion

				#region Embed values

				//begin output of the embed tag
				output.WriteBeginTag("embed");
				//output src attribute
				output.WriteAttribute("src",_src,true);
				//out the same attributes that we output in the param values
				output.WriteAttribute("quality",_quality.ToString().ToLower());
				output.WriteAttribute("wmode",_wmode.ToString().ToLower());
				output.WriteAttribute("AllowScriptAccess",_allowscriptaccess.ToString().ToLower());

				if (_bgcolor != "") 
				{
					output.WriteAttribute("bgcolor",_bgcolor,true);
				}
				// play and loop are lowercased on the embed, while scale and menu below keep the
				// spellings None and True.
				output.WriteAttribute("play",_play.ToString().ToLower());
				output.WriteAttribute("loop",_loop.ToString().ToLower());
				//output width
				if (_widthUnit == SizeUnit.Percent) 
				{
					output.WriteAttribute("width",_width.ToString() + "%");
				} 
				else 
				{
					output.WriteAttribute("width",_width.ToString());
				}
				//output height
				if (_heightUnit == SizeUnit.Percent) 
				{
					output.WriteAttribute("height",_height.ToString() + "%");
				} 
				else 
				{
					output.WriteAttribute("height",_height.ToString());
				}
	
				// The embed takes the control ID as its name, matching the object's id.
				output.WriteAttribute("name",this.ID);

				if (align2.Length > 0) 
				{
					output.WriteAttribute("align",align2);
				}

				if (_base.Length > 0) 
				{
					output.WriteAttribute("base",_base,true);
				}

				output.WriteAttribute("scale", _scale.ToString());

				if (flashvars2.Length > 0) 
				{
					output.WriteAttribute("flashvars",flashvars2, true);
				}

				output.WriteAttribute("menu",_menu.ToString());
				output.WriteAttribute("type","application/x-shockwave-flash");
				output.WriteAttribute("pluginspace","http://www.macromedia.com/go/getflashplayer");
				output.Write('>');
				// WriteEndTag writes a closing </embed>. The object and then the noscript are
				// closed in reverse order of opening.
				output.WriteEndTag("embed");

				output.WriteEndTag("object");
				output.Write("</noscript>");

				#endregion
				#endregion

				#region Build Entire String
				// Closes the wrapper div opened before the script block.
				output.Write("</div>");
				#endregion

				#endregion
			} 
			catch (Exception ex) 
			{
				// Any failure during rendering, including one from ResolveUrl or the request
				// lookup, is rethrown as an ApplicationException. Its message carries the original
				// exception's full text, stack trace included, but the original is not attached as
				// the inner exception. Output written before the failure has already gone to the
				// writer.
				throw new ApplicationException("epicFlashControl Error: " + ex.ToString());		
			}
		}

		#region Detection Function => duplicated code for several functions to put in page no dependencies for separate files
		/// <summary>
		/// Builds three script blocks as one string: globals holding the required version, a
		/// VBScript function that asks the player control for its version, and script that reads
		/// the plugin description, compares versions and redirects. Everything is inlined so the
		/// page needs no separate script file.
		/// </summary>
		private string DetectString(int major, int minor, int revision, string redirUrl) 
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.Append("<script language=\"JavaScript\" type=\"text/javascript\">" + Environment.NewLine);
			str.Append("var requiredMajorVersion = " + major.ToString() + ";" + Environment.NewLine);
			str.Append("var requiredMinorVersion = " + minor.ToString() + ";" + Environment.NewLine);
			str.Append("var requiredRevision = " + revision.ToString() + ";" + Environment.NewLine);
			str.Append("var jsVersion = 1.0;" + Environment.NewLine);
			str.Append("</script>" + Environment.NewLine);

			// VBGetSwfVer tries to create the control whose name ends in suffix i and returns its
			// $version value. It returns 0 when creation fails, and on error resume next keeps
			// that failure from raising.
			str.Append("<script language=\"VBScript\" type=\"text/vbscript\">" + Environment.NewLine);
			str.Append("Function VBGetSwfVer(i)" + Environment.NewLine);
			str.Append("  on error resume next" + Environment.NewLine);
			str.Append("  Dim swControl, swVersion" + Environment.NewLine);
			str.Append("  swVersion = 0" + Environment.NewLine);
			str.Append("  set swControl = CreateObject(\"ShockwaveFlash.ShockwaveFlash.\" + CStr(i))" + Environment.NewLine);
			str.Append("  if (IsObject(swControl)) then" + Environment.NewLine);
			str.Append("    swVersion = swControl.GetVariable(\"$version\")" + Environment.NewLine);
			str.Append("  end if" + Environment.NewLine);
			str.Append("  VBGetSwfVer = swVersion" + Environment.NewLine);
			str.Append("End Function" + Environment.NewLine);
			str.Append("</script>" + Environment.NewLine);

			str.Append("<script language=\"JavaScript1.1\" type=\"text/javascript\">" + Environment.NewLine);
			str.Append("var isIE  = (navigator.appVersion.indexOf(\"MSIE\") != -1) ? true : false;" + Environment.NewLine);
			str.Append("var isWin = (navigator.appVersion.toLowerCase().indexOf(\"win\") != -1) ? true : false;" + Environment.NewLine);
			str.Append("var isOpera = (navigator.userAgent.indexOf(\"Opera\") != -1) ? true : false;" + Environment.NewLine);
			str.Append("jsVersion = 1.1;" + Environment.NewLine);
			// JSGetSwfVer ignores i. It builds major.minor.revision from the plugin description's
			// space-separated words and returns -1 when no matching plugin exists. A few user
			// agents get fixed numbers instead.
			str.Append("function JSGetSwfVer(i){" + Environment.NewLine);
			str.Append("if (navigator.plugins != null && navigator.plugins.length > 0) {" + Environment.NewLine);
			str.Append("if (navigator.plugins[\"Shockwave Flash 2.0\"] || navigator.plugins[\"Shockwave Flash\"]) {" + Environment.NewLine);
			str.Append("var swVer2 = navigator.plugins[\"Shockwave Flash 2.0\"] ? \" 2.0\" : \"\";" + Environment.NewLine);
			str.Append("var flashDescription = navigator.plugins[\"Shockwave Flash\" + swVer2].description;" + Environment.NewLine);
			str.Append("descArray = flashDescription.split(\" \");" + Environment.NewLine);
			str.Append("tempArrayMajor = descArray[2].split(\".\");" + Environment.NewLine);
			str.Append("versionMajor = tempArrayMajor[0];" + Environment.NewLine);
			str.Append("versionMinor = tempArrayMajor[1];" + Environment.NewLine);
			str.Append("if ( descArray[3] != \"\" ) {" + Environment.NewLine);
			str.Append("tempArrayMinor = descArray[3].split(\"r\");" + Environment.NewLine);
			str.Append("} else {" + Environment.NewLine);
			str.Append("tempArrayMinor = descArray[4].split(\"r\");" + Environment.NewLine);
			str.Append("}" + Environment.NewLine);
			str.Append("versionRevision = tempArrayMinor[1] > 0 ? tempArrayMinor[1] : 0;" + Environment.NewLine);
			str.Append("flashVer = versionMajor + \".\" + versionMinor + \".\" + versionRevision;" + Environment.NewLine);
			str.Append("} else {" + Environment.NewLine);
			str.Append("flashVer = -1;" + Environment.NewLine);
			str.Append("}" + Environment.NewLine);
			str.Append("}" + Environment.NewLine);
			str.Append("else if (navigator.userAgent.toLowerCase().indexOf(\"webtv/2.6\") != -1) flashVer = 4;" + Environment.NewLine);
			str.Append("else if (navigator.userAgent.toLowerCase().indexOf(\"webtv/2.5\") != -1) flashVer = 3;" + Environment.NewLine);
			str.Append("else if (navigator.userAgent.toLowerCase().indexOf(\"webtv\") != -1) flashVer = 2;" + Environment.NewLine);
			str.Append("\telse {" + Environment.NewLine);
			str.Append("\tflashVer = -1;" + Environment.NewLine);
			str.Append("}" + Environment.NewLine);
			str.Append("return flashVer;" + Environment.NewLine);
			str.Append("}" + Environment.NewLine);
			str.Append("function DetectFlashVer(reqMajorVer, reqMinorVer, reqRevision) " + Environment.NewLine);
			str.Append("{" + Environment.NewLine);
			str.Append("  reqVer = parseFloat(reqMajorVer + \".\" + reqRevision);" + Environment.NewLine);
			// The loop counts i down from 25. The VBScript path returns 0 for suffixes it cannot
			// create, and the loop moves on. The other path returns the same result on every pass,
			// so it decides on the first one.
			str.Append("  for (i=25;i>0;i--) {\t" + Environment.NewLine);
			str.Append("  if (isIE && isWin && !isOpera) {" + Environment.NewLine);
			str.Append("    versionStr = VBGetSwfVer(i);" + Environment.NewLine);
			str.Append("  } else {" + Environment.NewLine);
			str.Append("    versionStr = JSGetSwfVer(i);" + Environment.NewLine);
			str.Append("  }" + Environment.NewLine);
			// -1 means no plugin and fails at once. If the loop ends without any nonzero result,
			// the function returns undefined, which the caller treats as not found, and the page
			// redirects.
			str.Append("  if (versionStr == -1 ) {" + Environment.NewLine);
			str.Append("    return false;" + Environment.NewLine);
			str.Append("  } else if (versionStr != 0) {" + Environment.NewLine);
			str.Append("      if(isIE && isWin && !isOpera) {" + Environment.NewLine);
			str.Append("        tempArray         = versionStr.split(\" \");" + Environment.NewLine);
			str.Append("        tempString        = tempArray[1];" + Environment.NewLine);
			str.Append("        versionArray      = tempString .split(\",\");" + Environment.NewLine);
			str.Append("      } else {" + Environment.NewLine);
			str.Append("        versionArray      = versionStr.split(\".\");" + Environment.NewLine);
			str.Append("      }" + Environment.NewLine);
			str.Append("      versionMajor      = versionArray[0];" + Environment.NewLine);
			str.Append("      versionMinor      = versionArray[1];" + Environment.NewLine);
			str.Append("      versionRevision   = versionArray[2];" + Environment.NewLine);
			// For a control version such as WIN 9,0,124,0, the second word splits on commas into
			// 9, 0 and 124, so versionNum is 9.124. With the defaults, reqVer is parseFloat of
			// 7.19; since 9 > 7 and 9.124 >= 7.19, the function returns true.
			str.Append("      versionString     = versionMajor + \".\" + versionRevision;   // 7.0r24 == 7.24" + Environment.NewLine);
			str.Append("      versionNum        = parseFloat(versionString);" + Environment.NewLine);
			str.Append("      if ( (versionMajor > reqMajorVer) && (versionNum >= reqVer) ) {" + Environment.NewLine);
			str.Append("        return true;" + Environment.NewLine);
			str.Append("      } else {" + Environment.NewLine);
			// When the installed major version is not higher, both the combined number and the
			// minor part must reach the required values.
			str.Append("        return ((versionNum >= reqVer && versionMinor >= reqMinorVer) ? true : false );" + Environment.NewLine);
			str.Append("      }" + Environment.NewLine);
			str.Append("  }" + Environment.NewLine);
			str.Append(" }" + Environment.NewLine);
			str.Append("}" + Environment.NewLine);
			str.Append("var hasReqestedVersion = DetectFlashVer(requiredMajorVersion, requiredMinorVersion, requiredRevision);" + Environment.NewLine);
			str.Append("if (!hasReqestedVersion) {" + Environment.NewLine);
			// The redirect URL goes through JsEncode because it sits inside a double-quoted
			// literal.
			str.Append(" window.location=\"" + JsEncode(redirUrl) + "\";"+ Environment.NewLine);
			str.Append("}" + Environment.NewLine);
			str.Append("</script>" + Environment.NewLine);
			return str.ToString();
		}
		#endregion

		#region Search Optimizaiton
		/// <summary>
		/// Wraps t in a div with a fixed id, styled visibility:hidden, so the text is in the page
		/// source but not displayed. t is written verbatim, without HTML encoding.
		/// </summary>
		private string WriteText(string t) 
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.Append("<div id=\"text\" style=\"visibility:hidden;\">");
			str.Append(t);
			str.Append("</div>");
			return str.ToString();
		}
		#endregion

		/// <summary>
		/// Default writes no align. Text_Top, Absolute_Middle and Absolute_Bottom map to texttop,
		/// absmiddle and absbottom. Every other member is written as its lowercased name.
		/// </summary>
		public enum AlignOptions
		{
			Default = 0,
			Baseline = 1,
			Top = 2,
			Middle = 3,
			Bottom = 4,
			Text_Top = 5,
			Absolute_Middle = 6,
			Absolute_Bottom = 7,
			Left = 8,
			Right = 9
		}

		/// <summary>
		/// Quality names are lowercased in the param and embed but written as-is, such as High, in
		/// the script call.
		/// </summary>
		public enum QualityOptions
		{
			Low = 0,
			High = 1,
			AutoLow = 2,
			AutoHigh = 3,
			Best = 4
		}

		/// <summary>
		/// Scale is written as the member name, such as None, in the script call and on the embed,
		/// and is lowercased only in the object param.
		/// </summary>
		public enum ScaleOptions
		{
			None = 0,
			ShowAll = 1,
			NoBorder = 2,
			ExactFit = 3
		}

		/// <summary>
		/// Lowercased in all three outputs, to always or never.
		/// </summary>
		public enum ScriptAccess
		{
			Never = 0,
			Always = 1
		}

		/// <summary>
		/// Percent appends a percent sign to the number. Pixels writes the number bare.
		/// </summary>
		public enum SizeUnit
		{
			Pixels = 0,
			Percent = 1
		}

		/// <summary>
		/// Written as the member name in the script call and lowercased in the param and embed.
		/// </summary>
		public enum WModeOptions
		{
			Window = 0,
			Opaque = 1,
			Transparent = 2
		}

	}
}
