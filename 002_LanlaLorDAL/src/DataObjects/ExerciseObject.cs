/*
 * An exercise record with author, image, text fields, the plan and lesson it links to, optional
 * age, student, repeat and series values, duration in minutes and display order. Permission flags
 * such as CanEdit, CanRemove, CanComment and CanLike are carried as plain values and are not
 * computed here. Quality, stage, technique and type names arrive as string collections, tags as
 * TagObject items and reactions as a LikeObject.
 */
using System.Collections.Generic;
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataObjects
{
    public class ExerciseObject
    {
        public int AuthorId { get; set; }
        public int Id { get; set; }
        public string Image { get; set; }
        public string Name { get; set; }
        public string Methodic { get; set; }
        public string Description { get; set; }
        public int PlanId { get; set; }
        public int LessonId { get; set; }
        /// <summary>
        /// Nullable, so an absent bound stays null instead of becoming zero; MinAge and MaxAge are
        /// not checked against each other.
        /// </summary>
        public int? MinAge { get; set; }
        public int? MaxAge { get; set; }
        public int? StudentsCount { get; set; }
        public int? RepeatsCount { get; set; }
        public int? SeriesCount { get; set; }
        public int Minutes { get; set; }
        public bool IsRecommended { get; set; }
        public bool CanEdit { get; set; }
        public bool CanEditPlan { get; set; }
        public bool CanEditIllustration { get; set; }
        public bool CanRecommend { get; set; }
        public int Order { get; set; }
        public LikeObject Likes { get; set; }
        /// <summary>
        /// These collections have no initializer and start as null.
        /// </summary>
        public ICollection<string> PhysicalQualities { get; set; }
        public ICollection<string> PsychologicalQualities { get; set; }
        public ICollection<string> TacticalQualities { get; set; }
        public ICollection<string> Stages { get; set; }
        public ICollection<string> Techniques { get; set; }
        public ICollection<string> Types { get; set; }
        public IEnumerable<TagObject> Tags { get; set; }
        public bool IsDisplayIllustration { get; set; }
        public string AuthorName { get; set; }
        public bool CanRemove { get; set; }
        public bool CanSendOnReview { get; set; }
        public bool WaitForEvaluationNotificationSent { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsAttachedToPlan { get; set; }
        /// <summary>
        /// Nullable ExerciseStagesEnum; null means no stage value was given.
        /// </summary>
        public ExerciseStagesEnum? UsedOnStage { get; set; }
        public int CommentsCount { get; set; }
        public int VersionsCount { get; set; }
        public bool CanComment { get; set; }
        public bool CanLike { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsRefused { get; set; }
    }
}
