/*
 * Holds the state of a published-item list view. The selection and the displayed collection raise
 * change notifications when set, while the breadcrumb, home and unsorted collections are plain
 * fields.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using TalvaNor.Classes;
using TalvaNor.Helpers;

namespace TalvaNor.ViewModels;

public class AllAppsViewModel : PublishedItemViewModelBase
{
    private PublishedItem? _selected;

    public PublishedItem? Selected
    {
        get => _selected;
        set => SetProperty(ref _selected, value);
    }

    private ObservableCollection<PublishedItem>? _publishedItems;
    public ObservableCollection<PublishedItem>? PublishedItems
    {
        get => _publishedItems;
        set => SetProperty(ref _publishedItems, value);
    }
    /// <summary>
    /// This is a field, not a property, so replacing it raises no notification; bindings see only
    /// changes to its contents.
    /// </summary>
    public ObservableCollection<PublishedItem> Breadcrumbs = new ObservableCollection<PublishedItem>();

    internal ObservableCollection<PublishedItem>? HomeCollection;
    internal ObservableCollection<PublishedItem>? unSorted;
}
