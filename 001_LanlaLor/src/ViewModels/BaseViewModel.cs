/*
 * Shared base for the app's view models. Navigation, dialogs, toasts and loading indicators are
 * requested by sending messages on the event bus. Each awaitable helper hands the message receiver
 * a TaskCompletionSource and waits until the receiver completes it. Commands are built once per
 * property and cached by property name. A cancellation token that subclasses pass to their
 * requests is cancelled on Dispose, which also drops the bus subscription made in the constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using Plugin.Connectivity;

namespace LanlaLor.ViewModels
{
    public abstract class BaseViewModel : NotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Dispose cancels this source, so requests that subclasses give CancellationToken see
        /// cancellation once the view model is disposed.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        protected CancellationToken CancellationToken => _cancellationTokenSource.Token;

        /// <summary>
        /// Holds commands keyed by the name of the property that created them.
        /// </summary>
        private readonly ConcurrentDictionary<string, ICommand> _cachedCommands =
            new ConcurrentDictionary<string, ICommand>();

        /// <summary>
        /// Subclasses read page parameters from here in LoadDataAsync; nothing in this class
        /// assigns it.
        /// </summary>
        internal Dictionary<string, object> NavigationParams;

        public BaseViewModel()
        {
            EventBus.Subscribe(this, Consts.ChangeLanguageMessage, LanguageChanged);
        }

        private void LanguageChanged()
        {
            // Raising a change for Language makes bindings re-read the current language from
            // settings.
            OnPropertyChanged("Language");
        }

        public string State
        {
            // Starts as Clear. LoadDataLayer moves it to Loading, InternetConnectionError or
            // Error, and subclasses set Normal themselves.
            get { return Get<string>("Clear"); }
            set { Set(value); }
        }

        public string Language
        {
            get => SettingsService.CurrentLanguage;
            set => Set(value);
        }

        public bool InternetConnectionStatus => CrossConnectivity.Current.IsConnected;

        /// <summary>
        /// If the routine returns true, State keeps whatever value the routine set, for example
        /// Normal. If it returns false, State ends as Error. A routine that returns true without
        /// setting State leaves it at Loading. With no connection the routine is never called.
        /// </summary>
        public async Task LoadDataLayer(Func<Task<bool>> func)
        {
            State = "Loading";
            if (!InternetConnectionStatus)
            {
                State = "InternetConnectionError";
                return;
            }
            if (await func())
            {
                return;
            }
            State = "Error";
        }

        public virtual Task LoadDataAsync() => Task.CompletedTask;


        public static async Task<T> NavigateToAsync<T>(PageNameEnum page, NavigationModeEnum mode = NavigationModeEnum.Normal, Dictionary<string, object> parameters = null)
        {
            // The destination receives this source under the key tcs. The returned task finishes
            // only after the push has completed and something has completed the source with a T.
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();

            if (parameters == null)
            {
                parameters = new Dictionary<string, object> { { "tcs", tcs } };
            }
            else
            {
                // This adds to the caller's own dictionary; Dictionary.Add throws if it already
                // holds a tcs entry.
                parameters.Add("tcs", tcs);
            }

            await NavigateToAsync(page, mode, parameters);
            return await tcs.Task;
        }


        public static async Task NavigateBackAsync(String mode = "Normal")
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // The receiver of the pop message gets the mode and a completion source, and this
            // method waits until the receiver sets it.
            var dictionary = new Dictionary<string, object>
            {
                {"mode", mode},
                {"completedTask", tcs}
            };
            EventBus.Send(
                "NavigationPopMessage",
                ("NavigationPopMessage", dictionary)
            );

            await tcs.Task;
        }

        public static async Task NavigateToAsync(
            PageNameEnum page,
            NavigationModeEnum mode = NavigationModeEnum.Normal,
            Dictionary<string, object> parameters = null, string master = null, int removePageCount = 0, int sleepDurationInMs = 0)
        {
            // The optional delay runs before the push message is built or sent.
            if (sleepDurationInMs > 0) await Task.Delay(sleepDurationInMs);
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // Page and mode travel as their enum names, while master, parameters and
            // removePageCount pass through unchanged.
            Dictionary<string, object> dictionary = new Dictionary<string, object>
            {
                {"page", page.ToString()},
                {"master", master},
                {"navigationParams", parameters},
                {"mode", mode.ToString()},
                {"completedTask", tcs},
                {"removePageCount", removePageCount}
            };
            EventBus.Send(
                "NavigationPushMessage",
                ("NavigationPushMessage", dictionary)
            );

            await tcs.Task;
        }
        public void Dispose()
        {
            // Cancels outstanding requests first, then removes every bus subscription of this
            // instance.
            _cancellationTokenSource?.Cancel();
            EventBus.Unsubscribe(this);
        }

        protected void ShowLoading(string message = null, bool useDelay = true)
        {
            if (message == null)
            {
                // When no message is given, the localized default loading text is shown.
                message = Tx.T("Pages_Login_Messages_Loading");
            }
            EventBus.Send(Consts.DialogShowLoadingMessage, message);
        }

        protected void HideLoading()
        {
            EventBus.Send(Consts.DialogHideLoadingMessage);
        }

        protected static Task ShowAlert(string title = null, string body = null, string okTxt = "Ok")
        {
            // The returned task completes when the receiver of the message calls OnCompleted.
            var tcs = new TaskCompletionSource<bool>();
            EventBus.Send(
                Consts.DialogAlertMessage,
                new DialogAlertInfo
                {
                    Title = title,
                    Message = body,
                    Cancel = okTxt,
                    OnCompleted = () => { tcs.SetResult(true); }
                }
            );
            return tcs.Task;
        }

        protected static Task<string> ShowSheet(string title, string cancel, string destruction,
            params string[] items)
        {
            // The task resolves with the string the receiver passes to OnCompleted.
            var tcs = new TaskCompletionSource<string>();
            EventBus.Send(
                Consts.DialogSheetMessage,
                new DialogSheetInfo
                {
                    Title = title,
                    Cancel = cancel,
                    Destruction = destruction,
                    Items = items,
                    OnCompleted = (s) => { tcs.SetResult(s); }
                }
            );
            return tcs.Task;
        }

        protected static Task<bool> ShowQuestion(string title = null, string body = null, string questionTxt = null,
            string cancelTxt = null)
        {
            // The task resolves with the boolean the receiver passes back, which callers treat as
            // the yes answer.
            var tcs = new TaskCompletionSource<bool>();
            EventBus.Send(
                Consts.DialogQuestionMessage,
                new DialogQuestionInfo
                {
                    Title = title,
                    Question = body,
                    Positive = questionTxt,
                    Negative = cancelTxt,
                    OnCompleted = (b) => { tcs.SetResult(b); }
                }
            );
            return tcs.Task;
        }

        protected static Task<string> ShowEntryAlert(
            string title,
            string message,
            string cancel,
            string ok,
            string placeholder,
            InputType inputType)
        {
            // OnCancelled resolves the task with null, so callers tell a cancel apart from entered
            // text by checking for null.
            var tcs = new TaskCompletionSource<string>();
            EventBus.Send(
                Consts.DialogEntryMessage,
                new DialogEntryInfo
                {
                    Title = title,
                    Message = message,
                    Cancel = cancel,
                    Ok = ok,
                    Placeholder = placeholder,
                    InputType = inputType,
                    OnCompleted = (s) => { tcs.SetResult(s); },
                    OnCancelled = () => { tcs.SetResult(null); }
                }
            );
            return tcs.Task;
        }


        /// <summary>
        /// The toast is only sent as a message, and nothing is awaited.
        /// </summary>
        protected static void ShowToast(string text, bool isLongTime = false, bool isCenter = false)
        {
            EventBus.Send(
                Consts.DialogToastMessage,
                new DialogToastInfo { Text = text, IsCenter = isCenter, IsLongTime = isLongTime }
            );
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so an expression-bodied command
        /// property gets one instance however often it is read. The action and canExecute are used
        /// only on the first read.
        /// </summary>
        protected ICommand MakeRelayCommand(Func<Task> commandAction, Func<bool> canExecute = null,
            [CallerMemberName] string propertyName = null)
        {
            return GetCommand(propertyName) ?? SaveCommand(new RelayCommand(commandAction, canExecute), propertyName);
        }

        /// <summary>
        /// Same as the overload above, for actions that take the command parameter.
        /// </summary>
        protected ICommand MakeRelayCommand(Func<object, Task> commandAction, Func<bool> canExecute = null,
            [CallerMemberName] string propertyName = null)
        {
            return GetCommand(propertyName) ?? SaveCommand(new RelayCommand(commandAction, canExecute), propertyName);
        }

        private ICommand SaveCommand(ICommand command, string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (!_cachedCommands.ContainsKey(propertyName))
            {
                _cachedCommands.TryAdd(propertyName, command);
            }

            // Returns the command that was passed in, whether or not it was stored.
            return command;
        }

        private ICommand GetCommand(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // A missing key yields null, which makes the ?? in MakeRelayCommand create and save a
            // new command.
            _cachedCommands.TryGetValue(propertyName, out var result);
            return result;
        }
    }
}
