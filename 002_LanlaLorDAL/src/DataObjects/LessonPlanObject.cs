/*
 * A lesson plan tied to a lesson: school, group, lesson time, school type and plan id, unit order
 * and stages as arrays, age and student values, training time and level, unit exercises, author,
 * task texts per area, and primary and general quality and technique lists.
 */
using System;
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataObjects
{
    public class LessonPlanObject
    {
        public int LessonId { get; set; }
        public string SchoolName { get; set; }
        public string GroupName { get; set; }
        public DateTime LessonDateTime { get; set; }
        public SchoolTypeEnum SchoolType { get; set; }
        public int PlanId { get; set; }
        /// <summary>
        /// UnitOrder and UnitStages are separate arrays; nothing here keeps their lengths equal or
        /// pairs their entries.
        /// </summary>
        public int[] UnitOrder { get; set; }
        public ExerciseStagesEnum[] UnitStages { get; set; }
        public int? MinAge { get; set; }
        public int? MaxAge { get; set; }
        public int? AverageAge { get; set; }
        public int[] PrimaryPlanProperties { get; set; }
        public int[] PlanProperties { get; set; }
        /// <summary>
        /// Nullable double, so a missing time stays null rather than zero.
        /// </summary>
        public double? TrainingsTime { get; set; }
        public int? StudentsCount { get; set; }
        public TrainingsLevelEnum? TrainingsLevel { get; set; }
        public UnitsExerciseObject UnitsExercises { get; set; }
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
