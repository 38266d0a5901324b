/*
 * Partial page code that feeds the menu-item create form and builds the edit dialog by hand. The
 * SetNew* handlers write single inputs into NewEntity, and the two permission handlers split
 * between creating (NewEntity) and editing (EditingEntity). The Build* methods emit render-tree
 * frames for the dialog title, buttons and edit form. Form references are captured into CreateForm
 * and EditForm so the page can reach those forms later.
 */
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.PermissionManagement;

namespace EasyAbp.Abp.DynamicMenu.Blazor.Pages.Abp.DynamicMenu
{
    public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
    {
        /// <summary>
        /// Each SetNew* handler copies one input value into the matching property of NewEntity,
        /// with no trimming or checks.
        /// </summary>
        private void SetNewParentName(string value) => NewEntity.ParentName = value;

        private void SetNewName(string value) => NewEntity.Name = value;

        private void SetNewDisplayName(string value) => NewEntity.DisplayName = value;

        private void SetNewUrl(string value) => NewEntity.Url = value;

        private void SetNewUrlMvc(string value) => NewEntity.UrlMvc = value;

        private void SetNewUrlBlazor(string value) => NewEntity.UrlBlazor = value;

        /// <summary>
        /// Only the grant's Name is copied, and it goes to the new item (the create form's picker), not to the edited
        /// item.
        /// </summary>
        private void OnPermissionChanged(PermissionGrantInfoDto e) => NewEntity.Permission = e.Name;

        /// <summary>
        /// Order is nullable, so a cleared number input stores null rather than zero.
        /// </summary>
        private void SetNewOrder(int? value) => NewEntity.Order = value;

        private void SetNewIcon(string value) => NewEntity.Icon = value;

        private void SetNewTarget(string value) => NewEntity.Target = value;

        private void SetNewLResourceTypeName(string value) => NewEntity.LResourceTypeName = value;

        private void SetNewLResourceTypeAssemblyName(string value) => NewEntity.LResourceTypeAssemblyName = value;

        private void SetCreateFormReference(object value)
        {
            // The capture callback gets the component instance as object; a non-MudForm instance
            // would throw an invalid cast here.
            CreateForm = (MudForm)value;
        }

        private void SetEditFormReference(object value) => EditForm = (MudForm)value;

        private void OnSelectPermissionChanged(PermissionGrantInfoDto e)
        {
            // The picker's current selection is kept so it can show it again; a null selection
            // clears EditingEntity.Permission to null.
            _selectPermission = e;
            EditingEntity.Permission = e?.Name;
        }

        /// <summary>
        /// Shows DisplayName and falls back to Name when DisplayName is null; a null grant yields
        /// null.
        /// </summary>
        private string PermissionToString(PermissionGrantInfoDto e) => e?.DisplayName ?? e?.Name;

        private void BuildCancelText(RenderTreeBuilder builder)
        {
            // Render-tree sequence numbers are fixed literals so Blazor can match frames between
            // renders; they must stay constant.
            builder.AddContent(167, L["Cancel"]);
        }

        private void BuildSaveText(RenderTreeBuilder builder)
        {
            builder.AddContent(174, L["Save"]);
        }

        private void SetEditDialogVisible(bool value) => EditDialogVisible = value;

        private void BuildEditDialogTitle(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(180);
            builder.AddComponentParameter(181, "Typo", Typo.h6);
            builder.AddAttribute(182, "ChildContent", new RenderFragment(titleBuilder =>
            {
                // The title shows only the Name part of the MenuItemKey being edited.
                titleBuilder.AddContent(183, EditingEntityId.Name);
            }));
            builder.CloseComponent();
        }

        private void BuildEditForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudForm>(185);
            // Binding Model to EditingEntity means the form's validation works on the edited item.
            builder.AddComponentParameter(186, "Model", EditingEntity);
            builder.AddComponentParameter(187, "Style", "width:450px;");
            builder.AddAttribute(188, "ChildContent", new RenderFragment(BuildEditFormContent));
            // The reference capture comes after every parameter, because RenderTreeBuilder accepts
            // attributes only directly after the component frame or other attributes.
            builder.AddComponentReferenceCapture(258, SetEditFormReference);
            builder.CloseComponent();
        }

        private void BuildEditFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudStack>(189);
            builder.AddAttribute(190, "ChildContent", new RenderFragment(BuildEditFormFields));
            builder.CloseComponent();
        }
    }
}
