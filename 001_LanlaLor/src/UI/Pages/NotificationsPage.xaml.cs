/*
 * Shows or hides a floating button as the list scrolls: scrolling up (negative vertical delta)
 * scales it in, scrolling down scales it out, and a flag stops animations from overlapping.
 */
namespace LanlaLor.UI.Pages {
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : LanlaLor.UI.Pages.BasePage {
        
        /// <summary>
        /// Set during a 70 ms scale animation, so scroll events arriving meanwhile are dropped
        /// instead of starting a competing one.
        /// </summary>
        private global::System.Boolean isBusy;
        
        public NotificationsPage() {
            this.InitializeComponent();
        }

        private async void _listView_Scrolled(object sender, global::Xamarin.Forms.ItemsViewScrolledEventArgs e)
        {
            if (e.VerticalDelta < 0 && !FloatingButton.IsVisible)
            {
                if (isBusy)
                    return;

                isBusy = true;

                FloatingButton.IsVisible = true;
                await this.FloatingButton.ScaleTo(1, 70);

                isBusy = false;
            }
            else if (e.VerticalDelta > 0 && FloatingButton.IsVisible)
            {
                if (isBusy)
                    return;

                isBusy = true;

                await this.FloatingButton.ScaleTo(0, 70);
                // Hidden only after shrinking, so the animation stays visible.
                FloatingButton.IsVisible = false;

                isBusy = false;
            }
        }
    }
}
