using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using TalvaNor.Classes;
using TalvaNor.Helpers;
using TalvaNor.ViewModels;

namespace TalvaNor.Views;

/// <summary>
/// The window's content: the navigation pane with the connections, and the Frame that shows the
/// selected connection's page.
/// </summary>
public sealed partial class ShellPage : Page
{
    public ShellViewModel ViewModel
    {
        get;
    }

    public ShellPage(ShellViewModel viewModel)
    {
        ViewModel = viewModel;
        InitializeComponent();

        ViewModel.NavigationService.Frame = NavigationFrame;
        ViewModel.NavigationViewService.Initialize(NavigationViewControl);
    }

    // An entry's icon by its status.
    public static ImageSource? GetIcon(ConnectionStatus status) => UIHelperMethods.GetIcon(status switch
    {
        ConnectionStatus.NEW => "add_24",
        ConnectionStatus.RDP_GROUP => "RDP_24",
        ConnectionStatus.NONCOMPLIANT => "noncompliant_24",
        ConnectionStatus.CONNECTED => "connection_24",
        _ => "connection_off_24",
    });
}
