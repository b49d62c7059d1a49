/*
 * Tests Program's private start-flag parsing through reflection, the mapping of ms-appx URIs to
 * the app folder, and how SvgIconCache treats icons whose files are missing.
 */
using System.Reflection;
using TalvaNor.Classes;
using TalvaNor.Services;

namespace TalvaNor.Tests;

public class StartAndIconTests
{
    /// <summary>
    /// Expected: "-M" sets nothing, so "-m" is matched by case, while "-AutoClose" sets all three
    /// flags.
    /// </summary>
    [Theory]
    [InlineData("-m", true, false, false)]
    [InlineData("-M", false, false, false)]
    [InlineData("-NoBackend", false, true, false)]
    [InlineData("-AutoClose", true, true, true)]
    public void StartFlagsAreParsed(string arg, bool minimized, bool noBackend, bool autoClose)
    {
        // The flags are static and outlive each case, so they are cleared first.
        Program.m_bStartMinimized = Program.m_IgnoredBackend = Program.m_bAutoClose = false;

        typeof(Program).GetMethod("ParseCmdArgs", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, new object[] { new[] { "app", arg } });

        Assert.Equal((minimized, noBackend, autoClose), (Program.m_bStartMinimized, Program.m_IgnoredBackend, Program.m_bAutoClose));
    }

    [Fact]
    public void AppUriResolvesToTheAppFolder()
    {
        // The expected path is lowercased, with the URI's forward slashes turned into backslashes.
        Assert.Equal(Path.Combine(AppContext.BaseDirectory, @"Assets\Images\RDP_24.svg").ToLower(),
            SvgIconCache.ResolveUnpackagedPath("ms-appx:///Assets/Images/RDP_24.svg"));
    }

    [Fact]
    public async Task IconsThatCantLoadAreReportedAndNotCached()
    {
        var cache = new SvgIconCache();
        var reports = new List<(SvgIconItem, int, int)>();

        await cache.PreloadWithProgressAsync(new[] { "missing/a.svg", "missing/b.svg" }, (item, current, total) => reports.Add((item, current, total)));

        // Each path that fails to load is still reported, with a null item and a count that starts
        // at 1, out of 2.
        Assert.Equal(new (SvgIconItem, int, int)[] { (null!, 1, 2), (null!, 2, 2) }, reports);
        Assert.Empty(cache.GetAll());
    }
}
