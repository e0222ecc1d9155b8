/*
 * Renders the control inside a real ASP.NET application domain and checks the emitted markup.
 * RenderTests lazily copies the test output's DLLs and Default.aspx into a fresh temporary site
 * and creates an AspNetHost there; later calls cross into that domain. Because that domain has its
 * own static LicenseManager state, the host sets KeyContext once in its constructor. Render gives
 * the control a fake plain or secure request, sets its ID to "movie", applies the test's setup and
 * returns the HTML. Page instead runs Default.aspx through the runtime.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using epicFlash;
using Xunit;

// Made by ApplicationHost in the ASP.NET application's own AppDomain; runs the control there.
public class AspNetHost : MarshalByRefObject
{
	public AspNetHost()
	{
		// The context is left set for the domain's whole life rather than restored, since every
		// control made here needs it.
		LicenseManager.CurrentContext = new KeyContext();
	}

	public string Page()
	{
		StringWriter writer = new StringWriter();
		// The worker request writes the response body into writer.
		HttpRuntime.ProcessRequest(new SimpleWorkerRequest("Default.aspx", "", writer));
		return writer.ToString();
	}

	public string Render(bool https, Action<epicFlashControl> setUp)
	{
		// A new HttpContext on each call gives the control a current request. SecureRequest
		// reports IsSecure, which the https codebase test relies on.
		HttpContext.Current = new HttpContext(https ? new SecureRequest() : new SimpleWorkerRequest("x.aspx", "", TextWriter.Null));
		epicFlashControl control = new epicFlashControl();
		control.ID = "movie";
		setUp(control);
		StringWriter html = new StringWriter();
		control.RenderControl(new HtmlTextWriter(html));
		return html.ToString();
	}

	class SecureRequest : SimpleWorkerRequest
	{
		public SecureRequest() : base("x.aspx", "", TextWriter.Null)
		{
		}

		public override bool IsSecure()
		{
			return true;
		}
	}
}

public class RenderTests
{
	/// <summary>
	/// Lazy builds the application once and shares it across the tests.
	/// </summary>
	static readonly Lazy<AspNetHost> host = new Lazy<AspNetHost>(() =>
	{
		// CodeBase is a file URI; LocalPath turns it into the folder holding the test assemblies
		// and Default.aspx.
		string output = Path.GetDirectoryName(new Uri(typeof(AspNetHost).Assembly.CodeBase).LocalPath);
		string folder = Path.Combine(Path.GetTempPath(), "epicFlash-" + Path.GetRandomFileName());
		// ApplicationHost loads AspNetHost from the site's bin folder, so every DLL, this test
		// assembly included, is copied there.
		Directory.CreateDirectory(Path.Combine(folder, "bin"));
		foreach (string dll in Directory.GetFiles(output, "*.dll"))
		{
			File.Copy(dll, Path.Combine(folder, "bin", Path.GetFileName(dll)));
		}
		File.Copy(Path.Combine(output, "Default.aspx"), Path.Combine(folder, "Default.aspx"));
		return (AspNetHost) ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", folder);
	});

	static string Render(Action<epicFlashControl> setUp)
	{
		return host.Value.Render(false, setUp);
	}

	[Fact]
	public void ExamplePageEmbedsTheMovie()
	{
		string page = host.Value.Page();
		Assert.Contains("<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\" width=\"400\" height=\"300\" id=\"movie\">", page);
		Assert.Contains("<param name=\"movie\" value=\"/movie.swf\">", page);
		Assert.Contains("<embed src=\"/movie.swf\"", page);
		Assert.Contains("height=\"300\" name=\"movie\"", page);
		Assert.Contains("<param name=\"bgcolor\" value=\"#336699\">", page);
		Assert.Contains("AC_FL_RunContent(", page);
		Assert.Contains("window.location=\"noflash.html\";", page);
	}

	[Fact]
	public void PropertiesReachTheMarkup()
	{
		string html = Render(c =>
		{
			c.Width = 100;
			c.WidthUnit = epicFlashControl.SizeUnit.Percent;
			c.Height = 50;
			c.HeightUnit = epicFlashControl.SizeUnit.Percent;
			c.Align = epicFlashControl.AlignOptions.Absolute_Middle;
			c.Base = "~/movies/";
			c.WMode = epicFlashControl.WModeOptions.Transparent;
			c.Quality = epicFlashControl.QualityOptions.Best;
			c.Scale = epicFlashControl.ScaleOptions.ExactFit;
			c.AllowScriptAccess = epicFlashControl.ScriptAccess.Never;
		});
		// Percent units append % to the numbers.
		Assert.Contains("width=\"100%\" height=\"50%\" id=\"movie\"", html);
		Assert.Contains("<param name=\"align\" value=\"absmiddle\">", html);
		// The leading ~/ resolves against the application root "/", giving /movies/.
		Assert.Contains("<param name=\"base\" value=\"/movies/\">", html);
		Assert.Contains("<param name=\"quality\" value=\"best\"><param name=\"wmode\" value=\"transparent\">", html);
		Assert.Contains("<param name=\"scale\" value=\"exactfit\">", html);
		Assert.Contains("<param name=\"AllowScriptAccess\" value=\"never\">", html);
		Assert.Contains("'allowscriptaccess','never'", html);

		Assert.Contains("'align','texttop'", Render(c => c.Align = epicFlashControl.AlignOptions.Text_Top));
		// With the default alignment the word align appears nowhere in the output.
		Assert.DoesNotContain("align", Render(c => { }));
	}

	[Fact]
	public void FlashVarsAreUrlEncodedUnlessTurnedOff()
	{
		// URL encoding turns the space into + and & into %26.
		Assert.Contains("<param name=\"flashvars\" value=\"a+b=c%26d\">", Render(c => c.FlashVars["a b"] = "c&d"));

		string html = Render(c =>
		{
			c.FlashVars["a b"] = "c&d";
			c.HTMLEncodeFlashVars = false;
		});
		Assert.Contains("'flashvars','a b=c\\u0026d'", html);
		Assert.Contains("flashvars=\"a b=c&amp;d\"", html);
	}

	[Fact]
	public void WithoutEolasFixOnlyTheNoscriptObjectIsWritten()
	{
		string html = Render(c => c.EolasFix = false);
		Assert.DoesNotContain("<script", html);
		Assert.Contains("<noscript><object", html);
	}

	[Fact]
	public void SecureRequestGetsSecureCodebase()
	{
		// Only the secure fake request switches the codebase scheme to https.
		Assert.Contains("codebase=\"https://", host.Value.Render(true, c => { }));
	}

	[Fact]
	public void DetectionRedirectsOnlyWithARedirectUrl()
	{
		Assert.Contains("window.location=\"/nope.html\";", Render(c =>
		{
			c.FlashPlayerDetection = true;
			c.RedirectURL = "/nope.html";
		}));
		// Detection without a RedirectURL emits no detection script.
		Assert.DoesNotContain("DetectFlashVer", Render(c => c.FlashPlayerDetection = true));
	}

	[Fact]
	public void SearchTextIsHiddenAndOnlyWrittenWhenGiven()
	{
		Assert.Contains("<div id=\"text\" style=\"visibility:hidden;\">find me</div>", Render(c =>
		{
			c.ShowText = true;
			c.Text = "find me";
		}));
		// Without Text the hidden div is not written.
		Assert.DoesNotContain("visibility:hidden", Render(c => c.ShowText = true));
	}

	[Fact]
	public void RenderingOutsideAnApplicationFails()
	{
		// The Render helper is not used here: the control is made in the test's own domain, where
		// no ASP.NET request exists, so rendering throws.
		KeyContext.Use(() =>
		{
			epicFlashControl control = new epicFlashControl();
			ApplicationException error = Assert.Throws<ApplicationException>(() => control.RenderControl(new HtmlTextWriter(new StringWriter())));
			Assert.StartsWith("epicFlashControl Error:", error.Message);
		});
	}
}
