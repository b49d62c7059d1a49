using AppServerClient;
using Microsoft.UI.Xaml.Controls;
using TalvaNor.Classes;
using TalvaNor.Contracts.Services;
using TalvaNor.Helpers;
using TalvaNor.ViewModels;

namespace TalvaNor.Services;

/// <summary>
/// Joins the shell's NavigationView to the connections: invoking an entry shows that connection,
/// invoking the "0:0" new-connection entry asks the backend to add one.
/// </summary>
public class NavigationViewService : INavigationViewService
{
    public void Initialize(NavigationView navigationView)
    {
        navigationView.ItemInvoked += OnItemInvoked;
    }

    private void OnItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
    {
        if (args.InvokedItem is not ConnectionInfo connection)
            return;

        if (connection.Id == "0:0")
        {
            AppServerClientHelper.AddConnection(uisource.UISOURCE_USER, "");
        }
        else
        {
            // Taken here, not in the constructor: ShellViewModel is built with this service.
            App.GetService<ShellViewModel>().SetSelectedConnection(uisource.UISOURCE_USER, connection.Id, SelectedConType.Connect);
        }
    }
}
