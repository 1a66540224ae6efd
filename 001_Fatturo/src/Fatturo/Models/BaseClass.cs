/*
 * Gives models a PropertyChanged event and OnPropertyChanged to raise it. The event field is left
 * out of serialization, so subscribers are not serialized with the object.
 */
using System;
using System.ComponentModel;

namespace Fatturo.Models
{
    [Serializable]
    public class BaseClass : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
