/*
 * Carries one notification's id, time, title, text, main link and Html string as plain settable
 * properties.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class NotificationDto
    {
        public int Id { get; set; }
        public DateTime DateTime { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string MainLink { get; set; }
        public string Html { get; set; }
    }
}
