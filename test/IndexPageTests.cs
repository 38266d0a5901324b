/*
 * Renders the module's index page and checks its heading text and the localized sample sentence in
 * its paragraph.
 */
using IndexPage = EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu.Index;

namespace Tests;

public class IndexPageTests : PageTest
{
    [Fact]
    public void ShowsTheHeadingAndTheLocalizedSampleMessage()
    {
        var cut = Render<IndexPage>();

        Assert.Equal("DynamicMenu", cut.Find("h1").TextContent);
        Assert.Equal("A sample page for the DynamicMenu module", cut.Find("p").TextContent);
    }
}
