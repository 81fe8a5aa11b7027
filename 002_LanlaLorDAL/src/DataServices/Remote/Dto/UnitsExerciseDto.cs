/*
 * Holds a plan's exercises by stage: unit order and stage arrays, a PlanUnitsExerciseDto sequence,
 * edit and template flags, and school type and lesson ids; LessonPlanDto.UnitsExercises carries
 * it.
 */
using LanlaLor.DAL.Enums;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class UnitsExerciseDto
    {
        public int Id { get; set; }
        public bool CanEdit { get; set; }
        public int[] UnitOrder { get; set; }
        public ExerciseStagesEnum[] UnitStages { get; set; }
        public IEnumerable<PlanUnitsExerciseDto> PlanUnitsExercises { get; set; }
        public bool IsTemplatePlan { get; set; }
        public int SchoolTypeId { get; set; }
        public int LessonId { get; set; }
    }
}
