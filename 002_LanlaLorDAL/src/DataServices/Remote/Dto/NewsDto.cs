/*
 * Carries one news item: title, text, time with its UTC offset, the paths of the preview, main and
 * extra images, and its language.
 */
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class NewsDto
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTimeOffset DateTime { get; set; }
        public string PreviewPath { get; set; }
        public string MainImagePath { get; set; }
        public List<string> AdditionalImagesPaths { get; set; }
        public string Language { get; set; }
    }
}
