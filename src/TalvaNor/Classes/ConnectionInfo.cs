namespace TalvaNor.Classes;

/// <summary>
/// A connection as the backend lists it in its "connections" arrays; ids look like "ras:3" or
/// "rdp:0".
/// </summary>
public class ConnectionInfo
{
    public string Id { get; set; } = string.Empty;

    public string Alias { get; set; } = string.Empty;

    public ConnectionMode ConnectionMode { get; set; }

    public ConnectionStatus Status { get; set; }

    public bool IsRasConnected() => Status == ConnectionStatus.CONNECTED;
}
