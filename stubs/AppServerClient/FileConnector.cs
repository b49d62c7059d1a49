// Stand-in for the backend program and the client library's link to it: the connections and the
// administrator's policy live in one JSON file, read on each call. Its path is the environment
// variable TALVANOR_CONNECTION_STORE, else connections.json in the app folder.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AppServerClient;

internal class FileConnector : IAppServerClientConnector
{
    public event EventHandler? ConnectionsChanged;

    private static string StorePath =>
        Environment.GetEnvironmentVariable("TALVANOR_CONNECTION_STORE") is { Length: > 0 } path
            ? path
            : Path.Combine(AppContext.BaseDirectory, "connections.json");

    // The store, or null when it can't be read: the backend has failed.
    private static JObject? Load()
    {
        try
        {
            return JObject.Parse(File.ReadAllText(StorePath));
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
        {
            return null;
        }
    }

    private static IEnumerable<JToken> Connections(JObject store) => store["connections"] as JArray ?? new JArray();

    public bool ListConnections(uisource source, string type, ref string response)
    {
        JObject? store = Load();
        if (store == null)
            return false;

        var found = Connections(store).Where(c => ((string?)c["id"])?.StartsWith(type) == true);
        response = new JObject { ["connections"] = new JArray(found) }.ToString();
        return true;
    }

    public bool GetConnection(uisource source, string id, ref string response)
    {
        JToken? connection = Load() is JObject store ? Connections(store).FirstOrDefault(c => (string?)c["id"] == id) : null;
        if (connection == null)
            return false;

        response = connection.ToString();
        return true;
    }

    public int CanAction(int action, string data)
    {
        return (int?)Load()?["policy"]?[((action)action).ToString()] ?? 0;
    }

    public bool AddConnection(uisource source, string data)
    {
        JObject? store = Load();
        if (store == null)
            return false;

        if (store["connections"] is not JArray connections)
            store["connections"] = connections = new JArray();

        int number = connections.Select(c => (string?)c["id"] ?? "")
            .Where(id => id.StartsWith("ras:"))
            .Select(id => int.TryParse(id[4..], out int n) ? n : 0)
            .DefaultIfEmpty(0).Max() + 1;
        connections.Add(new JObject
        {
            ["id"] = $"ras:{number}",
            ["alias"] = string.IsNullOrEmpty(data) ? $"Connection {number}" : data,
            ["status"] = "DISCONNECTED",
        });
        File.WriteAllText(StorePath, store.ToString());

        ConnectionsChanged?.Invoke(this, EventArgs.Empty);
        return true;
    }
}
