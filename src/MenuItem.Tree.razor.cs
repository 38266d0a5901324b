/*
 * Drives a tree view of menu items on a CRUD page. On the first render it loads the menus and the
 * permission list, then asks for a re-render. GetEntitiesAsync fetches items and turns each into
 * tree data. Each tree node gets add-child, edit and delete buttons from EntityActionsFragment.
 * These buttons feed the create, edit and delete flows of the base page through NewEntity and the
 * page's list fields.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;
using MudBlazor;
using Volo.Abp.Application.Dtos;
using Volo.Abp.PermissionManagement;

namespace EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu
{
    public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
    {
        protected override async Task GetEntitiesAsync()
        {
            // Only up to 100 items come back, filtered by the current parent name and sorted by
            // the Order field, so a larger list is cut off.
            var result = await AppService.GetListAsync(new GetMenuItemListInput
            {
                MaxResultCount = 100,
                ParentName = Filter.ParentName,
                Sorting = "Order"
            });
            TreeItemDatas = result.Items.Select(x => GetTreeItemData(x)).ToList();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await LoadMenus();
                // Asks for permissions under provider name "R" with an empty key. All groups are
                // flattened into one list of permissions.
                var result = await PermissionAppService.GetAsync("R", "");
                PermissionGroups = result.Groups.SelectMany(x => x.Permissions).ToList();
                // The data arrives after the first render has already been drawn, so without this
                // call the page would keep showing the empty state.
                await InvokeAsync(StateHasChanged);
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        public async Task OpenCreateModalAsync(string parentName)
        {
            await OpenCreateModalAsync();
            // The parent name is assigned only after the base call returns, so it replaces any
            // value the base call put on NewEntity.
            NewEntity.ParentName = parentName;
        }

        private async Task OpenCreateModalWithParentNamesAsync()
        {
            var menuItems = await AppService.GetMenuItemsAsync();
            MenuItems = menuItems;
            // Each parent name appears once in the list, in the order it is first met among the
            // fetched items.
            ParentNames = menuItems.Select(x => x.ParentName).Distinct().ToList();
            await base.OpenCreateModalAsync();
        }

        /// <summary>
        /// Its sequence numbers 0 to 9 stay fixed, so the three buttons keep their identity across
        /// renders of the same node.
        /// </summary>
        protected RenderFragment EntityActionsFragment(TreeItemPresenter presenter) => builder =>
        {
            builder.OpenComponent<EntityAction<MenuItemDto>>(0);
            builder.AddComponentParameter(1, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>");
            // Each lambda captures its own presenter. The add button then passes that node's Name
            // as the parent of the new item.
            builder.AddComponentParameter(2, "Clicked", EventCallback.Factory.Create(this, () => OpenCreateModalAsync(presenter.MenuItemDto.Name)));
            builder.CloseComponent();

            builder.OpenComponent<EntityAction<MenuItemDto>>(3);
            builder.AddComponentParameter(4, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>");
            builder.AddComponentParameter(5, "Clicked", EventCallback.Factory.Create(this, () => OpenEditModalAsync(presenter.MenuItemDto)));
            builder.CloseComponent();

            builder.OpenComponent<EntityAction<MenuItemDto>>(6);
            builder.AddComponentParameter(7, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>");
            builder.AddComponentParameter(8, "Clicked", EventCallback.Factory.Create(this, () => DeleteEntityAsync(presenter.MenuItemDto)));
            // The message is passed as a Func, so it is built only when confirmation is shown,
            // from that node's item.
            builder.AddComponentParameter(9, "ConfirmationMessage", new Func<string>(() => GetDeleteConfirmationMessage(presenter.MenuItemDto)));
            builder.CloseComponent();
        };
    }

    /// <summary>
    /// Pairs a tree node's display text with the menu item it stands for, so the action buttons can
    /// reach the item.
    /// </summary>
    public class TreeItemPresenter : TreeItemData<string>
    {
        public MenuItemDto MenuItemDto { get; set; }

        public TreeItemPresenter(string text, MenuItemDto menuItemDto) : base(text)
        {
            Text = text;
            MenuItemDto = menuItemDto;
        }
    }
}
