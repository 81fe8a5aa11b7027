/*
 * Lists notifications ten at a time, filtered by read status. LoadDataAsync fetches the current
 * page into Notifications. Choosing a filter from a sheet resets paging to page 1 and replaces the
 * list. LoadMoreAction fetches the next page and appends it, and sets ItemsThreshold to -1 once a
 * page comes back empty or fails. The filter reload and LoadMore share notificationsPage and
 * isBusy. Tapping a notification opens the detail page with it under the "Notification" key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DynamicData;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.DAL.Enums;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    class NotificationsViewModel : BaseViewModel
    {
        #region Commands

        public ICommand SelectedNewsCommand => MakeRelayCommand(SelectedNewsAction);

        public ICommand ShowStatusFilterCommand => MakeRelayCommand(ShowStatusFilterAction);

        public ICommand LoadMoreCommand => MakeRelayCommand(LoadMoreAction);

        #endregion

        #region Fields

        /// <summary>
        /// Page index starting at 1. LoadMore increments it and a filter change resets it.
        /// LoadDataAsync requests whatever page it currently holds.
        /// </summary>
        private int notificationsPage = 1;
        /// <summary>
        /// Page size sent with every request.
        /// </summary>
        private int count = 10;
        /// <summary>
        /// Only LoadMoreAction checks this flag. OnFilterSelected sets it too, so no append can
        /// happen while the list is being replaced.
        /// </summary>
        private bool isBusy;

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to the "All" status until the user picks another from the sheet.
        /// </summary>
        public NotificationStatusLocalized SelectedNotificationStatus { get => Get(new NotificationStatusLocalized() { Status = NotificationStatus.All, LocalizedValue = Tx.T("Enum_Notification_Status_All") }); set => Set(value); }

        /// <summary>
        /// Builds a new list on every read, so entries are matched by their LocalizedValue text,
        /// not by reference.
        /// </summary>
        public List<NotificationStatusLocalized> NotificationStatuses { get => NotificationStatusLocalized.generateStatuses(); }

        public ObservableCollection<NotificationObject> Notifications { get => Get<ObservableCollection<NotificationObject>>(); set => Set(value); }

        public int ItemsThreshold { get => Get(0); set => Set(value); }

        #endregion

        #region Command Actions

        private async Task SelectedNewsAction(object obj)
        {
            if(obj is NotificationObject notification)
            {
                await NavigateToAsync(PageNameEnum.NotificationDetail,parameters: new System.Collections.Generic.Dictionary<string, object>() { { "Notification", notification } });
            }
        }

        private async Task ShowStatusFilterAction(object b)
        {
            // The sheet shows the localized texts in the order generateStatuses returns them, and
            // gives back the chosen text.
            var selectedStatus = await ShowSheet(Tx.T("Pages_Notifications_Status_Filter_Title"), Tx.T("Dialogs_Cancel"), null, NotificationStatuses.Select(status => { return status.LocalizedValue; }).ToArray());

            // Null or the Cancel text means the sheet was dismissed, and the filter stays
            // unchanged.
            if (selectedStatus != null && selectedStatus != Tx.T("Dialogs_Cancel"))
            {
                SelectedNotificationStatus = NotificationStatuses.FirstOrDefault(s => s.LocalizedValue == selectedStatus);
                await OnFilterSelected();
            }
        }

        private async Task OnFilterSelected()
        {
            isBusy = true;
            ShowLoading();
            // Resetting to page 1 lets later LoadMore calls continue from page 2 of the new
            // filter.
            notificationsPage = 1;
            // The request uses CancellationToken.None, so it is not cancelled through the view
            // model's token.
            var notifications = await AccountDataService.GetNotifications(null, count, notificationsPage, SelectedNotificationStatus.Status, CancellationToken.None);
            if (notifications.Status == RequestStatus.Ok && notifications.Data != null)
            {
                // The list is replaced only on success. On failure the previous items stay on
                // screen.
                Notifications = new ObservableCollection<NotificationObject>(notifications.Data.ToList());
            }
            HideLoading();
            isBusy = false;
        }

        private async Task LoadMoreAction(object obj)
        {
            if(isBusy)
            {
                return;
            }
            isBusy = true;
            ShowLoading();
            // The page number goes up before the request and is not rolled back. If page 4 comes
            // back empty, notificationsPage stays at 4.
            notificationsPage++;
            var notifications = await AccountDataService.GetNotifications(null, count, notificationsPage, SelectedNotificationStatus.Status, CancellationToken.None);
            if (notifications.Status == RequestStatus.Ok && notifications.Data != null && notifications.Data.Any())
            {
                Notifications.AddRange(notifications.Data.ToList());
            }
            else
            {
                // In Xamarin.Forms, -1 is the threshold value that disables remaining-items
                // loading, so this marks the end of the list.
                ItemsThreshold = -1;
            }
            HideLoading();
            isBusy = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// State moves from "Loading" to "Normal", "Error" or "InternetConnectionError". The
        /// connection check happens before any request is made.
        /// </summary>
        public override async Task LoadDataAsync()
        {
            State = "Loading";
            if (!InternetConnectionStatus)
            {
                State = "InternetConnectionError";
                return;
            }

            var notifications = await AccountDataService.GetNotifications(null, count, notificationsPage, SelectedNotificationStatus.Status, CancellationToken.None);
            if(notifications.Status == RequestStatus.Ok && notifications.Data != null)
            {
                Notifications = new ObservableCollection<NotificationObject>(notifications.Data.ToList());
                State = "Normal";
            }
            else
            {
                State = "Error";
            }            
        }
        #endregion
    }

    public class NotificationStatusLocalized
    {
        #region Properties
        public NotificationStatus Status { get; set; }
        public string LocalizedValue { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Returns three entries in the fixed order All, Read, NotRead. Each label is looked up
        /// through Tx on every call.
        /// </summary>
        public static List<NotificationStatusLocalized> generateStatuses()
        {
            return new List<NotificationStatusLocalized>()
            {
                new NotificationStatusLocalized() { Status = NotificationStatus.All, LocalizedValue = Tx.T("Enum_Notification_Status_All") },
                new NotificationStatusLocalized() { Status = NotificationStatus.Read, LocalizedValue = Tx.T("Enum_Notification_Status_Read") },
                new NotificationStatusLocalized() { Status = NotificationStatus.NotRead, LocalizedValue = Tx.T("Enum_Notification_Status_Not_Read") },
            };
        }

        #endregion
    }
}
