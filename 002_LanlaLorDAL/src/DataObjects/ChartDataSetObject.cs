/*
 * One chart point: a date paired with a single-precision float value.
 */
using System;

namespace LanlaLor.DAL.DataObjects
{
    public class ChartDataSetObject
    {
        public DateTime Date { get; set; }
        public float Point { get; set; }
    }
}
