/*
 * Describes a lesson's exercise plan: arrays of unit order and unit stages, the plan units, edit
 * and template flags, and the school type and lesson it belongs to.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class UnitsExerciseObject
    {
        public int Id { get; set; }
        public bool CanEdit { get; set; }
        public int[] UnitOrder { get; set; }
        public Enums.ExerciseStagesEnum[] UnitStages { get; set; }
        public IEnumerable<PlanUnitsExerciseObject> PlanUnitsExercises { get; set; }
        public bool IsTemplatePlan { get; set; }
        public int SchoolTypeId { get; set; }
		public int LessonId { get; set; }
	}
}
