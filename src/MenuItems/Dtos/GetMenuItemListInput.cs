using Volo.Abp.Application.Dtos;

namespace EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;

public class GetMenuItemListInput : PagedAndSortedResultRequestDto
{
    /// <summary>Lists the submenus of this item; null lists the top-level items.</summary>
    public string ParentName { get; set; }
}
