namespace TalvaNor.Helpers;

/// <summary>
/// Tells a connection's kind by its id's prefix: "ras:3", "rdp:0". Null is neither.
/// </summary>
public static class ConnectionInfoHelper
{
    public static bool IsRasConnection(string? id) => id?.StartsWith("ras") == true;

    public static bool IsRdpConnection(string? id) => id?.StartsWith("rdp") == true;
}
