using AppServerClient;
using Microsoft.UI.Xaml;

namespace TalvaNor;

/// <summary>
/// The app's state across its pages and start flags.
/// </summary>
public static class ApplicationSettings
{
    // Set by the "-m" start flag.
    public static bool StartMinimized { get; set; }

    // Set while the welcome page shows.
    public static bool WelcomePage { get; set; }

    /// <summary>
    /// Called once the window is up: minimizes it when started minimized, and with "-autoclose"
    /// closes the app.
    /// </summary>
    public static void ProcessStartupLaunherState(IntPtr hwnd)
    {
        if (StartMinimized)
            UserImports.ShowWindow(hwnd, InteropUtils.SW.SW_MINIMIZE);

        if (Program.m_bAutoClose)
            Application.Current.Exit();
    }
}
