/*
 * Extends the menu-item CRUD contract with a flat list of every item and a flat list of known
 * permissions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Volo.Abp.Application.Services;

namespace EasyAbp.Abp.DynamicMenu.MenuItems;

public interface IMenuItemAppService : ICrudAppService<MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
{
    Task<List<MenuItemDto>> GetMenuItemsAsync();

    Task<MenuItemPermissionListDto> GetAllPermissionsAsync();
}
