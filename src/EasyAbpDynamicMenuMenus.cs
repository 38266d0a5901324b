/*
 * Holds one constant: the key string naming the menu items menu.
 */
namespace EasyAbp.Abp.DynamicMenu.Blazor;

public static class EasyAbpDynamicMenuMenus
{
    public const string MenuItems = "Menu:MenuItems";
}
