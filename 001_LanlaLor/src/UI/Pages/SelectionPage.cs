/*
 * Builds, in code, the list-item template for editing a collection of delegate records.
 * CreateDelegateItemTemplate wraps CreateDelegateItemView in a DataTemplate. That method assembles
 * one card per item: a header row with a name entry and a delete button, then labelled fields for
 * full name, phone, email and place of work, each bound to a property of the item. The static
 * helpers supply the platform-specific editor margin, the list item style and translated label
 * text.
 */
using System;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using FluentDateTime;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.Licensing;
using Xamarin.Forms;
using Style = Xamarin.Forms.Style;

namespace LanlaLor.UI.Pages
{
    public partial class SelectionPage : BasePage
    {
        /// <summary>
        /// Each time the list needs a new row view, the template calls CreateDelegateItemView, so
        /// every item gets its own control tree instead of sharing controls.
        /// </summary>
        private DataTemplate CreateDelegateItemTemplate()
        {
            return new DataTemplate(CreateDelegateItemView);
        }

        private View CreateDelegateItemView()
        {
            var nameEntry = new Entry
            {
                Margin = new Thickness(-4, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = MainStyle.WhiteColor,
                TextColor = MainStyle.BlackColor,
                WidthRequest = 200
            };
            // Entry text binds two-way by default, so typing writes back to the Name property of
            // whichever item the row is showing.
            nameEntry.SetBinding(Entry.TextProperty, new Binding("Name"));

            var trashImage = new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                CacheDuration = TimeSpan.FromDays(14),
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Scale = 1,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                    .ConvertFromInvariantString("resource://LanlaLor.Resources.trash-alt-regular.svg")
            };
            // Recolours the SVG icon to a solid white fill so it stands out against the
            // primary-coloured frame built below.
            trashImage.Transformations.Add(new TintTransformation
            {
                EnableSolidColor = true,
                HexColor = MainStyle.WhiteColorHex
            });

            var deleteTap = new TapGestureRecognizer();
            // The row's binding context is the item itself, so the command is read from the
            // BindingContext of the element named StackLayout, which is looked up when the row is
            // created. The parameter path "." then passes the whole item to DeleteDelegateCommand.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.DeleteDelegateCommand", source: this.FindByName<Element>("StackLayout")));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var deleteFrame = new Frame
            {
                Padding = new Thickness(10, 8, 10, 8),
                BackgroundColor = MainStyle.ColorPrimary,
                CornerRadius = 6,
                HasShadow = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = trashImage
            };
            deleteFrame.GestureRecognizers.Add(deleteTap);

            var headerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            headerRow.Children.Add(nameEntry);
            headerRow.Children.Add(deleteFrame);

            var fullNameLabel = new Label
            {
                Text = Translate("Pages_Selection_FullName"),
                TextColor = MainStyle.ColorPrimary
            };

            var fullNameEntry = new Entry
            {
                Margin = new Thickness(-4, 0, 0, 0),
                BackgroundColor = MainStyle.WhiteColor,
                TextColor = MainStyle.BlackColor
            };
            fullNameEntry.SetBinding(Entry.TextProperty, new Binding("FullName"));

            var phoneLabel = new Label
            {
                Text = Translate("Pages_Selection_Phone"),
                TextColor = MainStyle.ColorPrimary
            };

            var phoneEntry = new Entry
            {
                Margin = new Thickness(-4, 0, 0, 0),
                BackgroundColor = MainStyle.WhiteColor,
                TextColor = MainStyle.BlackColor,
                Keyboard = Keyboard.Numeric
            };
            phoneEntry.SetBinding(Entry.TextProperty, new Binding("Phone"));

            var emailLabel = new Label
            {
                Text = "Email *",
                TextColor = MainStyle.ColorPrimary
            };

            var emailEntry = new Entry
            {
                Margin = new Thickness(-4, 0, 0, 0),
                Keyboard = Keyboard.Email,
                BackgroundColor = MainStyle.WhiteColor,
                TextColor = MainStyle.BlackColor
            };
            emailEntry.SetBinding(Entry.TextProperty, new Binding("Email"));

            var placeOfWorkLabel = new Label
            {
                Text = Translate("Pages_Selection_PlaceOfWork"),
                TextColor = MainStyle.ColorPrimary
            };

            // With AutoSize set to TextChanges, the editor grows in height as lines are typed, so
            // the place-of-work field expands with its content.
            var workEditor = new Editor
            {
                Margin = new Thickness(-4, 0, 0, 0),
                AutoSize = EditorAutoSizeOption.TextChanges,
                TextColor = MainStyle.BlackColor,
                BackgroundColor = MainStyle.WhiteColor
            };
            workEditor.SetBinding(Editor.TextProperty, new Binding("Work"));

            var workFrame = new Frame
            {
                Padding = new Thickness(10, 0, 0, 0),
                BackgroundColor = MainStyle.WhiteColor,
                BorderColor = MainStyle.EditorBorderColor,
                HasShadow = false,
                Margin = GetEditorFrameMargin(),
                Content = workEditor
            };

            var itemLayout = new StackLayout();
            itemLayout.Children.Add(headerRow);
            itemLayout.Children.Add(fullNameLabel);
            itemLayout.Children.Add(fullNameEntry);
            itemLayout.Children.Add(phoneLabel);
            itemLayout.Children.Add(phoneEntry);
            itemLayout.Children.Add(emailLabel);
            itemLayout.Children.Add(emailEntry);
            itemLayout.Children.Add(placeOfWorkLabel);
            itemLayout.Children.Add(workFrame);

            // The outer frame takes its look from FindListItemStyle; a null result leaves it
            // without an explicit style.
            var itemFrame = new Frame
            {
                Margin = new Thickness(0),
                Style = FindListItemStyle(),
                Content = itemLayout
            };

            return itemFrame;
        }

        /// <summary>
        /// Returns a negative left margin that pulls the editor frame left: iOS gives -4 and
        /// Android -9. Any other platform gets default(Thickness), which is zero on every side.
        /// </summary>
        private static Thickness GetEditorFrameMargin()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return new Thickness(-4, 0, 0, 0);
                case Device.Android:
                    return new Thickness(-9, 0, 0, 0);
                default:
                    return default(Thickness);
            }
        }

        /// <summary>
        /// Looks up ListItemStyle in the page's own resources first, then in the application
        /// resources. If the page holds that key with a value that is not a Style, the as cast
        /// yields null and the application resources are never checked.
        /// </summary>
        private Style FindListItemStyle()
        {
            object value;
            if (Resources != null && Resources.TryGetValue("ListItemStyle", out value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("ListItemStyle", out value))
                return value as Style;
            return null;
        }

        /// <summary>
        /// Resolves localized text by creating a TExtension with the key and calling ProvideValue
        /// directly with a null service provider, then casting the result to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)new TExtension { Key = key }.ProvideValue(null);
        }
    }
}
