using System.Diagnostics;
using AppServerClient;
using Newtonsoft.Json.Linq;
using TalvaNor.Classes;
using TalvaNor.ViewModels;

namespace TalvaNor.Helpers;

/// <summary>
/// The app's questions to the backend, through the one connector.
/// </summary>
public static class AppServerClientHelper
{
    public const int AC_ACTION_ALLOWED = 1;

    private static IAppServerClientConnector Connector => AppServerClientSingleton.GetAppServerClientConnector();

    public static int GetCanAction(int action, string data) => Connector.CanAction(action, data);

    public static int GetCanAction(ConnectionAction connectionAction)
    {
        action backendAction = connectionAction switch
        {
            ConnectionAction.NEW_CONNECTION => action.action_new_connection,
            _ => throw new ArgumentOutOfRangeException(nameof(connectionAction)),
        };
        return GetCanAction((int)backendAction, "");
    }

    /// <summary>
    /// The backend's RDP connections, or null when the backend fails.
    /// </summary>
    public static ConnectionInfo[]? GetRDPConnections()
    {
        string response = "";
        if (!Connector.ListConnections(uisource.UISOURCE_USER, "rdp", ref response))
            return null;

        return (JObject.Parse(response)["connections"] as JArray)?.ToObject<ConnectionInfo[]>();
    }

    /// <summary>
    /// The entry with that id in the navigation pane's list, else null.
    /// </summary>
    public static ConnectionInfo? GetConnectionByID(string? id)
    {
        return App.GetService<ShellViewModel>().Connections?.FirstOrDefault(c => c.Id == id);
    }

    public static ConnectionInfo? GetDefaultRDPConnection() => GetConnectionByID("rdp:0");

    /// <summary>
    /// The backend's JSON for the connection, "" when it has none.
    /// </summary>
    public static string GetRasConnectionData(uisource source, ConnectionInfo connection)
    {
        string response = "";
        return Connector.GetConnection(source, connection.Id, ref response) ? response : "";
    }

    public static bool AddConnection(uisource source, string data) => Connector.AddConnection(source, data);

    public static void LogError(string message) => Trace.TraceError(message);
}
