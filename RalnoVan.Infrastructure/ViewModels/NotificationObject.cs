using System.Collections.Generic;
using System.ComponentModel;

namespace RalnoVan.Infrastructure.ViewModels
{
    /// <summary>
    /// Base of the bindable view models: a setter hands its property's name to SetPropertyAndNotify.
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns the value and raises PropertyChanged under the given name; does nothing when the
        /// field already holds an equal value.
        /// </summary>
        protected void SetPropertyAndNotify<T>(string propertyName, ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
