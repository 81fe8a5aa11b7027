/*
 * A club card record with a number, optional start and end times and a school name, plus an
 * IsNotLast flag that notifies on change.
 */
using System;
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataObjects
{
    public class ClubCardObject : ObservableProperty
    {
        /// <summary>
        /// Starts true, so a card counts as not last until a caller sets it false.
        /// </summary>
        private bool isNotLast = true;

        public long Number { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public string SchoolName { get; set; }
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
