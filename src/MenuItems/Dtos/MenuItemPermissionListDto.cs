using System.Collections.Generic;
using Volo.Abp.PermissionManagement;

namespace EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;

/// <summary>Every permission that the permission service knows, in one list.</summary>
public class MenuItemPermissionListDto
{
    public List<PermissionGrantInfoDto> Groups { get; set; } = new();
}
