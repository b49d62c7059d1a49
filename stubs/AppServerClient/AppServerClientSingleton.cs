// Stand-in for the backend's client library (AppServerClient): hands out the one connector.
namespace AppServerClient;

public static class AppServerClientSingleton
{
    private static readonly IAppServerClientConnector _connector = new FileConnector();

    public static IAppServerClientConnector GetAppServerClientConnector() => _connector;
}
