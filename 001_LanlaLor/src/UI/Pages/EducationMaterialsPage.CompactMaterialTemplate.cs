/*
 * Builds the row template for a list of education materials, as a three-column grid: a read
 * marker, the title, then a publishing button. Tapping anywhere on the row runs the open command,
 * and the button runs the publishing command; both commands receive the row's bound item. The
 * button hides while that item has no publishing id.
 */
using LanlaLor.DAL.DataObjects;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlFilePath("UI\\Pages\\EducationMaterialsPage.xaml")]
    public partial class EducationMaterialsPage : BasePage
    {
        private static DataTemplate CreateEducationMaterialTemplate(ICommand openCommand, ICommand publishingCommand)
        {
            // The factory lambda runs once per created row, so each row gets its own controls
            // while all rows share the two commands.
            return new DataTemplate(() =>
            {
                var openTap = new TapGestureRecognizer { Command = openCommand };
                // The "." path binds the whole item, not one of its properties, as the command
                // parameter.
                openTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, nameof(EducationMaterialObject.Title));

                var readIndicator = new BoxView();
                readIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(EducationMaterialObject.IsRead));

                var publishingButton = new Button { Command = publishingCommand };
                publishingButton.SetBinding(Button.CommandParameterProperty, ".");

                // While PublishingId equals null the setter hides the button; when the value
                // changes, the trigger's setter is undone.
                var noPublishingTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding(nameof(EducationMaterialObject.PublishingId)),
                    Value = null
                };
                noPublishingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                publishingButton.Triggers.Add(noPublishingTrigger);

                var grid = new Grid();
                grid.GestureRecognizers.Add(openTap);
                // Both Auto columns shrink to the marker and the button, so the Star column gives
                // the title the remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.Children.Add(readIndicator, 0, 0);
                grid.Children.Add(titleLabel, 1, 0);
                grid.Children.Add(publishingButton, 2, 0);
                return grid;
            });
        }
    }
}
