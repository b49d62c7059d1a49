/*
 * An empty recipient view model whose constructor does nothing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Dispatching;
using TalvaNor.Classes;

namespace TalvaNor.ViewModels;
public class MainViewModel : ObservableRecipient
{
    public MainViewModel()
    {

    }
}
