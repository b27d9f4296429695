/*
 * Gives view models change notification: SetProperty stores a new value and raises PropertyChanged
 * only when it differs from the old one by the type's default equality, and returns whether it
 * changed.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Calvirix.Apps.HipaaGen.ViewModel
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the bound views.
    /// </summary>
    public abstract class VMBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            // The field is set before the event is raised, so handlers that read the property see
            // the new value.
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
