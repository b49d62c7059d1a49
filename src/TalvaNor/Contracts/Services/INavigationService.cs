/*
 * Exposes the settable navigation Frame and an event raised after each navigation.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace TalvaNor.Contracts.Services;

public interface INavigationService
{
    event NavigatedEventHandler Navigated;

    Frame? Frame { get; set; }
}
