/*
 * Checks the control's design-time placeholder markup. DesignTimeHtml builds a licensed control of
 * the given size, attaches it to a designer, and returns that designer's HTML. The single test
 * compares a wide, short control with a narrow, tall one.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using epicFlash;
using Xunit;

public class DesignerTests
{
	// Mono's ControlDesigner constructor throws NotImplementedException, so the designer is made
	// uninitialized and given its control as the designer host's Initialize would.
	static string DesignTimeHtml(int width, int height)
	{
		string html = null;
		// The control's constructor runs the licence check, so it must be built inside
		// KeyContext.Use; html is captured out of the lambda.
		KeyContext.Use(() =>
		{
			epicFlashControl control = new epicFlashControl();
			control.Width = width;
			control.Height = height;
			epicFlashDesigner designer = (epicFlashDesigner) FormatterServices.GetUninitializedObject(typeof(epicFlashDesigner));
			// Picks ComponentDesigner's one private IComponent field by its type and stores the
			// control there; Single throws if no such field exists or if several do.
			typeof(ComponentDesigner).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Single(f => f.FieldType == typeof(IComponent)).SetValue(designer, control);
			html = designer.GetDesignTimeHtml();
		});
		return html;
	}

	[Fact]
	public void PlaceholderHasTheControlsSizeACappedLogoAndTheHintOnlyWhenTall()
	{
		string wide = DesignTimeHtml(300, 50);
		Assert.Contains("<table border='1' width='300' height='50'>", wide);
		Assert.Contains("width='196' height='50'>", wide);
		Assert.DoesNotContain("Questions?", wide);

		// Only the height-200 control gets the hint, so the hint's presence depends on the
		// control's height.
		string tall = DesignTimeHtml(100, 200);
		Assert.Contains("width='100' height='83'>", tall);
		Assert.Contains("Questions?", tall);
	}
}
