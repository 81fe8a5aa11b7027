using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LanlaLor.DAL.Helpers
{
    /// <summary>
    /// Base of data objects whose properties the UI binds to and watches.
    /// </summary>
    public abstract class ObservableProperty : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
