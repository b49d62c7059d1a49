using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using TalvaNor.Activation;
using TalvaNor.Contracts.Services;
using TalvaNor.Services;
using TalvaNor.ViewModels;
using TalvaNor.Views;
using Windows.Storage;
using WinRT.Interop;

namespace TalvaNor
{
    public static class Program
    {
        public static bool m_bStartMinimized = false;
        public static bool m_IgnoredBackend = false;
        public static bool m_bAutoClose = false;
        [STAThread]
        private static void Main(string[] args)
        {
            // Need set AUMID before other operation! Otherwise, taskbar icon is not right.
            AppServerClient.UserCustomImports.ObvitorClient_SetProcessAUMID();
            ParseCmdArgs(ref args);

            // return if backend may fail to create(never hang me)
            if (!m_IgnoredBackend && !IsStartupModernUI())
                return;

            if (m_bStartMinimized)
                ApplicationSettings.StartMinimized = true;

            // COM wrappers must be set up before AppInstance and XAML objects are created.
            WinRT.ComWrappersSupport.InitializeComWrappers(null);

            // True means activation went to the registered instance and this process should exit
            // without starting UI.
            bool isRedirected = DecideRedirection();
            // If we lost the redirection, the app is started
            if (!isRedirected)
            {
                Application.Start((p) =>
                {
                    // Gives awaits in the app a UI-thread context so continuations return to the
                    // dispatcher.
                    var context = new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread());
                    SynchronizationContext.SetSynchronizationContext(context);
                    new App();
                });
            }
        }

        static void ParseCmdArgs(ref string[] args)
        {
            foreach (string arg in args)
            {
                // "-m" is matched case-sensitively, unlike the other flags.
                if (arg == "-m")
                {
                    m_bStartMinimized = true;
                }
                if (string.Compare(arg, "-nobackend", true) == 0)
                    m_IgnoredBackend = true;
                if (string.Compare(arg, "-autoclose", true) == 0)
                {
                    // "-autoclose" implies the other two flags, whatever order they appear in.
                    m_bStartMinimized = true;
                    m_IgnoredBackend = true;
                    m_bAutoClose = true;
                }
            }
        }

        static bool IsStartupModernUI()
        {
            // find modern UI at first
            IntPtr modernWin = IntPtr.Zero;
            AppServerClient.InteropUtils.GetModernLauncherWindow(ref modernWin);

            if (modernWin != IntPtr.Zero)
            {
                AppServerClient.UserImports.ShowWindow(modernWin, AppServerClient.InteropUtils.SW.SW_SHOW);
                AppServerClient.UserImports.SetForegroundWindow(modernWin);
                // Returning false makes Main exit, so the open launcher is reused instead of
                // starting a second UI.
                return false;
            }

            // find backend if modern UI not found
            if (!AppServerClient.InteropUtils.IsParentProcessBackEnd())
            {
                // We are running standalone from run directory, so try launch backend
                string backEndPath = AppServerClient.InteropUtils.GetBackEndProcessPath();
                if (string.IsNullOrEmpty(backEndPath))
                    return false;
                try
                {
                    Process notifierProcess = Process.Start(backEndPath);
                    if (notifierProcess != null)
                    {
                        // Throws InvalidOperationException if the backend has no message loop; the
                        // catch below turns that into a failed startup.
                        notifierProcess.WaitForInputIdle();

                        // Sleep 2 seconds to release the CPU, otherwise the main window of the notifier may appear not fully initialized (no controls)
                        // The better solution is waiting for initialization event of the notifier,
                        // but it is fairly difficult to implement it with constrained time resources.
                        System.Threading.Thread.Sleep(2000);
                        notifierProcess.Dispose();
                    }
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }
        private static async void OnActivated(object sender, AppActivationArguments args)
        {
            var completionSource = new TaskCompletionSource();
            // Activated arrives off the UI thread, so window calls are marshalled onto the
            // dispatcher queue.
            App.MainWindow.DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {
                App.MainWindow.Activate();
                AppServerClient.UserImports.SetForegroundWindow(WindowNative.GetWindowHandle(App.MainWindow));
                completionSource.SetResult();
            });
            await completionSource.Task;
        }
        private static bool DecideRedirection()
        {
            bool isRedirect = false;
            // The first process to register the key becomes the main instance; later ones see
            // IsCurrent false.
            AppInstance keyInstance = AppInstance.FindOrRegisterForKey("TalvaNor");
            // Do lose the redirection, i.e. app open, and just handle activate arguments
            if (keyInstance.IsCurrent)
            {
                // Must be subscribed before Application.Start so redirected activations reaching
                // the main instance are not missed.
                keyInstance.Activated += OnActivated;
            }
            // Win the redirection, i.e. redirect to another instance of app
            else
            {
                isRedirect = true;
                RedirectActivationTo(keyInstance);
            }

            return isRedirect;
        }

        public static void RedirectActivationTo(AppInstance keyInstance)
        {
            AppActivationArguments args = AppInstance.GetCurrent().GetActivatedEventArgs();
            // Blocks the calling STA thread until the redirect finishes; the wait runs on a pool
            // thread so the async call does not need this thread to complete.
            Semaphore redirectSemaphore = new Semaphore(0, 1);

            Task.Run(() =>
            {
                // Released even if the redirect throws, so the caller never waits forever.
                try
                {
                    keyInstance.RedirectActivationToAsync(args).AsTask().Wait();
                }
                finally
                {
                    redirectSemaphore.Release();
                }
            });
            redirectSemaphore.WaitOne();
        }
    }

    public partial class App : Application
    {
        // The host that builds the app's services and view models.
        public IHost Host { get; }

        public static T GetService<T>() where T : class
        {
            if ((Current as App)!.Host.Services.GetService(typeof(T)) is not T service)
            {
                throw new ArgumentException($"{typeof(T)} needs to be registered in App.");
            }

            return service;
        }

        // Program.IsStartupModernUI finds an open window of this app by this title.
        public static Window MainWindow { get; } = new Window() { Title = "TalvaNor" };

        public App()
        {
            InitializeComponent();

            Host = Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder()
                .UseContentRoot(AppContext.BaseDirectory)
                .ConfigureServices((context, services) =>
                {
                    // Activation
                    services.AddTransient<ActivationHandler<LaunchActivatedEventArgs>, DefaultActivationHandler>();
                    services.AddSingleton<IActivationService, ActivationService>();

                    // Services
                    services.AddSingleton<ISvgIconCache, SvgIconCache>();
                    services.AddSingleton<INavigationService, NavigationService>();
                    services.AddSingleton<INavigationViewService, NavigationViewService>();

                    // Views and ViewModels
                    services.AddSingleton<ShellViewModel>();
                    services.AddTransient<ShellPage>();
                    services.AddTransient<ConnectionInfoViewModel>();
                    services.AddTransient<ConnectionInfoPage>();
                    services.AddTransient<RDPConnectionsViewModel>();
                    services.AddTransient<RDPConnectionsPage>();
                    services.AddTransient<WelcomePage>();
                })
                .Build();

            AppServerClient.AppServerClientSingleton.GetAppServerClientConnector().ConnectionsChanged += OnConnectionsChanged;
        }

        protected override async void OnLaunched(LaunchActivatedEventArgs args)
        {
            base.OnLaunched(args);

            await GetService<IActivationService>().ActivateAsync(args);
        }

        // The backend's list changed (a connection was added): the navigation pane lists it anew.
        private void OnConnectionsChanged(object? sender, EventArgs e)
        {
            MainWindow.DispatcherQueue.TryEnqueue(() =>
            {
                ShellViewModel shell = GetService<ShellViewModel>();
                shell.Connections.Clear();
                shell.GetConnections();
            });
        }
    }
}
