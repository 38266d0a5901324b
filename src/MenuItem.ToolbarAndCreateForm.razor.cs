/*
 * Part of the menu item CRUD page. It loads every permission group into a shared list when page
 * data is set, adds expand and collapse toolbar buttons plus a default row action that opens an
 * item's detail page, and builds the create form by hand with a RenderTreeBuilder. Each form input
 * writes its edit straight back into NewEntity through a change callback. The permission picker
 * offers different groups depending on NewEntity.ParentName, and it stays empty until
 * SetPageDataAsync has filled AllPermissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CodeBeam.MudBlazor.Extensions.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.PermissionManagement;
using MudExtensions;

namespace EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu;

public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
{
    /// <summary>
    /// Whitespace-only markup placed between the form fields so that a line break and indentation
    /// separate each input in the rendered output.
    /// </summary>
    private const string FieldSeparator = "\r\n                    ";

    private List<PermissionGrantInfoDto> AllPermissions { get; } = new();

    /// <summary>
    /// Recomputed on each read, so it reflects ParentName at render time: with a parent, every
    /// loaded group is offered; without one, only groups whose Name has no '.' are kept, so "A"
    /// stays and "A.B" is dropped.
    /// </summary>
    protected ICollection<PermissionGrantInfoDto> CreatePermissionGroups =>
        NewEntity.ParentName is not null ? AllPermissions : AllPermissions.Where(p => !p.Name.Contains('.')).ToList();

    /// <summary>
    /// Both buttons are created disabled, and their texts are raw strings rather than localized
    /// values.
    /// </summary>
    protected List<ToolBarButton> ToolBarItems = new()
    {
        new ToolBarButton()
        {
            Text = "ExpandArea",
            Variant = Variant.Filled,
            Icon = MdiIcons.ModeExpand,
            Disabled = true,
            ExtendedColor = ExtendedColor.Info,
        },
        new ToolBarButton()
        {
            Text = "CollapsArea",
            Variant = Variant.Filled,
            Icon = MdiIcons.ModeCollapse,
            Disabled = true,
            ExtendedColor = ExtendedColor.Info,
        },
    };

    protected override async Task SetEntityActionsAsync()
    {
        // Registers a single action named "Default"; args.Item is cast to MenuItemDto, so any
        // other item type throws InvalidCastException before navigation happens.
        EntityActions.Get<MenuItem>().Actions.AddRange
        (
            new[]
            {
                new EntityAction("Default")
                {
                    Text = L["Menu"],
                    Action = args =>
                    {
                        var menuItem = (MenuItemDto)args.Item;
                        // Navigates using the string form of the item's key.
                        ToEntityDetailPage(menuItem.Id.ToString());
                    }
                }
            }
        );
    }

    protected override async Task SetToolbarItemsAsync()
    {
        // These toolbar buttons act on TreeViewRef, so they only work after the tree has rendered
        // and the reference has been assigned.
        Toolbar.AddButton(L["ExpandArea"], async () =>
        {
            await TreeViewRef.ExpandAllAsync();
        }, icon: MdiIcons.ModeExpand);
        
        Toolbar.AddButton(L["CollapsArea"], async () =>
        {
            await TreeViewRef.CollapseAllAsync();
        }, icon: MdiIcons.ModeCollapse);

        await base.SetToolbarItemsAsync();
    }

    public override async Task SetPageDataAsync()
    {
        await base.SetPageDataAsync();

        // Clearing first lets repeated calls replace the groups instead of appending duplicates.
        AllPermissions.Clear();
        AllPermissions.AddRange((await AppService.GetAllPermissionsAsync()).Groups);
    }

    private void RenderCreateFormFields(RenderTreeBuilder builder)
    {
        // Sequence numbers are hard-coded so that they stay the same on every render, which
        // Blazor's diffing relies on; each AddTextField call takes five numbers, so after 95
        // (using 95 to 99) the next separator uses 100.
        builder.AddMarkupContent(94, FieldSeparator);
        AddTextField(builder, 95, L["MenuItemName"], () => NewEntity.Name, NewEntity.Name, value => NewEntity.Name = value);
        builder.AddMarkupContent(100, FieldSeparator);
        AddTextField(builder, 101, L["MenuItemDisplayName"], () => NewEntity.DisplayName, NewEntity.DisplayName, value => NewEntity.DisplayName = value);
        builder.AddMarkupContent(106, FieldSeparator);
        AddTextField(builder, 107, L["MenuItemUrl"], () => NewEntity.Url, NewEntity.Url, value => NewEntity.Url = value);
        builder.AddMarkupContent(112, FieldSeparator);
        AddTextField(builder, 113, L["MenuItemUrlMvc"], () => NewEntity.UrlMvc, NewEntity.UrlMvc, value => NewEntity.UrlMvc = value);
        builder.AddMarkupContent(118, FieldSeparator);
        AddTextField(builder, 119, L["MenuItemUrlBlazor"], () => NewEntity.UrlBlazor, NewEntity.UrlBlazor, value => NewEntity.UrlBlazor = value);
        builder.AddMarkupContent(124, FieldSeparator);

        // The selection is routed through OnPermissionChanged rather than being written into
        // NewEntity directly like the text fields.
        builder.OpenComponent<MudSelectExtended<PermissionGrantInfoDto>>(125);
        builder.AddComponentParameter(126, "ItemCollection", CreatePermissionGroups);
        builder.AddComponentParameter(127, "SearchBox", true);
        builder.AddComponentParameter(128, "Label", (string)L["MenuItemPermission"]);
        builder.AddComponentParameter(129, "ValueChanged", EventCallback.Factory.Create<PermissionGrantInfoDto>(this, new Action<PermissionGrantInfoDto>(OnPermissionChanged)));
        builder.AddComponentParameter(130, "ToStringFunc", new Func<PermissionGrantInfoDto, string>(PermissionToString));
        builder.CloseComponent();
        builder.AddMarkupContent(131, FieldSeparator);

        // TValue is int?, so this renders a MudTextField<int?> that converts typed text to a
        // nullable number instead of keeping it as a string.
        AddTextField<int?>(builder, 132, L["MenuItemOrder"], () => NewEntity.Order, NewEntity.Order, value => NewEntity.Order = value);
        builder.AddMarkupContent(137, FieldSeparator);
        AddTextField(builder, 138, L["MenuItemIcon"], () => NewEntity.Icon, NewEntity.Icon, value => NewEntity.Icon = value);
        builder.AddMarkupContent(143, FieldSeparator);
        AddTextField(builder, 144, L["MenuItemTarget"], () => NewEntity.Target, NewEntity.Target, value => NewEntity.Target = value);
        builder.AddMarkupContent(149, FieldSeparator);
        AddTextField(builder, 150, L["MenuItemLResourceTypeName"], () => NewEntity.LResourceTypeName, NewEntity.LResourceTypeName, value => NewEntity.LResourceTypeName = value);
        builder.AddMarkupContent(155, FieldSeparator);
        AddTextField(builder, 156, L["MenuItemLResourceTypeAssemblyName"], () => NewEntity.LResourceTypeAssemblyName, NewEntity.LResourceTypeAssemblyName, value => NewEntity.LResourceTypeAssemblyName = value);
    }

    /// <summary>
    /// Uses five consecutive sequence numbers: the component at sequence, then Label, For, Value
    /// and ValueChanged at +1 to +4. For points the field at the NewEntity property for validation,
    /// value is that property read at render time, and setValue writes each edit back, which works
    /// like a two-way binding. The callback uses this page as its receiver, so the page re-renders
    /// after each change.
    /// </summary>
    private void AddTextField<TValue>(RenderTreeBuilder builder, int sequence, LocalizedString label, Expression<Func<TValue>> field, TValue value, Action<TValue> setValue)
    {
        builder.OpenComponent<MudTextField<TValue>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Label", label.Value);
        builder.AddComponentParameter(sequence + 2, "For", field);
        builder.AddComponentParameter(sequence + 3, "Value", value);
        builder.AddComponentParameter(sequence + 4, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
        builder.CloseComponent();
    }
}
