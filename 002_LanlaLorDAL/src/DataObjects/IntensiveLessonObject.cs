/*
 * One task within an intensive: title, text, completion, a single Mark and a MarkList, date,
 * skills and two response flags.
 */
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class IntensiveLessonObject
    {
        public int TaskId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public bool IsComplete { get; set; }

        public int Mark { get; set; }

        /// <summary>
        /// Starts as an empty list, unlike Skills, which starts as null.
        /// </summary>
        public List<int> MarkList { get; set; } = new List<int>();

        public DateTime Date { get; set; }

        public List<SkillObject> Skills { get; set; }

        public bool IsNeedResponse { get; set; }

        public bool IsNeedResponseFromClient { get; set; }
    }
}
