/*
 * A normative with name, description, unit and type, its dated chart points, and a Microcharts
 * LineChart.
 */
using System.Collections.Generic;
using Microcharts;

namespace LanlaLor.DAL.DataObjects
{
    public class NormativesObject
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Unit { get; set; }
        
        public string NormativeType { get; set; }

        public List<ChartDataSetObject> ChartDataSets { get; set; }

        /// <summary>
        /// Each instance gets its own new LineChart, while ChartDataSets starts as null.
        /// </summary>
        public LineChart NormativesChart { get; set; }  = new LineChart();
    }
}
