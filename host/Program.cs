/*
 * Starts an ASP.NET Core host that renders Razor components with interactive server rendering,
 * including the routable pages compiled into the module's assembly. AddDynamicMenu wires the
 * module's services: a permission service preloaded with one group of four permissions, a checker
 * built from the three child permission names, a singleton menu item service that keeps its items
 * for the host's lifetime, and per-circuit message and entity-action services.
 */
using EasyAbp.Abp.DynamicMenu.MenuItems;
using Host.Components;
using MudBlazor.Services;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.ObjectMapping;
using Volo.Abp.PermissionManagement;

var builder = WebApplication.CreateBuilder(args);
// Serves the static web assets of referenced packages, such as MudBlazor's styles and scripts,
// also outside the Development environment.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddDynamicMenu();

var app = builder.Build();
// Razor component endpoints carry antiforgery metadata, so requests to them fail without this
// middleware.
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(IMenuItemAppService).Assembly);
app.Run();

public static class DynamicMenuHostServices
{
    private const string MenuItemPermission = "EasyAbp.Abp.DynamicMenu.MenuItem";

    /// <summary>
    /// Registers MudBlazor, localization, the module's service and the stand-ins. The permission
    /// definitions are the module's own, and the user is granted the page's three policies.
    /// </summary>
    public static IServiceCollection AddDynamicMenu(this IServiceCollection services)
    {
        services.AddMudServices();
        services.AddLocalization();
        services.AddSingleton<IPermissionAppService>(new PermissionAppService(new PermissionGroupDto
        {
            Name = "EasyAbp.Abp.DynamicMenu",
            DisplayName = "Dynamic menu",
            Permissions =
            {
                new() { Name = MenuItemPermission, DisplayName = "Menu items" },
                new() { Name = MenuItemPermission + ".Create", DisplayName = "Create menu items", ParentName = MenuItemPermission },
                new() { Name = MenuItemPermission + ".Update", DisplayName = "Edit menu items", ParentName = MenuItemPermission },
                new() { Name = MenuItemPermission + ".Delete", DisplayName = "Delete menu items", ParentName = MenuItemPermission },
            },
        }));
        services.AddSingleton<IPermissionChecker>(new PermissionChecker(
            MenuItemPermission + ".Create", MenuItemPermission + ".Update", MenuItemPermission + ".Delete"));
        services.AddSingleton<IObjectMapper, ObjectMapper>();
        // Singleton, so every circuit shares one item store; the service takes turns through a
        // lock on it.
        services.AddSingleton<IMenuItemAppService, MenuItemAppService>();
        services.AddScoped<IUiMessageService, MudUiMessageService>();
        services.AddScoped<EntityActionDictionary>();
        return services;
    }
}
