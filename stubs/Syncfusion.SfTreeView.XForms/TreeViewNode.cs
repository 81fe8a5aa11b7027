// Stands in for TreeViewNode and CheckBoxMode of package Syncfusion.Xamarin.SfTreeView (namespace Syncfusion.TreeView.Engine).
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Syncfusion.TreeView.Engine
{
    public enum CheckBoxMode
    {
        None,
        Default,
        Recursive
    }

    /// <summary>One node of an <c>SfTreeView</c>: the data item (<see cref="Content"/>) and its tick (null = some children ticked).</summary>
    public class TreeViewNode : INotifyPropertyChanged
    {
        bool? isChecked = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public object Content { get; internal set; }

        public TreeViewNode ParentNode { get; internal set; }

        public int Level { get; internal set; }

        public ObservableCollection<TreeViewNode> ChildNodes { get; } = new ObservableCollection<TreeViewNode>();

        public bool? IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnPropertyChanged();
            }
        }

        void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
