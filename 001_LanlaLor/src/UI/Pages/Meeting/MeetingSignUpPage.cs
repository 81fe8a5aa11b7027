/*
 * A page whose layout is built from XAML markup compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Meeting {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetingSignUpPage : global::LanlaLor.UI.Pages.BasePage {
        public MeetingSignUpPage() {
            // Builds the XAML-declared elements, which stay unset until this call.
            this.InitializeComponent();
        }
    }
}
