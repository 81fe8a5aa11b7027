/*
 * Holds the file address and title that navigation passes under the keys "image" and "title", for
 * a page that views a single homework file.
 */
using LanlaLor.Helpers;
using System.Threading.Tasks;

namespace LanlaLor.ViewModels
{
    public class HomeworkFileViewViewModel : BaseViewModel
    {
        public string Url
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Title
        {
            get => Get<string>();
            set => Set(value);
        }

        public override Task LoadDataAsync()
        {
            // Each key is read on its own, so a missing key leaves only its own property
            // untouched.
            if (NavigationParams.TryGetValue("image", out string img))
            {
                Url = img;
            }
            if (NavigationParams.TryGetValue("title", out string title))
            {
                Title = title;
            }
            return Task.CompletedTask;
        }
    }
}
