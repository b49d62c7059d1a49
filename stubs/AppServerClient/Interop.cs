// Stand-in for the client library's Windows helpers (AppServerClient): the process's identity,
// finding this app's window and the backend program, and the user32 calls that Program makes.
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace AppServerClient;

public static class UserCustomImports
{
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern int SetCurrentProcessExplicitAppUserModelID(string appID);

    public static void ObvitorClient_SetProcessAUMID() => SetCurrentProcessExplicitAppUserModelID("TalvaNor");
}

public static class UserImports
{
    [DllImport("user32.dll")]
    public static extern bool ShowWindow(IntPtr hWnd, InteropUtils.SW nCmdShow);

    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);
}

public static class InteropUtils
{
    public enum SW
    {
        SW_SHOW = 5,
        SW_MINIMIZE = 6,
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct PROCESS_BASIC_INFORMATION
    {
        public IntPtr ExitStatus;
        public IntPtr PebBaseAddress;
        public IntPtr AffinityMask;
        public IntPtr BasePriority;
        public IntPtr UniqueProcessId;
        public IntPtr InheritedFromUniqueProcessId;
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindow(string? lpClassName, string lpWindowName);

    [DllImport("ntdll.dll")]
    private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass,
        ref PROCESS_BASIC_INFORMATION processInformation, int processInformationLength, out int returnLength);

    // An open window of this app, found by the main window's title; IntPtr.Zero when none.
    public static void GetModernLauncherWindow(ref IntPtr hwnd) => hwnd = FindWindow(null, "TalvaNor");

    // The backend program's path, from the environment variable TALVANOR_BACKEND; "" when none.
    public static string GetBackEndProcessPath() => Environment.GetEnvironmentVariable("TALVANOR_BACKEND") ?? "";

    // Whether this process was started by the backend program.
    public static bool IsParentProcessBackEnd()
    {
        string backEndPath = GetBackEndProcessPath();
        if (backEndPath == "")
            return false;

        try
        {
            var info = new PROCESS_BASIC_INFORMATION();
            using Process current = Process.GetCurrentProcess();
            if (NtQueryInformationProcess(current.Handle, 0, ref info, Marshal.SizeOf(info), out _) != 0)
                return false;

            using Process parent = Process.GetProcessById((int)info.InheritedFromUniqueProcessId);
            return string.Equals(Path.GetFullPath(parent.MainModule!.FileName), Path.GetFullPath(backEndPath), StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            return false;
        }
    }
}
