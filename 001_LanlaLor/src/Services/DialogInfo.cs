/*
 * Plain settable data classes that a view model fills in and publishes through EventBus.
 * DialogService reads their texts to show the matching page dialog, then passes the outcome to the
 * callback, except for toasts, which have no callback.
 */
using System;
using Acr.UserDialogs;

namespace LanlaLor.Services
{
    /// <summary>
    /// Payloads of the Consts.Dialog*Message messages; DialogService answers each through its
    /// callback exactly once.
    /// </summary>
    public class DialogAlertInfo
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Cancel { get; set; }
        public Action OnCompleted { get; set; }
    }

    public class DialogSheetInfo
    {
        public string Title { get; set; }
        public string Cancel { get; set; }
        public string Destruction { get; set; }
        public string[] Items { get; set; }
        /// <summary>
        /// Null Items is shown as an empty list of choices; the callback gets the chosen text, or
        /// null when showing the sheet throws.
        /// </summary>
        public Action<string> OnCompleted { get; set; }
    }

    public class DialogQuestionInfo
    {
        public string Title { get; set; }
        public string Question { get; set; }
        public string Positive { get; set; }
        public string Negative { get; set; }
        /// <summary>
        /// Gets false when the alert throws, because DialogService starts the result at false.
        /// </summary>
        public Action<bool> OnCompleted { get; set; }
    }

    public class DialogEntryInfo
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Cancel { get; set; }
        public string Ok { get; set; }
        public string Placeholder { get; set; }
        /// <summary>
        /// DialogService only checks this for NumericPassword, which selects the numeric keyboard;
        /// any other value gets the default keyboard.
        /// </summary>
        public InputType InputType { get; set; }
        public Action<string> OnCompleted { get; set; }
        /// <summary>
        /// Called instead of OnCompleted whenever the prompt result is null, which also happens
        /// when the prompt throws.
        /// </summary>
        public Action OnCancelled { get; set; }
    }

    public class DialogToastInfo
    {
        public string Text { get; set; }
        public bool IsCenter { get; set; }
        public bool IsLongTime { get; set; }
    }
}
