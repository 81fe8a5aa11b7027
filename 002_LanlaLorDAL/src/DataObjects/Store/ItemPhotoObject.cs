/*
 * Holds preview and full-size paths for one item photo; it inherits ObservableProperty but raises
 * no notifications itself.
 */
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataObjects.Store
{
    public class ItemPhotoObject : ObservableProperty
    {
		public string PreviewPath { get; set; }
		public string FullPhotoPath { get; set; }
    }
}
