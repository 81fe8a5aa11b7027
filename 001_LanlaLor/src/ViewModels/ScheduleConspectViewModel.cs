using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using Rg.Plugins.Popup.Services;

namespace LanlaLor.ViewModels
{
    /// <summary>
    /// Popup view model offering actions for one lesson.
    /// </summary>
    class ScheduleConspectViewModel : BaseViewModel
    {
        public ScheduleConspectViewModel(LessonObject selectedLesson)
        {
            SelectedLesson = selectedLesson;
        }
        
        /// <summary>
        /// Текущий выбранный урок, в случае прехода в доп страницы
        /// </summary>
        public LessonObject SelectedLesson
        {
            get 
            {
                return Get<LessonObject>();
            }
            set 
            { 
                Set(value); 
            }
        }

        /// <summary>
        /// Открыть страницу с записью ребенка на сбор
        /// </summary>
        public ICommand MeetingSignUpCommand => MakeRelayCommand(MeetingSignUpAction);

        /// <summary>
        /// Обработать нажатие на кнопку Выдача пропуска
        /// </summary>
        public ICommand MeetingTicketCommand => MakeRelayCommand(MeetingTicketAction);

        /// <summary>
        /// Закрыть дополнительную страницу
        /// </summary>
        public ICommand ClosePageCommand => MakeRelayCommand(ClosePageAction);

        /// <summary>
        /// Обработать нажатие на Запись на сбор
        /// </summary>
        /// <param name="obj"></param>
        private async Task MeetingSignUpAction(object obj)
        {
            if (SelectedLesson != null)
            {
                // The popup is closed and the target page opened at the same time; both must
                // finish before the command completes.
                await Task.WhenAll(
                    PopupNavigation.Instance.PopAsync(),
                    NavigateToAsync(PageNameEnum.MeetingSignUp, NavigationModeEnum.Normal, new Dictionary<string, object>() { { "Id", SelectedLesson.Id } })
                );
            }
        }

        /// <summary>
        /// Обработать нажатие Выдача пропуска
        /// </summary>
        /// <param name="obj"></param>
        private async Task MeetingTicketAction(object obj)
        {
            if (SelectedLesson != null)
            {
                await Task.WhenAll(
                    PopupNavigation.Instance.PopAsync(),
                    NavigateToAsync(PageNameEnum.MeetingTicket, NavigationModeEnum.Normal, new Dictionary<string, object>() { { "Id", SelectedLesson.Id } })
                );
            }
        }

        /// <summary>
        /// Обработать нажатие на закрыть страницу
        /// </summary>
        /// <returns></returns>
        private async Task ClosePageAction()
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
