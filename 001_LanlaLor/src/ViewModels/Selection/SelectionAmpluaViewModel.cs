/*
 * Lets the user toggle positions in a list passed in through the "Positions" navigation parameter.
 * A tap flips IsSelected on the first position with a matching Name. It then assigns a new list
 * holding the same items, so the Positions setter receives a different reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.Helpers;
using static LanlaLor.DAL.DataService;
using Xamarin.Forms;

namespace LanlaLor.ViewModels.Selection
{
    class SelectionAmpluaViewModel : BaseViewModel
    {
        public ICommand SelectedPositionCommand => MakeRelayCommand(SelectedPositionAction);
        public List<Position> Positions { get => Get<List<Position>>(); set => Set(value); }

        private async Task SelectedPositionAction(object obj)
        {
            var position = obj as Position;
            if(position != null)
            {
                // Matching is by Name, so when names repeat only the first match is toggled.
                var curPosition = Positions.FirstOrDefault(x => x.Name == position.Name);
                if (curPosition != null)
                    curPosition.IsSelected = !curPosition.IsSelected;
                // Flipping IsSelected alone does not change the Positions property, so a fresh
                // list with the same items is assigned.
                var tempPos = new List<Position>();
                tempPos.AddRange(Positions);
                Positions = tempPos;
            }
            

        }
        public override async Task LoadDataAsync()
        {
            // Without the parameter, Positions keeps its previous value, and no loading state is
            // set here.
            if(NavigationParams.TryGetValue<List<Position>>("Positions", out var positions))
                Positions = positions;
        }
    }
}
