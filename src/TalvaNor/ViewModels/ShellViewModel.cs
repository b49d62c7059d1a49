/*
 * Keeps the connection list shown by the shell and picks the page the navigation frame shows for a
 * connection id. GetConnections builds the list in a fixed order: RAS connections from the
 * connector, then one "rdp:0" group entry standing for all RDP connections, then a "0:0"
 * new-connection entry when that action is allowed. Navigation parameters are JSON strings
 * carrying an "id" (and sometimes an "alias"), which OnNavigated reads back to restore the
 * selection. With an empty list, or one holding only the "0:0" entry, the welcome screen is
 * treated as active and RDP connections are reported as absent.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Navigation;
using Newtonsoft.Json;
using TalvaNor.Classes;
using System.Collections.ObjectModel;
using TalvaNor.Contracts.Services;
using TalvaNor.Helpers;
using TalvaNor.Views;

using AppServerClient;
using Newtonsoft.Json.Linq;

using static TalvaNor.Helpers.AppServerClientHelper;
using System.Linq;

namespace TalvaNor.ViewModels;

public class ShellViewModel : ObservableRecipient
{
    private ObservableCollection<ConnectionInfo> _connections;
    private bool _isBackEnabled;
    private ConnectionInfo _selected;

    public INavigationService NavigationService
    {
        get;
    }

    public INavigationViewService NavigationViewService
    {
        get;
    }

    public bool IsBackEnabled
    {
        get => _isBackEnabled;
        set => SetProperty(ref _isBackEnabled, value);
    }

    /// <summary>
    /// The setter ignores null and the "0:0" new-connection entry, so neither can become the
    /// selection through this property.
    /// </summary>
    public ConnectionInfo? SelConnection
    {
        get { return _selected; }
        set
        {
            if (value != null && value.Id != "0:0")
            {
                SetProperty(ref _selected, value);
            }
        }
    }

    public ObservableCollection<ConnectionInfo> Connections
    {
        get { return _connections; }
        set { SetProperty(ref _connections, value); }
    }

    /// <summary>
    /// Taken from the client singleton in the constructor and used by GetConnections to list RAS
    /// connections.
    /// </summary>
    internal IAppServerClientConnector? _connector;

    /// <summary>
    /// The navigation handler is subscribed before the connection list is loaded.
    /// </summary>
    public ShellViewModel(INavigationService navigationService, INavigationViewService navigationViewService)
    {
        NavigationService = navigationService;
        NavigationService.Navigated += OnNavigated;
        NavigationViewService = navigationViewService;
        _connector = AppServerClientSingleton.GetAppServerClientConnector();
        
        GetConnections();
    }

    private void OnNavigated(object sender, NavigationEventArgs e)
    {
        // Cleared through the field, so no property change notification is raised here.
        _selected = null;

        if (e.Parameter != null)
        {
            try
            {
                // The parameter is cast to a string and parsed as JSON; a failed cast or parse is
                // caught below, leaving the selection cleared.
                String id = JObject.Parse((String)e.Parameter)["id"]?.ToString();
                ConnectionInfo connectionInfo = AppServerClientHelper.GetConnectionByID(id);
                if (connectionInfo == null)
                {
                    // An RDP id with no matching connection falls back to the default RDP
                    // connection, as long as the list holds an RDP entry.
                    if (ConnectionInfoHelper.IsRdpConnection(id) && IsAnyRdpConnection())
                    {
                        connectionInfo = GetDefaultRDPConnection();
                    }
                }
                if (connectionInfo != null)
                {
                    SelConnection = connectionInfo;
                }
            }
            catch(Exception) { }
        }
    }

    internal void GetConnections()
    {
        String ras_response = "";
        // (RAS connections)
        if (_connector.ListConnections(uisource.UISOURCE_USER, "ras", ref ras_response)) {
            JObject json = JObject.Parse(ras_response);
            if (json.ContainsKey("connections"))
            {
                ConnectionInfo[] cons = (json["connections"] as JArray)?.ToObject<ConnectionInfo[]>();
                if (cons != null)
                {
                    // The first call creates the collection; a later call appends to the existing
                    // items instead of replacing them.
                    if (Connections == null)
                        Connections = new ObservableCollection<ConnectionInfo>(cons);
                    else
                        Connections.AddRange(cons.ToList());
                }
            }
        }
        // Guarantees a non-null collection even when the connector call fails or the reply has no
        // "connections" key.
        if (Connections == null)
            Connections = new ObservableCollection<ConnectionInfo>();

        // RDP connections
        ConnectionInfo[] rdp_cons = GetRDPConnections();
        // Individual RDP connections are not listed; a single "rdp:0" entry represents them all.
        if (rdp_cons != null && rdp_cons.Count() > 0)
        {
            ConnectionInfo rdpcon = new ConnectionInfo {
                Alias = "RDPConnections".GetLocalized(),
                ConnectionMode = ConnectionMode.Client,
                Id = "rdp:0",
                Status = ConnectionStatus.RDP_GROUP };
            // Add the rdp connection with the name "RDP Connections"
            Connections.Add(rdpcon);
        }

        // Added last, and only when the new-connection action is allowed.
        if (GetCanAction(ConnectionAction.NEW_CONNECTION) == AC_ACTION_ALLOWED)
        {
            ConnectionInfo newcon = new ConnectionInfo {
                // Get the Alias title of new connection from localization file
                Alias = "NewConnection".GetLocalized(),
                ConnectionMode = ConnectionMode.Client,
                Id = "0:0",
                Status = ConnectionStatus.NEW };
            Connections.Add(newcon);
        }
    }

    /// <summary>
    /// Example: for ids [ras:1, ras:2, rdp:0, 0:0] the last RAS entry is ras:2, so 1 is returned;
    /// with no RAS entry or no list the result is -1.
    /// </summary>
    internal int GetLastRasIndex()
    {
        int i = -1;
        if (Connections == null)
            return i;

        ConnectionInfo lastras = Connections.LastOrDefault(con => con.Id.StartsWith("ras"));
        if (lastras != null)
            i = Connections.IndexOf(lastras);

        return i;
    }

    public void OnRasConnectionSelected(uisource source, ConnectionInfo connection)
    {
        String data = GetRasConnectionData(source, connection);
        // Empty data means there are no details, so the disconnected view is shown instead.
        if (String.IsNullOrEmpty(data))
        {
            OnRasConnectionDisconnect(connection);
            return;
        }
        var frame = NavigationService.Frame;
        frame?.Navigate(typeof(ConnectionInfoPage), data);
    }

    /// <summary>
    /// Navigates with a payload of only id and alias, which ConnectionInfoPage receives when there
    /// are no connection details.
    /// </summary>
    public void OnRasConnectionDisconnect(ConnectionInfo connection)
    {
        JObject json = new JObject();
        json.Add("id", connection.Id);
        json.Add("alias", connection.Alias);

        NavigationService.Frame?.Navigate(typeof(ConnectionInfoPage), json.ToString());
    }

    public string IdAsJsonObject(string id)
    {
        JObject json = new JObject();
        json.Add("id", id);
        return json.ToString();
    }

    public bool ShowConnectionInfo(uisource source, ConnectionInfo connection, SelectedConType selType)
    {
        bool dataok = false;
        // Connect always fetches data; ShowOnConnect fetches it only for a RAS connection that is
        // connected, otherwise the disconnected view is shown.
        if (selType == SelectedConType.Connect || (selType == SelectedConType.ShowOnConnect && connection.IsRasConnected()))
        {
            String data = GetRasConnectionData(source, connection);
            if (!string.IsNullOrEmpty(data))
            {
                NavigationService.Frame?.Navigate(typeof(ConnectionInfoPage), data);
                dataok = true;
            }
        }

        if (!dataok)
        {
            OnRasConnectionDisconnect(connection);
        }
        return dataok;
    }

    /// <summary>
    /// Returns true only on the RDP branch; every other path returns false, even when it has
    /// navigated.
    /// </summary>
    public bool SetSelectedConnection(uisource source, String id, SelectedConType selType = SelectedConType.ShowOnConnect)
    {
        if (ConnectionInfoHelper.IsRdpConnection(id) && IsAnyRdpConnection())
        {
            NavigationService.Frame?.Navigate(typeof(RDPConnectionsPage), IdAsJsonObject(id));
            return true;
        }

        ConnectionInfo con = AppServerClientHelper.GetConnectionByID(id);
        if (con != null)
        {
            ShowConnectionInfo(source, con, selType);
        }
        else
        {
            if (IsShowWelcomeScreen())
            {
                NavigationService.Frame?.Navigate(typeof(WelcomePage));
            }
            else
            {
                // Reached only when IsShowWelcomeScreen is false, so the list holds at least one
                // entry.
                if (Connections != null && Connections[0] != null)
                {
                    // A first entry that is neither a RAS nor an RDP id leads to no navigation.
                    if (ConnectionInfoHelper.IsRasConnection(Connections[0].Id))
                        ShowConnectionInfo(source, Connections[0], selType);
                    else if (ConnectionInfoHelper.IsRdpConnection(Connections[0].Id))
                        NavigationService.Frame?.Navigate(typeof(RDPConnectionsPage), IdAsJsonObject("rdp:0"));
                }
            }
        }
        return false;
    }

    public bool IsAnyRdpConnection()
    {
        if (IsShowWelcomeScreen())
            return false;
        if (Connections == null)
            return false;

        foreach (ConnectionInfo con in Connections)
        {
            if (ConnectionInfoHelper.IsRdpConnection(con.Id))
                return true;
        }

        return false;
    }

    public bool IsShowWelcomeScreen()
    {
        // Example: a list holding only the "0:0" new-connection entry returns true, the same as an
        // empty list.
        if (Connections == null || Connections.Count == 0 ||
            Connections.Count == 1 && Connections[0].Id.Equals("0:0")) {
            return true;
        }

        return false;
    }
}
