/*
 * Groups the exercises of one stage within a plan: the stage enum and its name, PlanId,
 * ExercisesTime, an ExerciseDto sequence and a NotFoundExercises count.
 */
using LanlaLor.DAL.Enums;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class PlanUnitsExerciseDto
    {
        public ExerciseStagesEnum Stage { get; set; }
        public string StageName { get; set; }
        public int PlanId { get; set; }
        public int ExercisesTime { get; set; }
        public IEnumerable<ExerciseDto> Exercises { get; set; }
        public int NotFoundExercises { get; set; }
    }
}
