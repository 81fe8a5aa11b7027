/*
 * Holds a lesson plan together with its lesson: lesson and school details, plan id, unit ordering
 * and stages, age and size limits, property id arrays, task texts, and arrays of quality and
 * technique names. UnitsExercises nests the exercises grouped by stage.
 */
using LanlaLor.DAL.Enums;
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class LessonPlanDto
    {
        public int LessonId { get; set; }
        public string SchoolName { get; set; }
        public string GroupName { get; set; }
        public DateTime LessonDateTime { get; set; }
        public SchoolTypeEnum SchoolType { get; set; }

        public int PlanId { get; set; }
        /// <summary>
        /// UnitOrder and UnitStages are separate arrays; nothing here ties their lengths or
        /// positions together, so code that pairs them by index must check both lengths.
        /// </summary>
        public int[] UnitOrder { get; set; }
        public ExerciseStagesEnum[] UnitStages { get; set; }
        public int? MinAge { get; set; }
        public int? MaxAge { get; set; }
        public int? AverageAge { get; set; }
        public int[] PrimaryPlanProperties { get; set; }
        public int[] PlanProperties { get; set; }
        /// <summary>
        /// TrainingsTime is a nullable double, unlike the int Minutes on ExerciseDto.
        /// </summary>
        public double? TrainingsTime { get; set; }
        public int? StudentsCount { get; set; }
        public TrainingsLevelEnum? TrainingsLevel { get; set; }
        public UnitsExerciseDto UnitsExercises { get; set; }
        public string AuthorName { get; set; }
        public string DanceTasks { get; set; }
        public string TheoryTasks { get; set; }
        public string PracticeTasks { get; set; }
        public string TacticalTasks { get; set; }
        public string PhysicalTasks { get; set; }
        public string TechnicalTasks { get; set; }
        public string[] PrimaryPhysicalQualities { get; set; }
        public string[] PhysicalQualities { get; set; }
        public string[] PrimaryTechniques { get; set; }
        public string[] Techniques { get; set; }
    }
}
