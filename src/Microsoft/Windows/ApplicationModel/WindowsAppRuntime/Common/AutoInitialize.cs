/*
 * Triggers Windows App SDK runtime setup automatically when this assembly loads.
 */
using System.Runtime.CompilerServices;

namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common
{
    internal class AutoInitialize
    {
        /// <summary>
        /// Runs once, before other code in this module.
        /// </summary>
        [ModuleInitializer]
        internal static void InitializeWindowsAppSDK()
        {
            Foundation.UndockedRegFreeWinRTCS.AutoInitialize.AccessWindowsAppSDK();
        }
    }
}
