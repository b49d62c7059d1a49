// Stand-in for the backend's client library (AppServerClient): who asks, and the actions that the
// administrator's policy allows or denies.
namespace AppServerClient;

public enum uisource
{
    UISOURCE_USER,
    uisource_welcome,
}

public enum action
{
    action_auth,
    action_new_connection,
}
