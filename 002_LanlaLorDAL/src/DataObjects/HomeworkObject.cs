/*
 * A homework item with dates as nullable DateTimeOffset values, title, text and HTML, group and
 * school names, file lists, comments and flags. IsCompleted is the only property that notifies on
 * change.
 */
using System;
using System.Collections.Generic;
using LanlaLor.DAL.DataServices.Remote.Interfaces;
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataObjects
{
    public class HomeworkObject : ObservableProperty
    {
        /// <summary>
        /// Defaults to false, so a new item reads as not completed.
        /// </summary>
        private bool _isCompleted;

        public long Id { get; set; }

        public DateTimeOffset? CompleteDate { get; set; }

        public bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                _isCompleted = value;
                // Fires on every set, even when the value does not change.
                OnPropertyChanged(nameof(IsCompleted));
            }
        }

        public bool IsPersonal { get; set; }

        public bool IsRequiredAnswerFile { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string HtmlContent { get; set; } 

        public DateTimeOffset? Date { get; set; }
        public string GroupName { get; set; }
        public string SchoolName { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public DateTimeOffset? LessonDate { get; set; }
        
        /// <summary>
        /// Files holds plain strings while the three UploadedFilesFullInfoObject lists carry fuller
        /// entries; none has an initializer, so each starts as null.
        /// </summary>
        public List<string> Files { get; set; }
        
        public List<UploadedFilesFullInfoObject> UploadedFilesFullInfo { get; set; }
        public List<UploadedFilesFullInfoObject> UploadedByClientFilesFullInfo { get; set; }
        public List<UploadedFilesFullInfoObject> VideosFullInfo { get; set; }
        
        public List<string> Comments { get; set; }

        public bool HomeworkListItemVisible { get; set; }
    }
}
