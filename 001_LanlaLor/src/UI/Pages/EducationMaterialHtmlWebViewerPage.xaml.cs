/*
 * Slides a navigation bar in or out as the HTML viewer's ability to go back changes, keeping the
 * bar hidden whenever there is no page to return to.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using LanlaLor.UI.Controls;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EducationMaterialHtmlWebViewerPage : BasePage
    {
        public EducationMaterialHtmlWebViewerPage()
        {
            InitializeComponent();
        }

        private async void HtmlWebViewer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is HtmlWebViewer webViewer)
            {
                if (e.PropertyName == nameof(webViewer.IsCanGoBack) && webViewer.IsCanGoBack)
                {
                    // The bar must be visible before animating, or the slide-in would not be seen.
                    NavigationGrid.IsVisible = true;

                    // Slides to its resting offset over 200 ms while fading in over 350 ms.
                    await Task.WhenAll(
                        NavigationGrid.TranslateTo(0, 0, 200),
                        NavigationGrid.FadeTo(1, 350));
                }
                else if (e.PropertyName == nameof(webViewer.IsCanGoBack) && !webViewer.IsCanGoBack)
                {
                    await Task.WhenAll(
                       NavigationGrid.TranslateTo(0, 50, 200),
                       NavigationGrid.FadeTo(0, 350));

                    // Hidden only after both animations finish, so the fade-out stays visible.
                    NavigationGrid.IsVisible = false;
                }
            }
        }
    }
}
