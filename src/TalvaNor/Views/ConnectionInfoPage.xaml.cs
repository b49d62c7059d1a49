using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Newtonsoft.Json.Linq;
using TalvaNor.ViewModels;

namespace TalvaNor.Views;

/// <summary>
/// Shows a connection. Its parameter is the connection's JSON from the backend, or {"id", "alias"}.
/// </summary>
public sealed partial class ConnectionInfoPage : Page
{
    public ConnectionInfoViewModel ViewModel
    {
        get;
    }

    public ConnectionInfoPage()
    {
        ViewModel = App.GetService<ConnectionInfoViewModel>();
        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        ViewModel.Alias = JObject.Parse((string)e.Parameter)["alias"]?.ToString() ?? string.Empty;
    }
}
