namespace TalvaNor.Classes;

public enum ConnectionMode
{
    Client,
}

public enum ConnectionStatus
{
    DISCONNECTED,
    CONNECTED,
    NONCOMPLIANT,
    RDP_GROUP,
    NEW,
}

public enum ConnectionAction
{
    NEW_CONNECTION,
}

/// <summary>
/// Connect always asks for a connection's details; ShowOnConnect only when it is connected.
/// </summary>
public enum SelectedConType
{
    Connect,
    ShowOnConnect,
}
