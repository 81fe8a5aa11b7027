/*
 * A deposit per franchise: school names, franchise id and a MoneyObject sum, with an IsNotLast
 * flag that notifies whenever it is set.
 */
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataObjects
{
    public class DepositObject : ObservableProperty
    {
        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool isNotLast = true;
        
        public string SchoolsName { get; set; }
        public long FranchiseId { get; set; }
        public MoneyObject Sum { get; set; }

        public bool IsNotLast 
        { 
            get => isNotLast; 
            set 
            { 
                isNotLast = value;
                OnPropertyChanged(nameof(IsNotLast));
            } 
        }
    }
}
