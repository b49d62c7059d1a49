/*
 * Code-behind for the welcome page. It raises a shared settings flag while the page is shown. An
 * action-permission check decides whether the add-connection prompt or the blocked message is
 * visible. The button starts adding a connection from the welcome source.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using TalvaNor.Helpers;
using TalvaNor.ViewModels;

namespace TalvaNor.Views;

public sealed partial class WelcomePage : Page
{
    public WelcomePage()
    {
        // Must run first, because the named controls toggled below are created here.
        InitializeComponent();

        ApplicationSettings.WelcomePage = true;

        // Disabled admin option
        int canAuth = AppServerClientHelper.GetCanAction((int)AppServerClient.action.action_auth, "");
        // Only an allowed action shows the add-connection prompt; any other value shows the
        // blocked-by-administrator message instead.
        if (canAuth == AppServerClientHelper.AC_ACTION_ALLOWED)
        {
            DisableOptionsPageControl.Visibility = Visibility.Collapsed;
            DefaultWelcomePageControl.Visibility = Visibility.Visible;
        }
        else
        {
            DisableOptionsPageControl.Visibility = Visibility.Visible;
            DefaultWelcomePageControl.Visibility = Visibility.Collapsed;
        }
    }
    private void AddConnection_Click(object sender, RoutedEventArgs e)
    {
        AppServerClientHelper.AddConnection(AppServerClient.uisource.uisource_welcome, "");
    }

    /// <summary>
    /// Gives the add button keyboard focus once it loads, so the user can activate it without
    /// clicking; the cast assumes the sender is a Control.
    /// </summary>
    private void AddButton_Loaded(object sender, RoutedEventArgs e)
    {
        ((Control)sender).Focus(FocusState.Programmatic);
    }
    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        // Clears the flag set in the constructor, so it stays true only while this page is
        // displayed.
        ApplicationSettings.WelcomePage = false;
        base.OnNavigatedFrom(e);
    }
}
