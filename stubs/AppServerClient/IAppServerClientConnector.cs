// Stand-in for the backend's client library (AppServerClient): the connector's calls. Responses are
// JSON text.
namespace AppServerClient;

public interface IAppServerClientConnector
{
    // Raised when the backend's list of connections changes.
    event EventHandler? ConnectionsChanged;

    // {"connections":[...]} with the connections whose id starts with type ("ras", "rdp").
    bool ListConnections(uisource source, string type, ref string response);

    // One connection's data; false for an unknown id.
    bool GetConnection(uisource source, string id, ref string response);

    // The policy's answer for the action: 1 allowed, 0 denied.
    int CanAction(int action, string data);

    // Adds a RAS connection named by data, or by a numbered default when data is empty.
    bool AddConnection(uisource source, string data);
}
