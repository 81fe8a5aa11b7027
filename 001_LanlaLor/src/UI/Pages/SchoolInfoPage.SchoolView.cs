/*
 * Builds the school details screen in code as a scroll view of the name, document list, address,
 * contact and legal fields, Id and two buttons, each bound by path to a SchoolObject property of
 * the inherited binding context. Tappable parts go through AddTap, which takes the command from
 * MainGrid's BindingContext and the parameter from the school, so actions reach that page-level
 * object while their data comes from the row's school. CreateField builds caption and value pairs
 * that hide themselves through the shared converter.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services.Localization;

using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages {
    public partial class SchoolInfoPage : BasePage {

        private View CreateSchoolInfoView() {
            // One converter instance is shared by every visibility binding below.
            var notEmpty = new IsNotNullOrEmptyConverter();

            var nameLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 18 };
            nameLabel.SetBinding(Label.TextProperty, nameof(SchoolObject.Name));

            var docsList = new CollectionView();
            docsList.SetBinding(ItemsView.ItemsSourceProperty, nameof(SchoolObject.Docs));
            // The list's visibility follows IsNotNullOrEmptyConverter applied to Docs.
            docsList.SetBinding(VisualElement.IsVisibleProperty, nameof(SchoolObject.Docs), converter: notEmpty);
            docsList.ItemTemplate = CreateDocTemplate();

            var addressLabel = new Label();
            addressLabel.SetBinding(Label.TextProperty, nameof(SchoolObject.Address));
            // The returned view is not needed: AddTap adds the gesture to addressLabel in place.
            // The "." path passes the whole school as the command parameter.
            AddTap(addressLabel, "YandexTaxiCommand", ".");

            var contactsSection = new StackLayout {
                Children = {
                    AddTap(CreateField("Phone", nameof(SchoolObject.ContactPhone), notEmpty, true), "CallCommand", nameof(SchoolObject.ContactPhone)),
                    AddTap(CreateField("VK", nameof(SchoolObject.UrlToVk), notEmpty, true), "OpenUrlCommand", nameof(SchoolObject.UrlToVk)),
                    AddTap(CreateField("OK", nameof(SchoolObject.UrlToOk), notEmpty, true), "OpenUrlCommand", nameof(SchoolObject.UrlToOk)),
                    AddTap(CreateField("E-mail", nameof(SchoolObject.ManagerEmail), notEmpty, true), "EmailCommand", nameof(SchoolObject.ManagerEmail))
                }
            };
            // Binding BindingContext to "." sets the section's context to the school inherited
            // from the parent.
            contactsSection.SetBinding(BindableObject.BindingContextProperty, ".");

            var legalSection = new StackLayout {
                Children = {
                    CreateField("Legal entity", nameof(SchoolObject.LegalEntity), notEmpty, false),
                    CreateField("INN", nameof(SchoolObject.Inn), notEmpty, false),
                    CreateField("Actual address", nameof(SchoolObject.FactAddress), notEmpty, false),
                    CreateField("Postal address", nameof(SchoolObject.PostAddress), notEmpty, false),
                    CreateField("OGRN", nameof(SchoolObject.Ogrn), notEmpty, false)
                }
            };
            legalSection.SetBinding(BindableObject.BindingContextProperty, ".");

            var idLabel = new Label { FontSize = 10 };
            idLabel.SetBinding(Label.TextProperty, nameof(SchoolObject.Id));

            // Of the two buttons, the partners one passes only the school's Id, while the web site
            // one passes the whole school.
            return new ScrollView {
                Content = new StackLayout {
                    Padding = new Thickness(16),
                    Children = {
                        nameLabel,
                        docsList,
                        addressLabel,
                        contactsSection,
                        legalSection,
                        idLabel,
                        AddTap(new Button { Text = Tx.T("Pages_School_Partners_Title") }, "OpenSchoolPartnersCommand", nameof(SchoolObject.Id)),
                        AddTap(new Button { Text = Tx.T("Pages_SchoolInfo_WebSite") }, "OpenSchoolWebSiteCommand", ".")
                    }
                }
            };
        }

        /// <summary>
        /// Binds a tap (a button's click) on view to the page view model's command, with parameter bound on the row's school.
        /// </summary>
        private View AddTap(View view, string command, string parameter) {
            // The command is resolved on MainGrid's BindingContext, not on the view's own context,
            // which is the school; only the parameter path below resolves against the school.
            var source = new Binding("BindingContext." + command, source: MainGrid);
            // Buttons take the command directly; any other view gets a TapGestureRecognizer
            // instead.
            if (view is Button button) {
                button.SetBinding(Button.CommandProperty, source);
                button.SetBinding(Button.CommandParameterProperty, parameter);
                return view;
            }
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, source);
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, parameter);
            view.GestureRecognizers.Add(tap);
            return view;
        }

        /// <summary>
        /// The caption is shown as given, with no Tx.T lookup.
        /// </summary>
        private static View CreateField(string caption, string path, IValueConverter visibility, bool bindValueVisibility) {
            var captionLabel = new Label { Text = caption, FontSize = 12 };

            var valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, path);
            // When true, the value label gets the same visibility binding as the row.
            if (bindValueVisibility) {
                valueLabel.SetBinding(VisualElement.IsVisibleProperty, path, converter: visibility);
            }

            var row = new StackLayout { Children = { captionLabel, valueLabel } };
            // The row hides as a whole when the converter returns false for the value at path, so
            // blank fields leave no empty caption.
            row.SetBinding(VisualElement.IsVisibleProperty, path, converter: visibility);
            return row;
        }
    }
}
