using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using TalvaNor.Classes;
using TalvaNor.Helpers;
using TalvaNor.ViewModels;

namespace TalvaNor.Views;

/// <summary>
/// Lists the RDP connections, navigated to with {"id": ...}, which selects that one.
/// </summary>
public sealed partial class RDPConnectionsPage : Page
{
    public RDPConnectionsViewModel ViewModel
    {
        get;
    }

    public RDPConnectionsPage()
    {
        ViewModel = App.GetService<RDPConnectionsViewModel>();
        InitializeComponent();
    }

    public static ImageSource? GetIcon(ConnectionStatus status) =>
        UIHelperMethods.GetIcon(status == ConnectionStatus.CONNECTED ? "RDP_on_48" : "RDP_off_48");
}
