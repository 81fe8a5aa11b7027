/*
 * Holds the deposit list handed to its constructor, for binding; it loads nothing itself.
 */
using LanlaLor.DAL.DataObjects;
using System.Collections.Generic;

namespace LanlaLor.ViewModels
{
    public class DepositViewModel:BaseViewModel
    {
        public List<DepositObject> Deposits { get; set; }
        public DepositViewModel( List<DepositObject> deposits )
        {
            Deposits = deposits;
        }
    }
}
