/*
 * Holds one homework assignment: completion state, flags, text in plain and HTML form, dates,
 * group and school names, file names and three sequences of UploadedFilesFullInfoDto.
 */
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class HomeworkDto
    {
        public long Id { get; set; }

        public bool IsCompleted { get; set; }

        /// <summary>
        /// CompleteDate, Date, EndDate and LessonDate are nullable, so each can be absent
        /// independently of IsCompleted.
        /// </summary>
        public DateTime? CompleteDate { get; set; }

        public bool IsPersonal { get; set; }
        public bool IsRequiredAnswerFile { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string TextHtml { get; set; }
        public DateTime? Date { get; set; }
        public string GroupName { get; set; }
        public string SchoolName { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? LessonDate { get; set; }
        /// <summary>
        /// Files is a List&lt;string&gt;, unlike the other sequences here, so it supports indexing
        /// and in-place changes.
        /// </summary>
        public List<string> Files { get; set; }
        public IEnumerable<UploadedFilesFullInfoDto> UploadedByClientFilesFullInfo { get; set; }

        public IEnumerable<UploadedFilesFullInfoDto> UploadedFilesFullInfo { get; set; }

        public IEnumerable<UploadedFilesFullInfoDto> VideosFullInfo { get; set; }

        public IEnumerable<string> Comments { get; set; }

    }
}
