/*
 * Checks whether a lesson may be moved when a drag on the schedule ends, showing an alert and
 * stopping at the first rule it breaks. A lesson is refused if it was visited, is paid, has a
 * lesson plan, or falls before a cutoff ten minutes from now.
 */
using System;
using LanlaLor.Common.Extensions;
using LanlaLor.Common.Manager.ResourceManager;
using LanlaLor.Common.Messages;
using LanlaLor.Common.Utils;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Requests.Teacher.Schedule;
using LanlaLor.UI.Cells;
using MvvmHelpers;
using Newtonsoft.Json;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MessageService = LanlaLor.Common.Messages.MessageService;
using AppActivationFormat = LanlaLor.DAL.DataObjects.AppActivationFormat;
using BroadcasterService = LanlaLor.Common.Services.BroadcasterService;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchedulePage : BasePage
    {
            /// <summary>
            /// The checks run in a fixed order, so a lesson that is both visited and paid shows
            /// only the visited message.
            /// </summary>
            private void Schedule_CellEndMovingEvent(object sender, CellEventArgs e)
        {
            var appointment = (LessonObject?) e.Appointment;
            // The cutoff is local time plus ten minutes: at 14:00 it is 14:10.
            DateTime dataTime = DateTime.Now.AddMinutes(10);
            if (appointment!.Visited) {
                UserDialogsHelperUI.ShowAlertMessage(AppResources.LessonVisitProhibited, null);
                return;
            }
            if (appointment!.IsPaid) {
                UserDialogsHelperUI.ShowAlertMessage(AppResources.LessonPaidProhibited, null);
                return;
            }
            if (appointment!.LessonPlanId != null) {
                UserDialogsHelperUI.ShowAlertMessage(AppResources.LessonPlanCreatedProhibited, null);
                return;   
            }

            // Only the work-week view also checks the lesson's current start, so there a lesson
            // starting at 14:05 cannot be moved at all.
            if (this.CurrentView == ScheduleView.WorkWeek){
                if (appointment?.StartDateTime < dataTime) {
                    UserDialogsHelperUI.ShowAlertMessage(AppResources.PriorityDateTimeEditShedullerFinishDateTime, null);
                    return;
                }              
            }
            // The comparison is strict, so a drop at exactly the cutoff passes.
            if (e.NewDateTime < dataTime) {
                UserDialogsHelperUI.ShowAlertMessage(AppResources.PriorityDateTimeEditShedullerFinishDateTime, null);
                return;
            }
        }
    }
}
