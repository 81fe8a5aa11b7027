// Stands in for FluentDateTime (package FluentDateTime): the week and day helpers the schedule uses.
using System;
using System.Globalization;

namespace FluentDateTime
{
    public static class DateTimeExtensions
    {
        public static DateTime WeekEarlier(this DateTime start) => start.AddDays(-7);

        public static DateTime WeekAfter(this DateTime start) => start.AddDays(7);

        /// <summary>The first day of the week containing the date, by the current culture, at midnight.</summary>
        public static DateTime FirstDayOfWeek(this DateTime dateTime)
        {
            var difference = dateTime.DayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            return dateTime.Date.AddDays(-(difference < 0 ? difference + 7 : difference));
        }

        public static DateTime LastDayOfWeek(this DateTime dateTime) => dateTime.FirstDayOfWeek().AddDays(6);

        public static DateTime BeginningOfDay(this DateTime date) => new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0, date.Kind);

        public static DateTime EndOfDay(this DateTime date) => new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 999, date.Kind);
    }
}
