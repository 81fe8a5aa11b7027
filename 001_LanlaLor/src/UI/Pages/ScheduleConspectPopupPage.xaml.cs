/*
 * Shows one lesson in a page whose XAML bindings read from a view model built around that lesson.
 */
using LanlaLor.ViewModels;
using LanlaLor.DAL.DataObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleConspectPopupPage
    {
        public ScheduleConspectPopupPage(LessonObject selectedLesson)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML-declared bindings already exist and
            // resolve against this view model.
            BindingContext = new ScheduleConspectViewModel(selectedLesson);
        }
    }
}
