// Stand-in for the application framework's message service
// (Volo.Abp.AspNetCore.Components.Messages), shown through MudBlazor's snackbar and message box.
using System.Threading.Tasks;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Messages;

public interface IUiMessageService
{
    /// <summary>
    /// Only a message here; the framework's Error also takes an optional title and options.
    /// </summary>
    Task Error(string message);
    Task<bool> Confirm(string message);
}

public class MudUiMessageService : IUiMessageService
{
    private readonly ISnackbar _snackbar;
    private readonly IDialogService _dialogService;

    public MudUiMessageService(ISnackbar snackbar, IDialogService dialogService)
    {
        _snackbar = snackbar;
        _dialogService = dialogService;
    }

    public Task Error(string message)
    {
        _snackbar.Add(message, Severity.Error);
        return Task.CompletedTask;
    }

    public async Task<bool> Confirm(string message)
        => await _dialogService.ShowMessageBox(null, message, "Yes", cancelText: "Cancel") == true;
}
