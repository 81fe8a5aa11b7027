/*
 * Holds one education material record with no behaviour: identity, text and HTML content, an
 * EducationMaterialType, read state, slider test state and school type.
 */
using LanlaLor.DAL.Enums;
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class EducationMaterialDto
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// PublishingId and DateTime are nullable, so null means no value was supplied, which is
        /// distinct from 0 or a real time.
        /// </summary>
        public int? PublishingId { get; set; }
        public DateTime? DateTime { get; set; }
        public bool IsRead { get; set; }
        public string Path { get; set; }
        public EducationMaterialType Type { get; set; }
        public string HtmlContent { get; set; }
        public string Preview { get; set; }
        public string FirstSlideImagePath { get; set; }
        public bool IsSliderTestAvailable { get; set; }
        public bool IsSliderTestPassed { get; set; }
        /// <summary>
        /// SliderRemainingTestAttemptsCount is a plain int with no range check, so it keeps 0 or
        /// negative values exactly as set.
        /// </summary>
        public int SliderRemainingTestAttemptsCount { get; set; }
        public int SchoolTypeId { get; set; }
        public string SchoolTypeName { get; set; }
    }
}
