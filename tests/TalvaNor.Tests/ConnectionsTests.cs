/*
 * Checks ShellViewModel, RDPConnectionsViewModel and AppServerClientHelper against FileConnector's
 * JSON store. Each test calls Store.Use before it builds a view model or calls a helper, because
 * FileConnector reads the file anew on every call. The tests cover list order, filtering by id
 * prefix, the policy lookup, numbering of added connections and an unreadable store.
 */
using AppServerClient;
using Newtonsoft.Json;
using TalvaNor.Classes;
using TalvaNor.Helpers;
using TalvaNor.Services;
using TalvaNor.ViewModels;

namespace TalvaNor.Tests;

public class ConnectionsTests
{
    // No RDP connection and the new-connection action denied keep ShellViewModel off the resources.
    private static ShellViewModel Shell() => new(new NavigationService(), new NavigationViewService());

    [Fact]
    public void ShellListsTheBackendsRasConnectionsInItsOrder()
    {
        // ras:7 comes before ras:2 in the store, so the backend's order is expected unsorted.
        Store.Use("""
            {"connections": [{"id": "ras:7", "alias": "Lab"}, {"id": "ras:2", "alias": "Office", "status": "CONNECTED"}],
             "policy": {"action_new_connection": 0}}
            """);

        ShellViewModel shell = Shell();

        Assert.Equal(new[] { "ras:7", "ras:2" }, shell.Connections.Select(c => c.Id));
        Assert.Equal(new[] { "Lab", "Office" }, shell.Connections.Select(c => c.Alias));
        Assert.True(shell.Connections[1].IsRasConnected());
        Assert.False(shell.IsShowWelcomeScreen());
        // The last RAS entry sits at index 1 of the two-entry list.
        Assert.Equal(1, shell.GetLastRasIndex());
    }

    /// <summary>
    /// The second case is not JSON: Load returns null, ListConnections fails, and the shell ends up
    /// as it does with an empty list.
    /// </summary>
    [Theory]
    [InlineData("""{"connections": [], "policy": {}}""")]
    [InlineData("not a store")]
    public void ShellShowsTheWelcomeScreenWithNoConnection(string store)
    {
        Store.Use(store);

        ShellViewModel shell = Shell();

        Assert.Empty(shell.Connections);
        Assert.True(shell.IsShowWelcomeScreen());
        Assert.False(shell.IsAnyRdpConnection());
        Assert.Equal(-1, shell.GetLastRasIndex());
    }

    /// <summary>
    /// Mixes one RAS entry with two RDP entries; the "rdp" prefix filter must drop ras:1.
    /// </summary>
    private const string RdpStore = """
        {"connections": [{"id": "ras:1", "alias": "Office"}, {"id": "rdp:1", "alias": "Build"},
                         {"id": "rdp:2", "alias": "Files", "status": "CONNECTED"}]}
        """;

    [Fact]
    public void RdpPageListsTheBackendsRdpConnectionsAndSelectsTheFirst()
    {
        Store.Use(RdpStore);

        var page = new RDPConnectionsViewModel();

        Assert.Equal(new[] { "rdp:1", "rdp:2" }, page.Connections!.Select(c => c.Id));
        // Same rather than Equal: the selection must be the list's first object itself.
        Assert.Same(page.Connections![0], page.Selected);
    }

    [Fact]
    public void RdpPageSelectsTheNavigatedIdAndKeepsItsSelectionForAnUnknownOne()
    {
        Store.Use(RdpStore);
        var page = new RDPConnectionsViewModel();

        // The selection follows the id in the JSON parameter; an id not in the list keeps the
        // previous selection.
        page.OnNavigatedTo("""{"id": "rdp:2"}""");
        Assert.Equal("rdp:2", page.Selected!.Id);

        page.OnNavigatedTo("""{"id": "rdp:9"}""");
        Assert.Equal("rdp:2", page.Selected!.Id);

        // A bare id is not JSON, so parsing throws; ThrowsAny also accepts subclasses of
        // JsonException such as JsonReaderException.
        Assert.ThrowsAny<JsonException>(() => page.OnNavigatedTo("rdp:1"));
    }

    [Fact]
    public void PolicyAnswersEachActionAsTheStoreSays()
    {
        // CanAction looks the action up by its enum name, so action_auth reads 1, equal to
        // AC_ACTION_ALLOWED, and action_new_connection reads 0.
        Store.Use("""{"connections": [], "policy": {"action_auth": 1, "action_new_connection": 0}}""");

        Assert.Equal(AppServerClientHelper.AC_ACTION_ALLOWED, AppServerClientHelper.GetCanAction((int)action.action_auth, ""));
        Assert.NotEqual(AppServerClientHelper.AC_ACTION_ALLOWED, AppServerClientHelper.GetCanAction(ConnectionAction.NEW_CONNECTION));
    }

    [Fact]
    public void AddedConnectionsAreListedByTheBackend()
    {
        // Each added id takes the highest RAS number plus one: ras:1 gives ras:2, named
        // "Connection 2" because data is empty, then ras:3, named "Lab".
        Store.Use("""{"connections": [{"id": "ras:1", "alias": "Office"}], "policy": {}}""");

        Assert.True(AppServerClientHelper.AddConnection(uisource.uisource_welcome, ""));
        Assert.True(AppServerClientHelper.AddConnection(uisource.UISOURCE_USER, "Lab"));

        ShellViewModel shell = Shell();
        Assert.Equal(new[] { "ras:1", "ras:2", "ras:3" }, shell.Connections.Select(c => c.Id));
        Assert.Equal("Lab", shell.Connections[2].Alias);
    }

    [Fact]
    public void ConnectionDataIsTheBackendsForAStoredIdAndEmptyOtherwise()
    {
        // server is not a ConnectionInfo member, so the data must be the whole stored object; for
        // ras:2, which is absent, GetConnection fails and "" comes back.
        Store.Use("""{"connections": [{"id": "ras:1", "alias": "Office", "server": "vpn.example"}]}""");

        string data = AppServerClientHelper.GetRasConnectionData(uisource.UISOURCE_USER, new ConnectionInfo { Id = "ras:1" });
        Assert.Equal("vpn.example", Newtonsoft.Json.Linq.JObject.Parse(data)["server"]!.ToString());

        Assert.Equal("", AppServerClientHelper.GetRasConnectionData(uisource.UISOURCE_USER, new ConnectionInfo { Id = "ras:2" }));
    }
}
