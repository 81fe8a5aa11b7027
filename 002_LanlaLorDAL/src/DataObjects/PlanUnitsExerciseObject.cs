/*
 * The exercises of one plan stage: stage value and name, plan id, total exercise time, the
 * exercises, and a count of exercises not found.
 */
using System.Collections.Generic;
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataObjects
{
    public class PlanUnitsExerciseObject
    {
        public ExerciseStagesEnum Stage { get; set; }
        public string StageName { get; set; }
        public int PlanId { get; set; }
        public int ExercisesTime { get; set; }
        public IEnumerable<ExerciseObject> Exercises { get; set; }
        public int NotFoundExercises { get; set; }
    }
}
