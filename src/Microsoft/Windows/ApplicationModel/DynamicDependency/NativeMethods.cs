/*
 * Gives managed code a P/Invoke entry point into Microsoft.WindowsAppRuntime.dll; ExactSpelling
 * makes the runtime look up the export under that exact name.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Windows.ApplicationModel.DynamicDependency
{
    internal static class NativeMethods
    {
        // Does nothing; calling it loads Microsoft.WindowsAppRuntime.dll.
        [DllImport("Microsoft.WindowsAppRuntime.dll", ExactSpelling = true)]
        internal static extern int WindowsAppRuntime_EnsureIsLoaded();
    }
}
