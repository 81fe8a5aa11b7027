/*
 * Plain holder for the list of club cards given to the constructor; it raises no change
 * notifications.
 */
using System.Collections.Generic;
using LanlaLor.DAL.DataObjects;

namespace LanlaLor.ViewModels
{
    public class ClubCardsViewModel
    {
        public ClubCardsViewModel(List<ClubCardObject> clubCards)
        {
            ClubCards = clubCards;
        }
        public List<ClubCardObject> ClubCards { get; set; }
    }
}
