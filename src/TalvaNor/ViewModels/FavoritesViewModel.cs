/*
 * Keeps a favorites collection and a selected item on top of the shared published-item base.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using TalvaNor.Classes;
using Microsoft.UI.Dispatching;
using wf = System.Windows.Forms;
using TalvaNor.Helpers;

namespace TalvaNor.ViewModels;

public class FavoritesViewModel : PublishedItemViewModelBase
{
    /// <summary>
    /// An auto-property, so assigning a new collection raises no change notification, unlike
    /// Selected.
    /// </summary>
    public ObservableCollection<PublishedItem>? Favorites { get; set; }
    private PublishedItem? _selected;

    public PublishedItem? Selected
    {
        get => _selected;
        set => SetProperty(ref _selected, value);
    }
}
