/*
 * Hooks this service's handling onto a given NavigationView control.
 */
using Microsoft.UI.Xaml.Controls;

namespace TalvaNor.Contracts.Services;

public interface INavigationViewService
{
    void Initialize(NavigationView navigationView);
}
