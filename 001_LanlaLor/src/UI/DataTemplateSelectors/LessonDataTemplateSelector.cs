using LanlaLor.DAL.DataObjects;
using Xamarin.Forms;

namespace LanlaLor.UI.DataTemplateSelectors
{
    /// <summary>
    /// Picks the schedule card: LessonTemplate for a lesson, NotLessonTemplate for an event.
    /// </summary>
    public class LessonDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LessonTemplate { get; set; }
        public DataTemplate NotLessonTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
            (item as LessonObject)?.IsLesson == false ? NotLessonTemplate : LessonTemplate;
    }
}
