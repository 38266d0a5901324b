/*
 * Carries editable values into UpdateAsync, which copies them by property name over the stored
 * item, so an edit never renames it. The page fills it from the fetched item the same way; the
 * Label attributes supply MudBlazor field captions.
 */
using MudBlazor;

namespace EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;

public class UpdateMenuItemDto
{
    [Label("Parent name")] public string ParentName { get; set; }
    [Label("Display name")] public string DisplayName { get; set; }
    [Label("Url")] public string Url { get; set; }
    [Label("Url (MVC)")] public string UrlMvc { get; set; }
    [Label("Url (Blazor)")] public string UrlBlazor { get; set; }
    [Label("Permission")] public string Permission { get; set; }
    [Label("Order")] public int? Order { get; set; }
    [Label("Icon")] public string Icon { get; set; }
    [Label("Target")] public string Target { get; set; }
    [Label("Localization resource type")] public string LResourceTypeName { get; set; }
    [Label("Localization resource assembly")] public string LResourceTypeAssemblyName { get; set; }
}
