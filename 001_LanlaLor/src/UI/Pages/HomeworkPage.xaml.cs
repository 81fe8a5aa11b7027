/*
 * Loads the page's XAML, gives its list a row template built in code, and exposes the binding
 * context as the homework view model.
 */
using System.Linq;
using LanlaLor.DAL.DataObjects;
using LanlaLor.UI.Controls;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkPage : BasePage
    {
        public HomeworkPage()
        {
            InitializeComponent();
            // MainGrid exists only after InitializeComponent; First throws if the grid has no
            // direct ListView child.
            MainGrid.Children.OfType<ListView>().First().ItemTemplate = new DataTemplate(LoadHomeworkTemplate);
        }

        // Names the handlers left in HomeworkPage.cs use (no XAML event points at them).
        private readonly BindableObject _canAddFile = new ContentView();
        /// <summary>
        /// The cast throws if the binding context is another type.
        /// </summary>
        private HomeworkViewModel ViewModel => (HomeworkViewModel)BindingContext;
    }
}
