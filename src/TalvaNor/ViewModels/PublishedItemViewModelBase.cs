/*
 * Base for the published-item view models, sharing an internal list of favorite strings with
 * derived classes.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Dispatching;
using TalvaNor.Classes;
using TalvaNor.Helpers;

namespace TalvaNor.ViewModels;

public class PublishedItemViewModelBase : ObservableRecipient
{
    internal List<string> _favorites = new List<string>();
}
