/*
 * Backs the menu-item admin page, a CRUD page whose list is scoped by the ParentName taken from
 * the address. Items below that parent are fetched and turned into a tree of presenters, which is
 * rebuilt after each create, update or delete. Edit and delete first rebuild the entity key from
 * its Name. Sub-menus open through a full page reload, and sub-menu creation presets the new
 * item's parent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using EasyAbp.Abp.DynamicMenu.Localization;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using MudBlazor;
using Volo.Abp.PermissionManagement;

namespace EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu;

[Route("/Abp/DynamicMenu/MenuItems/MenuItem")]
public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
{
    [Inject] private IPermissionAppService PermissionAppService { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    
    private List<string> ParentNames = new();
    private List<TreeItemPresenter> TreeItemDatas = new();
    private List<PermissionGrantInfoDto> PermissionGroups = new();
    private PermissionGrantInfoDto? _selectPermission;
    private MudTreeView<string> TreeViewRef = default!;
    private bool IsOpenedModal;

    /// <summary>The container whose submenus the page lists; set by the address /MenuItem/{name}.</summary>
    [Parameter] public string? ParentName { get => Filter.ParentName; set => Filter.ParentName = value; }

    protected override Task OnInitializedAsync()
    {
        LocalizationResource = typeof(DynamicMenuResource);

        CreatePolicyName = "EasyAbp.Abp.DynamicMenu.MenuItem.Create";
        UpdatePolicyName = "EasyAbp.Abp.DynamicMenu.MenuItem.Update";
        DeletePolicyName = "EasyAbp.Abp.DynamicMenu.MenuItem.Delete";

        return base.OnInitializedAsync();
    }
    /// <summary>
    /// The key is rebuilt from Name before the base class uses it. The permission whose Name
    /// matches the item's Permission is chosen, or null when none matches.
    /// </summary>
    protected override Task OpenEditModalAsync(MenuItemDto entity)
    {
        entity.Id = new MenuItemKey()
        {
            Name = entity.Name
        };
        _selectPermission = PermissionGroups.FirstOrDefault(x => x.Name == entity.Permission);
        return base.OpenEditModalAsync(entity);
    }

    protected override Task DeleteEntityAsync(MenuItemDto entity)
    {
        entity.Id = new MenuItemKey()
        {
            Name = entity.Name
        };
        return base.DeleteEntityAsync(entity);
    }

    protected override async Task OnDeletedEntityAsync()
    {
        await LoadMenus().ConfigureAwait(false);
    }

    /// <summary>
    /// Fetches at most 100 items under the current filter's parent, sorted by Order. The tree list
    /// is replaced, not merged.
    /// </summary>
    private async Task LoadMenus()
    {
        var datas = await AppService.GetListAsync(new GetMenuItemListInput()
        {
            MaxResultCount = 100,
            ParentName = Filter.ParentName,
            Sorting = "Order"
        }).ConfigureAwait(false);
        TreeItemDatas = datas.Items.Select(x => GetTreeItemData(x)).ToList();
        
    }

    /// <summary>
    /// Recursive, so nested MenuItems of any depth become nested presenters, each expanded.
    /// Example: an item with two children yields one node holding two child nodes.
    /// </summary>
    private TreeItemPresenter GetTreeItemData(MenuItemDto menuItemDto)
    {
        var itemDto = new TreeItemPresenter(menuItemDto.Name, menuItemDto)
        {
            Expanded = true,
        };
        // Children is allocated only when child items exist, so a leaf node keeps the presenter's
        // own default.
        if(menuItemDto.MenuItems.Count>0) itemDto.Children = new List<TreeItemData<string>>();
        
        foreach (var menu in menuItemDto.MenuItems)
        {
            itemDto.Children.Add(GetTreeItemData(menu));
        }

        return itemDto;
    }

    protected override async Task OnCreatedEntityAsync()
    {
        await LoadMenus().ConfigureAwait(false);
        // The continuation may not run on the render context after ConfigureAwait(false), so the
        // dialog flag is changed through InvokeAsync.
        await InvokeAsync(() =>
        {
            CreateDialogVisible = false;
        }).ConfigureAwait(false);
    }

    protected override async Task OnUpdatedEntityAsync()
    {
        await LoadMenus().ConfigureAwait(false);
        await InvokeAsync(() =>
        {
            EditDialogVisible = false;
        }).ConfigureAwait(false);
    }

    private void LoadSubMenu(string parentName)
    {
        // forceLoad makes the browser reload the page, so the new ParentName route value starts a
        // full new page load.
        NavigationManager.NavigateTo("/Abp/DynamicMenu/MenuItems/MenuItem/" + parentName, forceLoad: true);
    }
    private async Task OpenSubmenuCreateModalAsync(string parentName)
    {
        // Clearing EditingEntity and presetting ParentName makes the dialog create the item under
        // the chosen parent.
        EditingEntity = null;
        NewEntity = new CreateMenuItemDto()
        {
            ParentName = parentName
        };
        
        CreateDialogVisible = true;
        await InvokeAsync(StateHasChanged);
    }
    protected override async Task OpenCreateModalAsync()
    {
        // The parent names are loaded before the dialog opens. This top-level create sets no
        // ParentName.
        await OpenCreateModalWithParentNamesAsync();
        EditingEntity = null;
        NewEntity = new CreateMenuItemDto();

        CreateDialogVisible = true;
        await InvokeAsync(StateHasChanged);
    }
}
