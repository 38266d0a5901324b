/*
 * Drives the menu item admin page on top of a generic MudBlazor CRUD base. When the create modal
 * opens, it copies EditingEntityId into the new input. When an entity loads for editing, it
 * restores the matching permission selection. The edit form is built by hand with
 * RenderTreeBuilder: a run of text fields with a permission select in the middle, and that select
 * shows PermissionGroups and _selectPermission. Those two values must therefore be set before the
 * form renders for the select to show the intended list and choice.
 */
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudExtensions;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.PermissionManagement;

namespace EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu;

public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
{
    protected override async Task PostInitCreatingModalAsync(CreateMenuItemDto createInput)
    {
        // The Id is only overwritten when an editing id exists; otherwise the input keeps whatever
        // Id it already carries.
        if (EditingEntityId != null)
        {
            createInput.Id = EditingEntityId;
        }
    }

    private void OpenParentPermissionSelectModal()
    {
        // Only permissions with a non-null ParentName are offered. If none qualify, the list is
        // empty and the selection below becomes null.
        PermissionGroups = AllPermissions
            .Where(p => p.ParentName != null)
            .ToList();
        _selectPermission = PermissionGroups.FirstOrDefault();
        IsOpenedModal = true;
    }

    /// <summary>
    /// Matching is by Name against EditingEntity.Permission, and if several share that name the
    /// first one wins.
    /// </summary>
    protected override async Task SetEntityByIdAsync(MenuItemKey id)
    {
        await base.SetEntityByIdAsync(id);
        // Runs after the base call so EditingEntity is loaded. The selection is null when no
        // permission matches the entity's Permission.
        _selectPermission = AllPermissions.FirstOrDefault(a => a.Name == EditingEntity.Permission);
    }

    /// <summary>
    /// Each field starts at a multiple of 10 because AddTextField uses five sequence numbers, from
    /// its start to start + 4. The select uses 50 to 56. Sequence numbers must stay constant
    /// literals for Blazor's render diffing, so new fields need an unused block.
    /// </summary>
    private void BuildEditFormFields(RenderTreeBuilder builder)
    {
        AddTextField(builder, 0, "MenuItemParentName", () => EditingEntity.ParentName, EditingEntity.ParentName, value => EditingEntity.ParentName = value);
        AddTextField(builder, 10, "MenuItemDisplayName", () => EditingEntity.DisplayName, EditingEntity.DisplayName, value => EditingEntity.DisplayName = value);
        AddTextField(builder, 20, "MenuItemUrl", () => EditingEntity.Url, EditingEntity.Url, value => EditingEntity.Url = value);
        AddTextField(builder, 30, "MenuItemUrlMvc", () => EditingEntity.UrlMvc, EditingEntity.UrlMvc, value => EditingEntity.UrlMvc = value);
        AddTextField(builder, 40, "MenuItemUrlBlazor", () => EditingEntity.UrlBlazor, EditingEntity.UrlBlazor, value => EditingEntity.UrlBlazor = value);

        builder.OpenComponent<MudSelectExtended<PermissionGrantInfoDto>>(50);
        builder.AddComponentParameter(51, "ItemCollection", PermissionGroups);
        builder.AddComponentParameter(52, "SearchBox", true);
        // Value and ValueChanged are set separately, so the shown choice only changes when
        // OnSelectPermissionChanged updates _selectPermission.
        builder.AddComponentParameter(53, "Value", _selectPermission);
        builder.AddComponentParameter(54, "Label", L["MenuItemPermission"].Value);
        builder.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<PermissionGrantInfoDto>(this, new Action<PermissionGrantInfoDto>(OnSelectPermissionChanged)));
        builder.AddComponentParameter(56, "ToStringFunc", new Func<PermissionGrantInfoDto, string>(PermissionToString));
        builder.CloseComponent();

        // For example, the Order field here takes sequence numbers 60 to 64.
        AddTextField(builder, 60, "MenuItemOrder", () => EditingEntity.Order, EditingEntity.Order, value => EditingEntity.Order = value);
        AddTextField(builder, 70, "MenuItemIcon", () => EditingEntity.Icon, EditingEntity.Icon, value => EditingEntity.Icon = value);
        AddTextField(builder, 80, "MenuItemTarget", () => EditingEntity.Target, EditingEntity.Target, value => EditingEntity.Target = value);
        AddTextField(builder, 90, "MenuItemLResourceTypeName", () => EditingEntity.LResourceTypeName, EditingEntity.LResourceTypeName, value => EditingEntity.LResourceTypeName = value);
        AddTextField(builder, 100, "MenuItemLResourceTypeAssemblyName", () => EditingEntity.LResourceTypeAssemblyName, EditingEntity.LResourceTypeAssemblyName, value => EditingEntity.LResourceTypeAssemblyName = value);
    }

    /// <summary>
    /// The For expression gives MudBlazor the field to validate. The Value and the setter lambda
    /// together form a two-way binding, with this page as the callback receiver.
    /// </summary>
    private void AddTextField<TValue>(RenderTreeBuilder builder, int sequence, string labelKey,
        Expression<Func<TValue>> valueExpression, TValue value, Action<TValue> valueChanged)
    {
        builder.OpenComponent<MudTextField<TValue>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Label", L[labelKey].Value);
        builder.AddComponentParameter(sequence + 2, "For", valueExpression);
        builder.AddComponentParameter(sequence + 3, "Value", value);
        builder.AddComponentParameter(sequence + 4, "ValueChanged", EventCallback.Factory.Create<TValue>(this, valueChanged));
        builder.CloseComponent();
    }
}
