/*
 * Ticket selection for a meeting. It loads the ticket for the navigation Id and the current child,
 * shows a category picker when the price is zero, and passes the ticket on to the payment page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Meeting;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using DynamicData;
using Xamarin.Forms.Internals;

namespace LanlaLor.ViewModels.Meeting
{
    internal class MeetingTicketViewModel:BaseViewModel
    {
        #region ICommand

        //购买按钮
        public ICommand ConfirmCommand => MakeRelayCommand(ConfirmAction);
        #endregion

        #region property
        //会议票
        public MeetingObject MeetingTicket
        {
            get => Get<MeetingObject>();
            set => Set(value);
        }
        public LessonObject Lesson
        {
            get => Get<LessonObject>();
            set => Set(value);
        }
        //选择的票
        public TicketСategoryObject SelectedTicketСategory
        {
            get => Get<TicketСategoryObject>();
            set => Set(value);
        }
        
        public bool TicketPickerVisible
        {
            // Set to true only by LoadDataAsync, when the ticket price sum is zero.
            get => Get<bool>(false);
            set => Set(value);
        }
        #endregion
        #region Action
        //submit
        private async Task ConfirmAction(object obj)
        {
            // A zero price requires a chosen category, and its Id is copied onto the ticket;
            // without one the command does nothing. If the ticket, its Price or its Sum is null,
            // or the sum is non-zero, navigation goes ahead unchanged.
            if(MeetingTicket?.Price?.Sum==0 )
            {
                if(SelectedTicketСategory!=null)
                {
                    MeetingTicket.TicketСategoryId =
                    SelectedTicketСategory.Id;
                }
                else { return; }
            }
            await NavigateToAsync(PageNameEnum.MeetingTicketPay, NavigationModeEnum.Normal, new Dictionary<string, object>()
            {
                { "MeetingTicket" , MeetingTicket },

            });
        }
        #endregion

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                //读meetingdetail中传过来的ticket参数
                if (NavigationParams.TryGetValue("Id", out int id))
                {
                    // Requests the ticket for the current child.
                    var requestResult = await AccountDataService.GetMeetingTicket(id, (int)SettingsService.CurrentChildId, CancellationToken);
                    if (requestResult.Status == RequestStatus.Ok && requestResult.Data != null)
                    {
                        MeetingTicket = requestResult.Data;      
                        if(MeetingTicket?.Price?.Sum == 0)
                        {
                            TicketPickerVisible = true;
                        }
                        
                        // NoTickets is shown when the category list is missing or empty, but the
                        // load still counts as successful.
                        State = MeetingTicket.TicketСategories?.Count > 0 ? LoadStateEnum.Normal.ToString() : LoadStateEnum.NoTickets.ToString();

                        return true;
                       
                    }
                }
                // A missing Id, or a failed or empty response, makes the load fail.
                return false;
            });
        }
    }
}
