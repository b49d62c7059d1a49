/*
 * Looks up cached SVG icons by path and loads many, reporting progress per path.
 */
using TalvaNor.Classes;

namespace TalvaNor.Contracts.Services;

public interface ISvgIconCache
{
    SvgIconItem GetFromCache(string path);

    Task PreloadWithProgressAsync(IEnumerable<string> paths, Action<SvgIconItem, int, int> progressCallback = null);
}
