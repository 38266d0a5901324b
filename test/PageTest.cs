/*
 * A base for bUnit page tests that registers the module's services and renders MudBlazor's popover
 * and dialog providers before any page. Tests seed menu items through the registered app service,
 * render the menu page and then drive it by visible text. Dialogs and opened select lists render
 * inside those providers rather than the page, so the form helpers search Dialogs and Popovers.
 */
using EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;

namespace Tests;

/// <summary>Renders the module's pages with the host's own registrations and MudBlazor's providers.</summary>
public abstract class PageTest : BunitContext, IAsyncLifetime
{
    protected PageTest()
    {
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        // Loose mode answers unplanned JavaScript calls with default values instead of failing.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddDynamicMenu();
        Popovers = Render<MudPopoverProvider>();
        Dialogs = Render<MudDialogProvider>();
    }

    protected IRenderedComponent<MudPopoverProvider> Popovers { get; }

    protected IRenderedComponent<MudDialogProvider> Dialogs { get; }

    public Task InitializeAsync() => Task.CompletedTask;

    async Task IAsyncLifetime.DisposeAsync() => await base.DisposeAsync();

    protected IMenuItemAppService Service => Services.GetRequiredService<IMenuItemAppService>();

    /// <summary>
    /// Blocks on the async create so synchronous test setup can call it. The display name is the
    /// name plus " menu", which ClickRowAction can match.
    /// </summary>
    protected void Seed(string name, string parentName = null, int? order = null, string permission = null)
        => Service.CreateAsync(new CreateMenuItemDto
        {
            Name = name, ParentName = parentName, DisplayName = name + " menu", Order = order, Permission = permission,
        }).GetAwaiter().GetResult();

    protected IRenderedComponent<MenuItem> RenderMenuPage(string parentName = null)
        => Render<MenuItem>(p => p.Add(x => x.ParentName, parentName));

    /// <summary>Clicks the button that reads the text, in the row of the item that shows the display name.</summary>
    protected static void ClickRowAction(IRenderedComponent<MenuItem> cut, string displayName, string action)
        => cut.FindAll(".mud-treeview-item-content").First(r => r.TextContent.Contains(displayName))
            .QuerySelectorAll("button").First(b => b.TextContent.Trim() == action).Click();

    protected static void ClickButton<T>(IRenderedComponent<T> cut, string text) where T : Microsoft.AspNetCore.Components.IComponent
        => cut.FindAll("button").First(b => b.TextContent.Trim() == text).Click();

    /// <summary>Opens the dialog's select at that index and picks the option that reads the text.</summary>
    protected void Pick(int select, string option)
    {
        Dialogs.FindAll(".mud-select .mud-input-control-input-container")[select].MouseDown();
        // The option list appears in a popover after a later render, so the lookup is retried
        // until an open popover holds the option or the ten-second timeout passes.
        Popovers.WaitForAssertion(() => Popovers.FindAll(".mud-popover-open .mud-list-item")
            .First(i => i.TextContent.Trim() == option).ClickAsync(new()).GetAwaiter().GetResult());
    }

    /// <summary>Types into the dialog's field that carries the label.</summary>
    protected void Type(string label, string value)
    {
        Dialogs.WaitForState(() => Dialogs.FindAll("label").Any(l => l.TextContent.Trim() == label));
        // The label's for attribute holds the id of the input it labels.
        var id = Dialogs.FindAll("label").First(l => l.TextContent.Trim() == label).GetAttribute("for");
        Dialogs.Find($"#{id}").Change(value);
    }
}
