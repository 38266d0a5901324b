namespace EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;

/// <summary>A menu item is keyed by its Name.</summary>
public class MenuItemKey
{
    public string Name { get; set; }

    public override string ToString() => Name;
}
