using Bunit;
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
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddDynamicMenu();
        Render<MudPopoverProvider>();
        Dialogs = Render<MudDialogProvider>();
    }

    protected IRenderedComponent<MudDialogProvider> Dialogs { get; }

    public Task InitializeAsync() => Task.CompletedTask;

    async Task IAsyncLifetime.DisposeAsync() => await base.DisposeAsync();

    protected IMenuItemAppService Service => Services.GetRequiredService<IMenuItemAppService>();

    protected void Seed(string name, string parentName = null, int? order = null, string permission = null)
        => Service.CreateAsync(new CreateMenuItemDto
        {
            Name = name, ParentName = parentName, DisplayName = name + " menu", Order = order, Permission = permission,
        }).GetAwaiter().GetResult();

    protected static void Click(IRenderedComponent<Microsoft.AspNetCore.Components.IComponent> cut, string text, int index = 0)
        => cut.FindAll("button").Where(b => b.TextContent.Trim() == text).ElementAt(index).Click();

    /// <summary>Types into the dialog's field that carries the label.</summary>
    protected void Type(string label, string value)
    {
        var id = Dialogs.FindAll("label").First(l => l.TextContent.Trim() == label).GetAttribute("for");
        Dialogs.Find($"#{id}").Change(value);
    }
}
