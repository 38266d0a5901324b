/*
 * Carries a new item's values into CreateAsync, which stores it under Name, refuses blank or taken
 * names, turns a blank ParentName into null and copies Required into IsRequirment.
 */
namespace EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;

public class CreateMenuItemDto
{
    public MenuItemKey Id { get; set; }
    public string Name { get; set; }
    public string ParentName { get; set; }
    public string DisplayName { get; set; }
    public string Url { get; set; }
    public string UrlMvc { get; set; }
    public string UrlBlazor { get; set; }
    public string Permission { get; set; }
    public int? Order { get; set; }
    public string Icon { get; set; }
    public string Target { get; set; }
    public string LResourceTypeName { get; set; }
    public string LResourceTypeAssemblyName { get; set; }
    public bool Required { get; set; }
}
