/*
 * Loads the remote desktop connections when constructed and selects the first one. On navigation,
 * a JSON parameter picks the connection whose id matches. Both the list and the selection raise
 * change notifications. If the parameter, the list, the id or a match is missing, the current
 * selection is kept.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Dispatching;
using Newtonsoft.Json.Linq;
using TalvaNor.Classes;
using TalvaNor.Contracts.ViewModels;
using TalvaNor.Helpers;

namespace TalvaNor.ViewModels;

public class RDPConnectionsViewModel : ObservableRecipient, INavigationAware
{
    private ObservableCollection<ConnectionInfo>? _connections;
    private ConnectionInfo? _selected;

    public ObservableCollection<ConnectionInfo>? Connections
    {
        get => _connections;
        set => SetProperty(ref _connections, value);
    }

    public ConnectionInfo? Selected
    {
        get
        {
            return _selected;
        }

        set
        {
            SetProperty(ref _selected, value);
        }
    }

    public RDPConnectionsViewModel()
    {
        ConnectionInfo[]? conns = AppServerClientHelper.GetRDPConnections();
        // A null or empty result still produces an empty collection, so Connections is not null
        // after construction and bindings can enumerate it.
        if (conns != null && conns.Count() > 0)
        {
            Connections = new ObservableCollection<ConnectionInfo>(conns);
            Selected = Connections[0];
        }
        else
        {
            Connections = new ObservableCollection<ConnectionInfo>();
        }
    }

    public void OnNavigatedTo(object? parameter)
    {
        if (parameter == null)
            return;

        if (Connections == null)
            return;

        // The parameter must be a JSON object string: for example {"id":"7"} yields "7". A
        // non-string parameter throws on the cast, and text that is not a JSON object throws from
        // Parse.
        string? id = JObject.Parse((string)parameter)["id"]?.ToString();
        if (id == null)
            return;

        // If several connections share the id, the first one in list order is selected.
        ConnectionInfo? conn = Connections.FirstOrDefault(c => c.Id == id);
        if (conn == null)
            return;
        Selected = conn;
    }

    public void OnNavigatedFrom()
    {
    }
}
