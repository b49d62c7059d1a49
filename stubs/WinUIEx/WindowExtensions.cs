// Stand-in for the WinUIEx package, which NuGet does not serve here: only the member the app
// calls, over WinRT.Interop.WindowNative.
using Microsoft.UI.Xaml;

namespace WinUIEx;

public static class WindowExtensions
{
    public static IntPtr GetWindowHandle(this Window window) => WinRT.Interop.WindowNative.GetWindowHandle(window);
}
