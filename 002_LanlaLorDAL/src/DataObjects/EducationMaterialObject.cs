/*
 * An education material entry: id, title, text, optional publishing id and date, a type, read
 * state, file path and extension, image and icon URLs, HTML content, a YouTube code, preview,
 * first slide image path, slider test state and remaining attempts, and the school type. Only
 * IconUrl notifies listeners on change; setting any other property raises no notification from
 * this type.
 */
using System;
using LanlaLor.DAL.Enums;
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataObjects
{
    public class EducationMaterialObject : ObservableProperty
    {
        private string _iconUrl;
        public int Id { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }

        public int? PublishingId { get; set; }

        public DateTime? DateTime { get; set; }
        public EducationMaterialType Type { get; set; }
        public bool IsRead { get; set; }
        public string Path { get; set; }
        public string Extension { get; set; }
        public string ImageUrl { get; set; }
        public string HtmlContent { get; set; }
        public string YoutubeCode { get; set; }
        
        public string IconUrl
        {
            get => _iconUrl;
            set
            {
                // Raises the change on every set, even when the value is the same, since there is
                // no equality check.
                _iconUrl = value;
                OnPropertyChanged(nameof(IconUrl));
            }
        }
        
        public string Preview { get; set; }
        public string FirstSlideImagePath { get; set; }
        public bool IsSliderTestAvailable { get; set; }
        public bool IsSliderTestPassed { get; set; }
        public int SliderRemainingTestAttemptsCount { get; set; }
        public int SchoolTypeId { get; set; }
        public string SchoolTypeName { get; set; }
    }
}
