/*
 * Renders a fixed page at /Abp/DynamicMenu, a heading plus one localized message, by building the
 * render tree directly in code.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using EasyAbp.Abp.DynamicMenu.Localization;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Messages;

namespace EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu
{
    [Route("/Abp/DynamicMenu")]
    public class Index : ComponentBase
    {
        [Inject]
        private IStringLocalizer<DynamicMenuResource> L { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers 0 to 3 are fixed per call site, so the renderer's diff can
            // match these frames between renders.
            builder.AddMarkupContent(0, "<h1>DynamicMenu</h1>\r\n");
            builder.OpenElement(1, "p");
            // The message is looked up under the key SamplePageMessage on every render through the
            // injected localizer.
            builder.AddContent(2, L["SamplePageMessage"]);
            builder.CloseElement();
        }
    }
}
