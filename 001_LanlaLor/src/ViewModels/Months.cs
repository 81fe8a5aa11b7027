/*
 * Wraps a date so a picker shows it as full month name and year, formatted in the app's current
 * culture.
 */
using System;

namespace LanlaLor.ViewModels
{
    public class Months
    {
        public DateTime DateTime { get; set; }

        public override string ToString()
        {
            return DateTime.ToString("MMMM yyyy", App.CurrentApp.CurrentCulture);
        }
    }
}
