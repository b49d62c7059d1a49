/*
 * Publishes the app's base directory as an environment variable for this process, then has native
 * code ensure the Windows App runtime is loaded.
 */
using System;
using Microsoft.Windows.ApplicationModel.DynamicDependency;

namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    internal class AutoInitialize
    {
        internal static void AccessWindowsAppSDK()
        {
            Environment.SetEnvironmentVariable("MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY", AppContext.BaseDirectory);

            NativeMethods.WindowsAppRuntime_EnsureIsLoaded();
        }
    }
}
