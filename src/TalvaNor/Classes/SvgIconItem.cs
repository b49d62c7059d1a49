/*
 * One SVG icon as the cache holds it: its path, the loaded image source and its size.
 */
using Microsoft.UI.Xaml.Media.Imaging;

namespace TalvaNor.Classes;

public class SvgIconItem
{
    public string FilePath { get; set; } = string.Empty;

    public SvgImageSource? SvgSource { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }
}
