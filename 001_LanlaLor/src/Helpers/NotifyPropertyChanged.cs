/*
 * Backs view-model properties with one store keyed by property name. A getter calls Get and a
 * setter calls Set, and both take the key from the calling member's name, so a property needs no
 * field of its own.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LanlaLor.Helpers
{
    /// <summary>
    /// Property values kept by name; Get stores the default on first read, Set raises PropertyChanged
    /// on the calling thread when the value changes.
    /// </summary>
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        private readonly ConcurrentDictionary<string, object> _values = new ConcurrentDictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>(T Default = default, [CallerMemberName] string propertyName = null)
        {
            var value = _values.GetOrAdd(propertyName, Default);
            // A stored value of another type under the same name yields Default, and the store
            // keeps that value.
            return value is T t ? t : Default;
        }

        protected void Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            // With nothing stored yet, as before any Get, Set raises the event even for a default
            // value.
            if (_values.TryGetValue(propertyName, out var old) && old is T o && EqualityComparer<T>.Default.Equals(o, value))
                return;
            _values[propertyName] = value;
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
