// The backend stand-in's setting is one per process, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TalvaNor.Tests;

internal static class Store
{
    // Writes the test's own connection store and points the backend stand-in at it.
    public static void Use(string json)
    {
        string path = Path.Combine(Path.GetTempPath(), $"talvanor-{Guid.NewGuid():N}.json");
        File.WriteAllText(path, json);
        Environment.SetEnvironmentVariable("TALVANOR_CONNECTION_STORE", path);
    }
}
