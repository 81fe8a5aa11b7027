/*
 * Describes one exercise as a flat set of properties: author and identity, text, age and count
 * limits, permission flags, like counts through LikeDto, string collections of qualities and
 * techniques, TagDto tags and status flags. PlanUnitsExerciseDto groups these by stage inside a
 * plan.
 */
using LanlaLor.DAL.Enums;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ExerciseDto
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
        /// MinAge, MaxAge, StudentsCount, RepeatsCount and SeriesCount are nullable ints, so null
        /// stands for no value rather than 0; nothing here checks that MinAge is at most MaxAge.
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
        public LikeDto Likes { get; set; }
        /// <summary>
        /// The six quality, stage, technique and type collections are ICollection&lt;string&gt;, so
        /// they can be added to in place, while Tags is only an IEnumerable&lt;TagDto&gt;.
        /// </summary>
        public ICollection<string> PhysicalQualities { get; set; }
        public ICollection<string> PsychologicalQualities { get; set; }
        public ICollection<string> TacticalQualities { get; set; }
        public ICollection<string> Stages { get; set; }
        public ICollection<string> Techniques { get; set; }
        public ICollection<string> Types { get; set; }
        public IEnumerable<TagDto> Tags { get; set; }
        public bool IsDisplayIllustration { get; set; }
        public string AuthorName { get; set; }
        public bool CanRemove { get; set; }
        public bool CanSendOnReview { get; set; }
        public bool WaitForEvaluationNotificationSent { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsAttachedToPlan { get; set; }
        /// <summary>
        /// UsedOnStage is a nullable ExerciseStagesEnum, so null means no stage is set.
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
