/*
 * Sets up the main window when the app is activated: it creates the shell page once, preloads a
 * fixed set of SVG icons through the icon cache, then runs the activation handlers, shows the
 * window and passes its native handle to ApplicationSettings. The window content is assigned
 * before any handler runs and before the window is activated, so handlers always act on a window
 * that already has content.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using TalvaNor.Activation;
using TalvaNor.Contracts.Services;
using TalvaNor.Helpers;
using TalvaNor.Views;
using WinUIEx;

namespace TalvaNor.Services;

public class ActivationService : IActivationService
{
    /// <summary>
    /// Launch handler consulted after the other handlers, whether or not one of them already ran.
    /// </summary>
    private readonly ActivationHandler<LaunchActivatedEventArgs> _defaultHandler;
    /// <summary>
    /// Searched in order, and only the first handler that accepts the arguments runs.
    /// </summary>
    private readonly IEnumerable<IActivationHandler> _activationHandlers;
    /// <summary>
    /// Resolved from the service container, and stays null until an activation finds the window
    /// without content.
    /// </summary>
    private UIElement? _shell = null;

    public ActivationService(ActivationHandler<LaunchActivatedEventArgs> defaultHandler, IEnumerable<IActivationHandler> activationHandlers)
    {
        _defaultHandler = defaultHandler;
        _activationHandlers = activationHandlers;
    }

    /// <summary>
    /// Repeated activations skip building the shell but still run the handlers, reactivate the
    /// window and pass the handle on again.
    /// </summary>
    public async Task ActivateAsync(object activationArgs)
    {
        // Execute tasks before activation.
        await InitializeAsync();

        // Set the MainWindow Content.
        if (App.MainWindow.Content == null)
        {
            // Reached only while the window has no content, so later activations keep the existing
            // shell.
            _shell = App.GetService<ShellPage>();
            
            // Preload SVG icons before the window becomes visible to prevent display issues
            await PreloadAppIconsAsync();
            
            // A bare Frame is used if the container returned no shell page.
            App.MainWindow.Content = _shell ?? new Frame();
        }

        // Handle activation via ActivationHandlers.
        await HandleActivationAsync(activationArgs);

        // Activate the MainWindow.
        App.MainWindow.Activate();

        // Execute tasks after activation.
        await StartupAsync();

        // Runs after the window is activated and the startup step has finished, on every
        // activation.
        ApplicationSettings.ProcessStartupLaunherState(App.MainWindow.GetWindowHandle());
    }

    /// <summary>
    /// Any exception is logged and swallowed, so a failed preload never stops activation.
    /// </summary>
    private async Task PreloadAppIconsAsync()
    {
        try
        {
            var svgIconCache = App.GetService<ISvgIconCache>();
            // 21 paths: seven icons, each in the base folder, the light theme folder and the dark
            // theme folder.
            var commonIcons = new[]
            {
                "ms-appx:///Assets/Images/add_24.svg",
                "ms-appx:///Assets/Images/connection_24.svg",
                "ms-appx:///Assets/Images/connection_off_24.svg",
                "ms-appx:///Assets/Images/noncompliant_24.svg",
                "ms-appx:///Assets/Images/RDP_24.svg",
                "ms-appx:///Assets/Images/RDP_off_48.svg",
                "ms-appx:///Assets/Images/RDP_on_48.svg",
                "ms-appx:///Assets/Images/theme-light/add_24.svg",
                "ms-appx:///Assets/Images/theme-light/connection_24.svg",
                "ms-appx:///Assets/Images/theme-light/connection_off_24.svg",
                "ms-appx:///Assets/Images/theme-light/noncompliant_24.svg",
                "ms-appx:///Assets/Images/theme-light/RDP_24.svg",
                "ms-appx:///Assets/Images/theme-light/RDP_off_48.svg",
                "ms-appx:///Assets/Images/theme-light/RDP_on_48.svg",
                "ms-appx:///Assets/Images/theme-dark/add_24.svg",
                "ms-appx:///Assets/Images/theme-dark/connection_24.svg",
                "ms-appx:///Assets/Images/theme-dark/connection_off_24.svg",
                "ms-appx:///Assets/Images/theme-dark/noncompliant_24.svg",
                "ms-appx:///Assets/Images/theme-dark/RDP_24.svg",
                "ms-appx:///Assets/Images/theme-dark/RDP_off_48.svg",
                "ms-appx:///Assets/Images/theme-dark/RDP_on_48.svg"
            };

            await svgIconCache.PreloadWithProgressAsync(commonIcons, (item, current, total) =>
            {
                // A null item marks one failed icon; current and total give its position, for
                // example "Error preloading SVG icon 3/21", and the remaining icons are still
                // loaded.
                if (item == null)
                {
                    // Failed to preload this icon, but continue with others
                    AppServerClientHelper.LogError($"Error preloading SVG icon {current}/{total}");
                }
            });
        }
        catch (Exception ex)
        {
            AppServerClientHelper.LogError($"Error preloading SVG icons: {ex.Message}");
        }
    }

    private async Task HandleActivationAsync(object activationArgs)
    {
        var activationHandler = _activationHandlers.FirstOrDefault(h => h.CanHandle(activationArgs));

        if (activationHandler != null)
        {
            await activationHandler.HandleAsync(activationArgs);
        }

        // Checked independently of the handler above, so both can handle the same arguments.
        if (_defaultHandler.CanHandle(activationArgs))
        {
            await _defaultHandler.HandleAsync(activationArgs);
        }
    }

    private async Task InitializeAsync()
    {
        await Task.CompletedTask;
    }

    private async Task StartupAsync()
    {
        await Task.CompletedTask;
    }
}
