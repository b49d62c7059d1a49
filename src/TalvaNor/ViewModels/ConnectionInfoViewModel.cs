/*
 * Exposes a bindable alias, back-button flag and selected navigation tab for a connection page;
 * both navigation callbacks do nothing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using TalvaNor.Contracts.ViewModels;

namespace TalvaNor.ViewModels;

public class ConnectionInfoViewModel : ObservableRecipient, INavigationAware
{

    // Page navigation variables
    private object _selectedNavTab;
    /// <summary>
    /// Typed as object, so any tab item can be stored; it starts null until set.
    /// </summary>
    public object SelectedNavTab
    {
        get => _selectedNavTab;
        set => SetProperty(ref _selectedNavTab, value);
    }

    private bool _isBackEnabled;
    public bool IsBackEnabled
    {
        get => _isBackEnabled;
        set => SetProperty(ref _isBackEnabled, value);
    }

    /// <summary>
    /// Starts as an empty string, so bindings never read null before an alias is assigned.
    /// </summary>
    private string _alias = string.Empty;
    public string Alias
    {
        get => _alias;
        set => SetProperty(ref _alias, value);
    }

    public void OnNavigatedFrom()
    {
    }

    public void OnNavigatedTo(object parameter)
    {
    }
}
