/*
 * Shows schools as pins on a Google map, driven by event-bus messages rather than direct calls.
 * Each school's Id is stored in its pin's Tag. One handler adds a pin and recenters the map on it.
 * The other finds a pin by that Id and selects it, so it only works after the pin was added.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;
using LanlaLor.UI.Pages;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartnerSchoolPage : BasePage
    {
        public PartnerSchoolPage()
        {
            InitializeComponent();

            InitMap();
        }

        void InitMap()
        {
        EventBus.Subscribe<SchoolObject>(this, Consts.SetMapPin, AddPin);

        EventBus.Subscribe<SchoolObject>(this, Consts.FocusMapPin, FocusPin);
        }

        private void FocusPin(SchoolObject school)
        {
        // Tag holds the boxed Id set in AddPin, so both sides are compared as strings. With no
        // match, the map is left as it is.
        var pin = Map.Pins.FirstOrDefault(x => x.Tag.ToString() == school.Id.ToString());
        if (pin != null)
        {
            Map.MoveToRegion(MapSpan.FromCenterAndRadius(pin.Position, Distance.FromMeters(5000)));
            Map.SelectedPin = pin;
        }
        }

        void AddPin(SchoolObject school)
        {
        if (school != null)
        {
            var pin = new Pin
            {
                Type = PinType.Place,
                Label = school.Name,
                Address = school.Address,
                Position = new Position(school.Lat ?? 0, school.Lon ?? 0),
                Tag = school.Id,
                IsVisible = true
            };


            // A second message with the same Id neither adds a pin nor moves the map.
            if (Map.Pins.All(x => !Equals(x.Tag, pin.Tag)))
            {
                Map.Pins.Add(pin);
                Map.MoveToRegion(MapSpan.FromCenterAndRadius(pin.Position, Distance.FromMeters(5000)));
            }
        }
        }
    }
}
