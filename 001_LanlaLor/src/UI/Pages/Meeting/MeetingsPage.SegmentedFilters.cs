/*
 * Builds a meetings page whose lists and filters depend on the signed-in role. Non-students first
 * load their children (including themselves) as buttons. Teachers get one grouped list with a
 * meeting-type segment. Everyone else gets three segmented list views: staff meetings, own
 * consultations, and consultation groups, each bound to a view-model collection.
 * FilterSegmentControl is shared among these. Its selection is routed to a different view-model
 * filter depending on which segment currently holds its list view. Tapping an item moves it to
 * that segment and copies that segment's filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanlaLor.DAL.BL.BaseManagers.BaseManager;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Meeting;
using LanlaLor.DAL.Enums;
using LanlaLor.Helpers;
using LanlaLor.PopUps;
using LanlaLor.UI.Controls.Meeting;
using LanlaLor.ViewModels;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Meeting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetingsPage : BasePage
    {
        /// <summary>
        /// Filled only for non-students; for students it stays null, and a null Count compared with
        /// 2 is false, so the 235-width branches are skipped.
        /// </summary>
        private IList<StudentRef> _currentChildren;

        public MeetingsPage()
        {
            InitializeComponent();

            // iOS starts with 120-wide segments; OnAppearingAsync may widen them to 235 later.
            if (Device.RuntimePlatform == Device.iOS)
            {
                FilterSegmentControl.SegmentWidth = 120;
                ConsultationGroupsSegment.SegmentWidth = 120;
                MyConsultationGroupsSegment.SegmentWidth = 120;
            }

            viewModel = new MeetingsViewModel();
        }

        #region Methods

        public override async void OnAppearingAsync()
        {
            if (SettingsHelper.GetRole() != UserType.Student)
            {
                await ((MeetingsViewModel)viewModel).FetchStudents();

                _currentChildren = ((MeetingsViewModel)viewModel).ChildrenIncludingMe;
                // With fewer than two entries (for example, only the user), all three segment
                // controls are widened to 235.
                if (_currentChildren?.Count < 2)
                {
                    FilterSegmentControl.SegmentWidth = 235;
                    ConsultationGroupsSegment.SegmentWidth = 235;
                    MyConsultationGroupsSegment.SegmentWidth = 235;
                }

                ChildrenButtons.ItemsSource = _currentChildren;
            }

            // Teachers use the single grouped list and meeting-type segment; all other roles get
            // the three segmented list views below.
            if (SettingsHelper.GetRole() == UserType.Teacher)
            {
                GroupsParentsListView.IsVisible = true;
                MeetingTypesSegment.IsVisible = true;

                await Task.WhenAll(((MeetingsViewModel)viewModel).RefreshData());

                GroupsParentsListView.ItemsSource = ((MeetingsViewModel)viewModel).Meetings;

                // The loading indicator is hidden here only for teachers; the other branch leaves
                // it as it is.
                loading.IsVisible = false;

                EmptyMessage();
            }
            else
            {
                EventsSegment.ListView.ItemsSource = ((MeetingsViewModel)viewModel).StaffMeetings;

                // Each list view is set up the same way: a bottom offset from the pager, rows,
                // group height and empty-label height, then infinite scroll, filter-segment
                // visibility, a matched width and an empty-data check.
                EventsSegment.SetBottomOffset(BasePager, Rows.Count, GroupsHeight.Height, EmptyMessageLabel.Height);

                EventsSegment.CreateInfiniteScroll(EmptyMessageLabel, EventsSegment);

                EventsSegment.SetFilterSegmentsBothWaysVisibility(Rows.Count,
                EventsSegment.Filters, new SegmentedControl[2] { StatusSegmentTeacher, FilterSegmentControl }, new int[2] { 487, 267 });

                // Copies the rendered Width, not WidthRequest, of the filter control, so the
                // status segment matches its current on-screen size.
                StatusSegmentTeacher.WidthRequest = FilterSegmentControl.Width;

                EventsSegment.HasNoData();

                MyConsultationGroupsSegment.ListView.ItemsSource = ((MeetingsViewModel)viewModel).MeetingsOrAppointmentsFilteredByCurrentChild;

                MyConsultationGroupsSegment.SetBottomOffset(BasePager, Rows.Count, GroupsHeight.Height, EmptyMessageLabel.Height);

                MyConsultationGroupsSegment.SetFilterSegmentsBothWaysVisibility(Rows.Count,
                MyConsultationGroupsSegment.Filters, new SegmentedControl[2] { ConsultationFilterSegment, FilterSegmentControl }, new int[2] { 487, 180 });

                ConsultationFilterSegment.WidthRequest = FilterSegmentControl.Width;

                MyConsultationGroupsSegment.HasNoData();
                MyConsultationGroupsSegment.CreateInfiniteScroll(EmptyMessageLabel, MyConsultationGroupsSegment);

                ConsultationGroupsSegment.ListView.ItemsSource = ((MeetingsViewModel)viewModel).Meetings;

                ConsultationGroupsSegment.SetBottomOffset(BasePager, Rows.Count, GroupsHeight.Height, EmptyMessageLabel.Height);

                ConsultationGroupsSegment.SetFilterSegmentsBothWaysVisibility(Rows.Count,
                ConsultationGroupsSegment.Filters, new SegmentedControl[2] { GroupFilterSegment, FilterSegmentControl }, new int[2] { 490, 180 });

                GroupFilterSegment.WidthRequest = FilterSegmentControl.Width;

                ConsultationGroupsSegment.HasNoData();
            }
        }

        /// <summary>
        /// Detaches the list view from the given segment, resets widths, shows the list's empty
        /// view and reloads meetings through the view-model command.
        /// </summary>
        private void RemoveSegments(SegmentedControl sh, ListViewWithInfiniteScroll lv, int diff)
        {
            sh.RemoveListView();
            FilterSegmentControl.SegmentWidth = 160;

            ReSetWidthRequest(sh);

            lv.EmptyView.IsVisible = true;
            ((MeetingsViewModel)viewModel).LoadMeetingsCommand.Execute(null);
        }

        /// <summary>
        /// With fewer than two children, the filter widths are first forced to 235; the given
        /// segment then takes FilterSegmentControl's current rendered width.
        /// </summary>
        public void ReSetWidthRequest(SegmentedControl segment)
        {
            if (_currentChildren?.Count < 2)
            {
                FilterSegmentControl.SegmentWidth = 235;
                ConsultationFilterSegment.WidthRequest = 235;
                GroupFilterSegment.WidthRequest = 235;
            }
            segment.WidthRequest = FilterSegmentControl.Width;
        }

        /// <summary>
        /// Reloads the view model's data when the base page signals the end of a refresh.
        /// </summary>
        public override async void OnEndRefresh()
        {
            await ((MeetingsViewModel)viewModel).RefreshData();
        }

        private async void FilterSegmentControl_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            // An OldValue of -1 means no segment was selected before, so that change is ignored
            // and no filter is touched.
            if (e.OldValue == -1)
                return;

            BaseManager.IsClosureActivated = false;

            // For teachers, index 0 hides meetings where all students have responded, and index 1
            // shows all.
            if (SettingsHelper.GetRole() == UserType.Teacher)
            {
                ((MeetingsViewModel)viewModel).MeetingsFilter = e.NewValue == 0 ? MeetingFilter.HideWhereAllStudentsHaveResponded : MeetingFilter.ShowAll;

                if(GroupsParentsListView.ItemsSource != null)
                {
                    List<MeetingWithAppointmentsObject> tempList = (List<MeetingWithAppointmentsObject>)GroupsParentsListView.ItemsSource;

                    // FindIndex returns -1 when nothing is expanded; otherwise that item is
                    // collapsed before rebinding.
                    int index = tempList.FindIndex(me => me.IsExpanded);
                    if (index >= 0)
                        tempList[index].IsExpanded = false;

                    // Clearing ItemsSource first forces the list to rebind even if Meetings is the
                    // same collection object.
                    GroupsParentsListView.ItemsSource = null;

                    GroupsParentsListView.ItemsSource = ((MeetingsViewModel)viewModel).Meetings;

                    GroupsParentsListView.ScrollTo(index, 0, ScrollToPosition.Start, false);
                }
            }
            else
            {
                loading.IsVisible = true;

                // The target filter depends on the active tab or the list view the shared control
                // holds. Index 0 on consultation groups gives Availables and index 1 gives
                // MyAppointments; on own consultations, 0 gives MyAppointments and 1 gives
                // AcceptedAppointments; otherwise, 0 shows all staff meetings and 1 shows only
                // meetings the user was invited to.
                if (CheckTab(ConsultationGroupsSegment) || FilterSegmentControl.ListView == ConsultationGroupsSegment.ListView)
                    ((MeetingsViewModel)viewModel).GroupStatus = e.NewValue == 0 ? AppointmentType.Availables : AppointmentType.MyAppointments;

                else if (CheckTab(MyConsultationGroupsSegment) || FilterSegmentControl.ListView == MyConsultationGroupsSegment.ListView)
                    ((MeetingsViewModel)viewModel).AppFilter = e.NewValue == 0 ? AppointmentFilter.MyAppointments : AppointmentFilter.AcceptedAppointments;

                else
                    ((MeetingsViewModel)viewModel).StaffMeetingsFilter = e.NewValue == 0 ? MeetingFilter.ShowAll : MeetingFilter.OnlyTheMeetingsIWasInvitedTo;

                // Students get all three segment widths re-applied after each filter change.
                if (SettingsHelper.GetRole() == UserType.Student)
                {
                    ReSetWidthRequest(EventsSegment);
                    ReSetWidthRequest(MyConsultationGroupsSegment);
                    ReSetWidthRequest(ConsultationGroupsSegment);
                }
            }
        }

        /// <summary>
        /// Index 0 filters meetings by parents and index 1 by teachers.
        /// </summary>
        private async void MeetingTypesSegment_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            if (e.OldValue == -1)
                return;

            ((MeetingsViewModel)viewModel).UserFilter = e.NewValue == 0 ? UserType.Parent : UserType.Teacher;
        }

        /// <summary>
        /// Any tap on a group segment item re-fetches all view-model data.
        /// </summary>
        private async void GroupTappedEvent(object sender, SfSegmentItem e)
        {
            await ((MeetingsViewModel)viewModel).RefreshData();
        }

        /// <summary>
        /// Walks from the tapped element's sibling up to its containing list view.
        /// </summary>
        private void MyMeeting_Tapped(object sender, TappedEventArgs e)
        {
            SegmentedViewManager((BaseListView)GetSiblingElement(e).Parent);
        }

        /// <summary>
        /// The list view's parent is looked up by position in AllSegments(). Positions 0 and 1
        /// select filter 0 at width 160, position 3 selects filter 1 at width 120, and position 2
        /// only detaches. In every case, the shared control then takes that segment's Filters.
        /// </summary>
        void SegmentedViewManager(BaseListView view)
        {
            FilterSegmentControl.RemoveListView();

            switch (Array.IndexOf(AllSegments(), view.Parent))
            {
                case 0:

                    FilterSegmentControl.SelectedIndex = 0;
                    EventsSegment.AddListView();
                    FilterSegmentControl.SegmentWidth = 160;
                    ReSetWidthRequest(EventsSegment);

                    break;
                case 1:

                    FilterSegmentControl.SelectedIndex = 0;
                    ConsultationGroupsSegment.AddListView();
                    FilterSegmentControl.SegmentWidth = 160;
                    ReSetWidthRequest(ConsultationGroupsSegment);

                    break;
                case 2:

                    break;
                case 3:

                    FilterSegmentControl.SelectedIndex = 1;
                    MyConsultationGroupsSegment.AddListView();
                    FilterSegmentControl.SegmentWidth = 120;
                    ReSetWidthRequest(MyConsultationGroupsSegment);

                    break;
                default:
                    break;
            }
            FilterSegmentControl.Filters = ((SegmentedControl)view.Parent).Filters;
        }
        #endregion 
    }
}
