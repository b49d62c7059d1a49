using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using TalvaNor.Contracts.Services;

namespace TalvaNor.Helpers;

/// <summary>
/// Functions that the pages call through x:Bind.
/// </summary>
public static class UIHelperMethods
{
    public static string GetConvertedResource(string key) => key.GetLocalized();

    /// <summary>
    /// A preloaded icon, by its name, from the folder of the current theme.
    /// </summary>
    public static ImageSource? GetIcon(string name)
    {
        string theme = Application.Current.RequestedTheme == ApplicationTheme.Dark ? "theme-dark" : "theme-light";
        return App.GetService<ISvgIconCache>().GetFromCache($"ms-appx:///Assets/Images/{theme}/{name}.svg")?.SvgSource;
    }
}
