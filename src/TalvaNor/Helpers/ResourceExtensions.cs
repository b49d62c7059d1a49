/*
 * Looks up a localized string by key through one ResourceLoader shared by all calls.
 */
using Microsoft.Windows.ApplicationModel.Resources;

namespace TalvaNor.Helpers;

public static class ResourceExtensions
{
    private static readonly ResourceLoader _resourceLoader = new();

    public static string GetLocalized(this string resourceKey) => _resourceLoader.GetString(resourceKey);
}
