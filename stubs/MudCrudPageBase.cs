// Stand-in for the application framework's CRUD page base of the MudBlazor theme: it holds the
// page's state (filter, dialogs, entities being created or edited) and runs the open / create /
// update / delete / details flow through the page's application service. A service error is shown to
// the user through the message service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.ObjectMapping;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;

public abstract class MudCrudPageBase<TAppService, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput> : ComponentBase
    where TAppService : ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntityDto : EntityDto<TKey>
    where TGetListInput : new()
    where TCreateInput : new()
    where TUpdateInput : new()
{
    [Inject] protected TAppService AppService { get; set; }
    [Inject] protected EntityActionDictionary EntityActions { get; set; }
    [Inject] private IStringLocalizerFactory StringLocalizerFactory { get; set; }
    [Inject] private IPermissionChecker PermissionChecker { get; set; }
    [Inject] private IObjectMapper ObjectMapper { get; set; }
    [Inject] private IUiMessageService Message { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private NavigationManager Navigation { get; set; }

    private IStringLocalizer _localizer;

    protected Type LocalizationResource { get; set; }
    protected IStringLocalizer L => _localizer ??= StringLocalizerFactory.Create(LocalizationResource);

    protected string CreatePolicyName { get; set; }
    protected string UpdatePolicyName { get; set; }
    protected string DeletePolicyName { get; set; }
    protected bool HasCreatePermission { get; set; }

    protected virtual string NavigationMenuName { get; }
    protected List<BreadcrumbItem> BreadcrumbItems { get; } = new();
    protected PageToolbar Toolbar { get; } = new();

    protected bool Loading { get; set; }
    protected bool IsValidationDisabled { get; set; }
    protected TGetListInput Filter { get; set; } = new();

    protected bool CreateDialogVisible { get; set; }
    protected bool EditDialogVisible { get; set; }
    protected TCreateInput NewEntity { get; set; } = new();
    protected TUpdateInput EditingEntity { get; set; } = new();
    protected TKey EditingEntityId { get; set; }
    protected MudForm CreateForm { get; set; }
    protected MudForm EditForm { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Only the create policy is checked here; the framework's base also checks the update and
        // delete policies.
        HasCreatePermission = await PermissionChecker.IsGrantedAsync(CreatePolicyName);
        if (NavigationMenuName != null)
        {
            BreadcrumbItems.Add(new BreadcrumbItem(L[NavigationMenuName], null, true));
        }

        EntityActions.Get(GetType()).Actions.Clear();
        await SetEntityActionsAsync();
        await SetToolbarItemsAsync();
        await Run(async () =>
        {
            Loading = true;
            await SetPageDataAsync();
            await GetEntitiesAsync();
        });
        Loading = false;
    }

    protected virtual Task SetEntityActionsAsync() => Task.CompletedTask;

    protected virtual Task SetToolbarItemsAsync()
    {
        if (HasCreatePermission)
        {
            Toolbar.AddButton(L["CreateNew"], OpenCreateModalAsync, Icons.Material.Filled.Add);
        }

        return Task.CompletedTask;
    }

    public virtual Task SetPageDataAsync() => Task.CompletedTask;

    /// <summary>
    /// Empty in this stub, so a page must override it to show entities; the framework's base
    /// fetches them through the service's GetListAsync.
    /// </summary>
    protected virtual Task GetEntitiesAsync() => Task.CompletedTask;

    protected virtual async Task OpenCreateModalAsync()
    {
        NewEntity = new TCreateInput();
        await PostInitCreatingModalAsync(NewEntity);
        CreateDialogVisible = true;
        await InvokeAsync(StateHasChanged);
    }

    protected virtual Task PostInitCreatingModalAsync(TCreateInput createInput) => Task.CompletedTask;

    /// <summary>
    /// Saves without validating the form; the framework's base validates first and skips the save
    /// when input is invalid.
    /// </summary>
    protected virtual Task CreateEntityAsync() => Run(async () =>
    {
        await AppService.CreateAsync(NewEntity);
        await OnCreatedEntityAsync();
    });

    protected virtual async Task OnCreatedEntityAsync()
    {
        CreateDialogVisible = false;
        await GetEntitiesAsync();
    }

    protected virtual Task OpenEditModalAsync(TEntityDto entity) => Run(async () =>
    {
        EditingEntityId = entity.Id;
        await SetEntityByIdAsync(EditingEntityId);
        EditDialogVisible = true;
    });

    protected virtual async Task SetEntityByIdAsync(TKey id)
    {
        EditingEntity = ObjectMapper.Map<TEntityDto, TUpdateInput>(await AppService.GetAsync(id));
    }

    protected virtual Task UpdateEntityAsync() => Run(async () =>
    {
        await AppService.UpdateAsync(EditingEntityId, EditingEntity);
        await OnUpdatedEntityAsync();
    });

    protected virtual async Task OnUpdatedEntityAsync()
    {
        EditDialogVisible = false;
        await GetEntitiesAsync();
    }

    protected virtual Task DeleteEntityAsync(TEntityDto entity) => Run(async () =>
    {
        // No delete-policy check runs before this call, unlike the framework's base.
        await AppService.DeleteAsync(entity.Id);
        await OnDeletedEntityAsync();
    });

    protected virtual Task OnDeletedEntityAsync() => GetEntitiesAsync();

    protected virtual string GetDeleteConfirmationMessage(TEntityDto entity) => L["ItemWillBeDeletedMessage"];

    /// <summary>Shows each value of the entity, read back from the service, in a message box.</summary>
    protected virtual Task OpenDetailsModalAsync(TEntityDto entity) => Run(async () =>
    {
        var details = await AppService.GetAsync(entity.Id);
        var rows = typeof(TEntityDto).GetProperties()
            .Where(p => p.PropertyType == typeof(string) || p.PropertyType.IsValueType)
            .Select(p => $"<tr><th>{WebUtility.HtmlEncode(L[p.Name])}</th><td>{WebUtility.HtmlEncode(p.GetValue(details)?.ToString())}</td></tr>");
        await DialogService.ShowMessageBox(L["Details"], new MarkupString($"<table>{string.Concat(rows)}</table>"), "OK");
    });

    protected Task AsyncCloseModal()
    {
        CreateDialogVisible = false;
        EditDialogVisible = false;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Opens the page's own address (its route without parameters) for the entity, with a full load:
    /// the router would keep the page's instance and not start it anew.
    /// </summary>
    protected void ToEntityDetailPage(string id)
    {
        var route = GetType().GetCustomAttributes<RouteAttribute>().First(r => !r.Template.Contains('{')).Template;
        Navigation.NavigateTo(route + "/" + Uri.EscapeDataString(id), forceLoad: true);
    }

    private async Task Run(Func<Task> action)
    {
        try
        {
            await action();
        }
        catch (Exception ex)
        {
            await Message.Error(ex.Message);
        }
    }
}
