/*
 * Events for an element's enabled-state changes and relayed property changes.
 */
using System;
using System.ComponentModel;

namespace Zaldenia.Android.CoreElements.Contracts
{
    public interface ICoreElement
    {
        event EventHandler<bool> OnEnabledChanged;
        event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;
    }
}
