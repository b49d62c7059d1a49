using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using TalvaNor.Contracts.Services;
using TalvaNor.Contracts.ViewModels;

namespace TalvaNor.Services;

/// <summary>
/// Holds the shell's Frame. On each navigation the view model of the page left and that of the page
/// shown are told, where they are INavigationAware, and Navigated is raised.
/// </summary>
public class NavigationService : INavigationService
{
    private Frame? _frame;

    public event NavigatedEventHandler? Navigated;

    public Frame? Frame
    {
        get => _frame;
        set
        {
            // Set once, by the one ShellPage.
            _frame = value;

            if (_frame != null)
            {
                _frame.Navigating += OnNavigating;
                _frame.Navigated += OnNavigated;
            }
        }
    }

    // The pages hold their view model in a property named ViewModel.
    private static object? GetViewModel(object? page) => page?.GetType().GetProperty("ViewModel")?.GetValue(page);

    private void OnNavigating(object sender, NavigatingCancelEventArgs e)
    {
        if (GetViewModel(_frame?.Content) is INavigationAware navigationAware)
        {
            navigationAware.OnNavigatedFrom();
        }
    }

    private void OnNavigated(object sender, NavigationEventArgs e)
    {
        if (GetViewModel(e.Content) is INavigationAware navigationAware)
        {
            navigationAware.OnNavigatedTo(e.Parameter);
        }

        Navigated?.Invoke(sender, e);
    }
}
