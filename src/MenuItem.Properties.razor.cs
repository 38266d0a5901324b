/*
 * Declares part of a create, read, update and delete page for menu items by binding the generic
 * MudBlazor page base to the menu item app service, its DTOs, key type and list input, and
 * supplying a navigation menu name and a localization resource name.
 */
using EasyAbp.Abp.DynamicMenu.Localization;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using JetBrains.Annotations;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Security.Claims;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.ObjectMapping;
using Volo.Abp.PermissionManagement;
using Volo.Abp.UI.Navigation;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu;

public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
{
    /// <summary>
    /// Starts as an empty list, not null, so code that reads it before any load sees zero items.
    /// </summary>
    List<MenuItemDto> MenuItems { get; set; } = new List<MenuItemDto>();
    /// <summary>
    /// Overrides the base page's menu name with the shared menu items constant; being get-only, it
    /// is fixed when the page is constructed.
    /// </summary>
    protected override string NavigationMenuName { get; } = EasyAbpDynamicMenuMenus.MenuItems;
    /// <summary>
    /// A protected field rather than a property, so other partial parts or subclasses may reassign
    /// it.
    /// </summary>
    protected string LocalizationResourceName = "MenuItems";
}
