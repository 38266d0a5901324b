/*
 * Every public method but GetAllPermissionsAsync locks the item dictionary, so circuits sharing
 * the singleton take turns. Results are new objects built by Copy, so changing them leaves stored
 * items as they were; GetListAsync and GetAsync nest submenus sorted by Order, and
 * GetMenuItemsAsync returns every item flat. UpdateAsync refuses cycles, and DeleteAsync removes
 * descendants too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.ObjectMapping;
using Volo.Abp.PermissionManagement;

namespace EasyAbp.Abp.DynamicMenu.MenuItems;

/// <summary>
/// Keeps the menu items in memory for the life of the host; this store stands in for the module's
/// database. Items are keyed by Name and nest through ParentName.
/// </summary>
public class MenuItemAppService : IMenuItemAppService
{
    private readonly Dictionary<string, MenuItemDto> _items = new();
    private readonly IPermissionAppService _permissionAppService;
    private readonly IObjectMapper _objectMapper;

    public MenuItemAppService(IPermissionAppService permissionAppService, IObjectMapper objectMapper)
    {
        _permissionAppService = permissionAppService;
        _objectMapper = objectMapper;
    }

    public Task<PagedResultDto<MenuItemDto>> GetListAsync(GetMenuItemListInput input)
    {
        lock (_items)
        {
            // Stored parent names are null or non-blank, so a null ParentName picks the top level
            // and an empty string picks nothing.
            var level = _items.Values.Where(x => x.ParentName == input.ParentName);
            // Counted before paging: with 25 items, SkipCount 20 and MaxResultCount 10, TotalCount
            // is 25 and five items come back.
            var total = level.Count();
            var items = Sort(level, input.Sorting).Skip(input.SkipCount).Take(input.MaxResultCount)
                .Select(x => Copy(x, true)).ToList();
            return Task.FromResult(new PagedResultDto<MenuItemDto>(total, items));
        }
    }

    public Task<MenuItemDto> GetAsync(MenuItemKey id)
    {
        lock (_items)
        {
            return Task.FromResult(Copy(Find(id.Name), true));
        }
    }

    public Task<List<MenuItemDto>> GetMenuItemsAsync()
    {
        lock (_items)
        {
            return Task.FromResult(_items.Values.Select(x => Copy(x, false)).ToList());
        }
    }

    public Task<MenuItemDto> CreateAsync(CreateMenuItemDto input)
    {
        if (string.IsNullOrWhiteSpace(input.Name))
        {
            throw new ArgumentException("The menu item needs a name.");
        }

        lock (_items)
        {
            if (_items.ContainsKey(input.Name))
            {
                throw new InvalidOperationException($"A menu item named '{input.Name}' already exists.");
            }

            var item = _objectMapper.Map<CreateMenuItemDto, MenuItemDto>(input);
            // MenuItemDto has no Required property, so the mapper skips it and the flag is copied
            // by hand.
            item.IsRequirment = input.Required;
            // A blank parent is stored as null so the item lists at the top level.
            item.ParentName = string.IsNullOrWhiteSpace(item.ParentName) ? null : item.ParentName;
            _items[item.Name] = item;
            return Task.FromResult(Copy(item, true));
        }
    }

    public Task<MenuItemDto> UpdateAsync(MenuItemKey id, UpdateMenuItemDto input)
    {
        lock (_items)
        {
            var item = Find(id.Name);
            // Walks up from the new parent: moving Home under Latest, which sits under News under
            // Home, visits Latest, News, Home and throws. It stops at a top-level or unknown name.
            for (var parent = input.ParentName; parent != null; parent = _items.GetValueOrDefault(parent)?.ParentName)
            {
                if (parent == item.Name)
                {
                    throw new InvalidOperationException($"'{item.Name}' can't be placed under itself.");
                }
            }

            // Overwrites every same-named property, nulls included; Name, IsRequirment and
            // MenuItems are not in the input and stay.
            _objectMapper.Map(input, item);
            item.ParentName = string.IsNullOrWhiteSpace(item.ParentName) ? null : item.ParentName;
            return Task.FromResult(Copy(item, true));
        }
    }

    public Task DeleteAsync(MenuItemKey id)
    {
        lock (_items)
        {
            Delete(Find(id.Name).Name);
        }

        return Task.CompletedTask;
    }

    public async Task<MenuItemPermissionListDto> GetAllPermissionsAsync()
    {
        var result = await _permissionAppService.GetAsync("R", "");
        return new MenuItemPermissionListDto { Groups = result.Groups.SelectMany(x => x.Permissions).ToList() };
    }

    private void Delete(string name)
    {
        // Child names are collected into a list first, since removing while enumerating Values
        // would throw; descendants go before their parent.
        foreach (var child in _items.Values.Where(x => x.ParentName == name).Select(x => x.Name).ToList())
        {
            Delete(child);
        }

        _items.Remove(name);
    }

    private MenuItemDto Find(string name)
    {
        return name != null && _items.TryGetValue(name, out var item)
            ? item
            : throw new KeyNotFoundException($"There is no menu item named '{name}'.");
    }

    private static IEnumerable<MenuItemDto> Sort(IEnumerable<MenuItemDto> items, string sorting)
    {
        if (string.IsNullOrWhiteSpace(sorting))
        {
            return items;
        }

        var parts = sorting.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Sorting is "Property" or "Property desc", with the name matched case-sensitively; any
        // other second word sorts ascending.
        var property = typeof(MenuItemDto).GetProperty(parts[0])
            ?? throw new ArgumentException($"Can't sort by '{parts[0]}'.");
        return parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase)
            ? items.OrderByDescending(property.GetValue)
            : items.OrderBy(property.GetValue);
    }

    private MenuItemDto Copy(MenuItemDto item, bool withSubmenus)
    {
        var copy = _objectMapper.Map<MenuItemDto, MenuItemDto>(item);
        copy.Id = new MenuItemKey { Name = item.Name };
        // Submenus come ordered by Order, ascending, with null orders first: Home with Order 2 and
        // About with Order 1 give About, then Home.
        copy.MenuItems = withSubmenus
            ? Sort(_items.Values.Where(x => x.ParentName == item.Name), "Order").Select(x => Copy(x, true)).ToList()
            : new List<MenuItemDto>();
        return copy;
    }
}
