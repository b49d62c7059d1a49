using System.Collections.Concurrent;
using Microsoft.UI.Xaml.Media.Imaging;
using TalvaNor.Contracts.Services;
using TalvaNor.Classes;

namespace TalvaNor.Services;

/// <summary>
/// Default implementation of ISvgIconCache using ConcurrentDictionary for thread-safety.
/// </summary>
public class SvgIconCache : ISvgIconCache
{
    private readonly ConcurrentDictionary<string, SvgIconItem> _cache;
    
    public SvgIconCache()
    {
        _cache = new ConcurrentDictionary<string, SvgIconItem>();
    }
    
    public async Task<SvgIconItem> GetOrLoadAsync(string path)
    {
        // Check cache first
        if (_cache.TryGetValue(path, out var cachedItem))
        {
            // A hit returns the shared instance, and nothing here reloads it even if the file on
            // disk has changed.
            return cachedItem;
        }
        
        // Load and cache
        var item = await LoadSvgItemAsync(path);
        // A failed load returns null and is never cached, so each later call for that path tries
        // the load again.
        if (item != null)
        {
            // Stored under the path passed in, so a later lookup by that same path hits.
            _cache.TryAdd(path, item);
        }
        return item;
    }
    
    public SvgIconItem GetFromCache(string path)
    {
        _cache.TryGetValue(path, out var item);
        return item;
    }
    
    public async Task PreloadAsync(params string[] paths)
    {
        var tasks = new List<Task>();
        foreach (var path in paths)
        {
            // Calls start one after another and run together, so a path given twice may be
            // loaded twice, with TryAdd keeping the first.
            tasks.Add(GetOrLoadAsync(path));
        }
        await Task.WhenAll(tasks);
    }
    
    public async Task PreloadWithProgressAsync(
        IEnumerable<string> paths, 
        Action<SvgIconItem, int, int> progressCallback = null)
    {
        var pathList = paths.ToList();
        var total = pathList.Count;
        var current = 0;
        
        foreach (var path in pathList)
        {
            var item = await GetOrLoadAsync(path);
            current++;
            // The count goes up even when the item is null, so the last report always shows
            // current equal to total; callers must handle a null item.
            progressCallback?.Invoke(item,current, total);
        }
    }
    
    public bool IsCached(string path)
    {
        return _cache.ContainsKey(path);
    }
    
    public void Clear()
    {
        _cache.Clear();
    }
    
    public void Remove(string path)
    {
        _cache.TryRemove(path, out _);
    }
    
    public IEnumerable<SvgIconItem> GetAll()
    {
        // A live view of the dictionary; entries added or removed later may show up while it is
        // being enumerated.
        return _cache.Values;
    }
    
    private async Task<SvgIconItem> LoadSvgItemAsync(string path)
    {
        try
        {
            // Handle different path types
            Windows.Storage.StorageFile file = null;
            
            // Handle ms-appx paths
            if (path.StartsWith("ms-appx://"))
            {
                try
                {
                    file = await Windows.Storage.StorageFile.GetFileFromApplicationUriAsync(new Uri(path));
                }
                catch (Exception)
                {
                    try
                    {
                        // If the packaged lookup throws, the ms-appx path is mapped onto the app
                        // directory and read from disk.
                        var unpackagedPath = ResolveUnpackagedPath(path);

                        if (File.Exists(unpackagedPath))
                        {
                            file = await Windows.Storage.StorageFile.GetFileFromPathAsync(unpackagedPath);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            else if (File.Exists(path))
            {
                file = await Windows.Storage.StorageFile.GetFileFromPathAsync(path);
            }
            else
            {
                return null;
            }
            
            // Read SVG content to get dimensions (SVGs are XML-based)
            // Only the width attribute is read, so a non-square icon gets its width as both width
            // and height.
            var size = await GetSvgDimensionsAsync(file);
            
            // Create SVG source and set it asynchronously
            var svgSource = new SvgImageSource();

            // The SVG is parsed here so that a file it cannot render is never cached.
            using (var stream = await file.OpenReadAsync())
            {
                var status = await svgSource.SetSourceAsync(stream);
                if (status != SvgImageSourceLoadStatus.Success)
                {
                    return null;
                }
            }

            // Create and return the item
            return new SvgIconItem
            {
                FilePath = file.Path.ToLower(),
                SvgSource = svgSource,
                Width = size,
                Height = size
            };
        }
        catch (Exception)
        {
            return null;
        }
    }
    
    private async Task<int> GetSvgDimensionsAsync(Windows.Storage.StorageFile file)
    {
        try {
            var stream = await file.OpenReadAsync();

            using var reader = new Windows.Storage.Streams.DataReader(stream);
            await reader.LoadAsync((uint)stream.Size);
            var svgContent = reader.ReadString((uint)stream.Size);

            // Extract width from SVG header
            var match = System.Text.RegularExpressions.Regex.Match(svgContent, @"width=""(\d+)");
            // The pattern matches the first width attribute with digits anywhere in the text,
            // which may be a nested element, and takes only the integer part, so "24.5" gives 24.
            if (match.Success && int.TryParse(match.Groups[1].Value, out var width))
            {
                return width;
            }

            // Default size if parsing fails
            return 48;
        }
        catch(Exception)
        {
            return 48;
        }
    }
    
    // Cache statistics for debugging/monitoring
    public (int Count, string[] Keys) GetCacheStats()
    {
        return (_cache.Count, _cache.Keys.ToArray());
    }
    
    /// <summary>
    /// Resolves ms-appx path to actual file system path for unpackaged apps
    /// </summary>
    public static string ResolveUnpackagedPath(string msAppxPath)
    {
        // For ms-appx:///Assets/Icons/file.svg, resolve to <app-dir>/Assets/Icons/file.svg
        string appDir = AppContext.BaseDirectory;
        string relativePath = msAppxPath.Replace("ms-appx:///", "").Replace("/", "\\");
        // Lowercased, as an item's FilePath is.
        return Path.Combine(appDir, relativePath).ToLower();
    }
}
