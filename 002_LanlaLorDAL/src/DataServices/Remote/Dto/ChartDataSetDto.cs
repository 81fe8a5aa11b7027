/*
 * A single chart point that pairs a date with a float value.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ChartDataSetDto
    {
        public DateTime Date { get; set; }

        public float Point { get; set; }
    }
}
