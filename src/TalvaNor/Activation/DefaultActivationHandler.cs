using AppServerClient;
using Microsoft.UI.Xaml;
using TalvaNor.ViewModels;

namespace TalvaNor.Activation;

/// <summary>
/// Shows the first page when no other handler has: the welcome page when there is no connection,
/// else the first entry of the list.
/// </summary>
public class DefaultActivationHandler : ActivationHandler<LaunchActivatedEventArgs>
{
    private readonly ShellViewModel _shellViewModel;

    public DefaultActivationHandler(ShellViewModel shellViewModel)
    {
        _shellViewModel = shellViewModel;
    }

    protected override bool CanHandleInternal(LaunchActivatedEventArgs args)
    {
        return _shellViewModel.NavigationService.Frame?.Content == null;
    }

    protected async override Task HandleInternalAsync(LaunchActivatedEventArgs args)
    {
        _shellViewModel.SetSelectedConnection(uisource.UISOURCE_USER, "");

        await Task.CompletedTask;
    }
}
