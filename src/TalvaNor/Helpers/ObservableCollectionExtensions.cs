/*
 * Adds items one by one, so the collection raises a change event for each item.
 */
using System.Collections.ObjectModel;

namespace TalvaNor.Helpers;

public static class ObservableCollectionExtensions
{
    public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
    {
        foreach (T item in items)
        {
            collection.Add(item);
        }
    }
}
