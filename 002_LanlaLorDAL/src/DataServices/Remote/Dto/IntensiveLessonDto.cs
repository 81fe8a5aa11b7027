/*
 * Holds one lesson task of an intensive: id, title, text, completion state and Mark, a
 * non-nullable Date, a SkillDto sequence and two response flags; IntensiveLessonModelDto.Lessons
 * lists these.
 */
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class IntensiveLessonDto
    {
        public int TaskId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public bool IsComplete { get; set; }

        public int Mark { get; set; }

        public DateTime Date { get; set; }

        public IEnumerable<SkillDto> Skills { get; set; }

        public bool IsNeedResponse { get; set; }

        public bool IsNeedResponseFromClient { get; set; }
    }
}
