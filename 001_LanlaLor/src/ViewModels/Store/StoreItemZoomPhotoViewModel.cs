/*
 * Shows a single zoomed item photo with its name, both taken from the navigation parameters that
 * StoreItemDetailViewModel sets.
 */
using System.Threading.Tasks;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels.Store;

class StoreItemZoomPhotoViewModel : BaseViewModel
{
    public string PhotoUrl
    {
        get => Get<string>();
        set => Set(value);
    }
    public string Name
    {
        get => Get<string>();
        set => Set(value);
    }
    public override Task LoadDataAsync()
    {
        // State becomes Normal only when PhotoUrl and Name are both non-blank strings; otherwise
        // nothing is set.
        if (NavigationParams.TryGetValue(nameof(PhotoUrl), out var url) 
            && url is string photoUrl && !string.IsNullOrWhiteSpace(photoUrl)
            && NavigationParams.TryGetValue(nameof(Name), out var nameValue)
            && nameValue is string fullName && !string.IsNullOrWhiteSpace(fullName))
        {
            Name = fullName;
            PhotoUrl = photoUrl;
            State = "Normal";
        }
        return Task.CompletedTask;
    }
}
