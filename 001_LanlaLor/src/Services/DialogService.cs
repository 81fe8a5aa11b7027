using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using LanlaLor.Helpers;
using Xamarin.Forms;

namespace LanlaLor.Services
{
    /// <summary>
    /// Answers the dialog messages of the view models: alerts, sheets, questions and prompts through
    /// the main page; loading and toasts, which have no Forms API, go to Print (loading is
    /// also kept in Loading). Every waiting caller is completed exactly once, also when the page fails.
    /// </summary>
    public static class DialogService
    {
        /// <summary>Text of the loading indicator being shown; null when hidden.</summary>
        public static string Loading { get; set; }

        /// <summary>Where loading and toast lines go; the platform's head may show them on its screen.</summary>
        public static Action<string> Print { get; set; } = Console.WriteLine;

        private static Page MainPage => Application.Current?.MainPage;

        public static void Init(Application app)
        {
            // One handler per message: a later Init (a new App) replaces the earlier one.
            const EventBus.EventType ui = EventBus.EventType.SingleForMessage | EventBus.EventType.OnMainThread;
            const EventBus.EventType now = EventBus.EventType.SingleForMessage;

            EventBus.Subscribe<DialogAlertInfo>(app, Consts.DialogAlertMessage, async info =>
            {
                await Answer(() => MainPage.DisplayAlert(info.Title, info.Message, info.Cancel));
                info.OnCompleted?.Invoke();
            }, ui);

            EventBus.Subscribe<DialogSheetInfo>(app, Consts.DialogSheetMessage, async info =>
            {
                string result = null;
                await Answer(async () => result = await MainPage.DisplayActionSheet(info.Title, info.Cancel, info.Destruction, info.Items ?? new string[0]));
                info.OnCompleted?.Invoke(result);
            }, ui);

            EventBus.Subscribe<DialogQuestionInfo>(app, Consts.DialogQuestionMessage, async info =>
            {
                var result = false;
                await Answer(async () => result = await MainPage.DisplayAlert(info.Title, info.Question, info.Positive, info.Negative));
                info.OnCompleted?.Invoke(result);
            }, ui);

            EventBus.Subscribe<DialogEntryInfo>(app, Consts.DialogEntryMessage, async info =>
            {
                string result = null;
                await Answer(async () => result = await MainPage.DisplayPromptAsync(info.Title, info.Message, info.Ok, info.Cancel,
                    info.Placeholder, keyboard: info.InputType == InputType.NumericPassword ? Keyboard.Numeric : Keyboard.Default));
                if (result == null) info.OnCancelled?.Invoke();
                else info.OnCompleted?.Invoke(result);
            }, ui);

            EventBus.Subscribe<string>(app, Consts.DialogShowLoadingMessage, text =>
            {
                Loading = text ?? string.Empty;
                Print($"loading: {Loading}");
            }, now);

            EventBus.Subscribe(app, Consts.DialogHideLoadingMessage, () =>
            {
                if (Loading == null) return;
                Loading = null;
                Print("loading: done");
            }, now);

            EventBus.Subscribe<DialogToastInfo>(app, Consts.DialogToastMessage, info =>
            {
                Print($"toast: {info.Text}");
            }, now);
        }

        /// <summary>
        /// Runs the page dialog; a failure is printed and the caller gets the default answer.
        /// </summary>
        private static async Task Answer(Func<Task> dialog)
        {
            try
            {
                await dialog();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}
