/*
 * Static wrapper over the cross-platform settings store that persists login credentials, auth and
 * push tokens, language, cached lessons and notification counters. Each property reads and writes
 * the store through typed helpers that use the property name as the storage key. Logout
 * unregisters the push token on the server and then clears the session values.
 */
using LanlaLor.DAL;
using Plugin.Settings;
using System;
using System.Runtime.CompilerServices;

namespace LanlaLor.Services
{
    public static class SettingsService
    {
        /// <summary>
        /// The storage key is the property name taken through nameof, so renaming a property leaves
        /// earlier saved values unreadable under the new name.
        /// </summary>
        public static string Login
        {
            get { return GetString(propertyName: nameof(Login)); }
            set { SetString(value, nameof(Login)); }
        }
        public static string Password
        {
            get { return GetString(propertyName: nameof(Password)); }
            set { SetString(value, nameof(Password)); }
        }
        public static string AuthorizeToken
        {
            get { return GetString(propertyName: nameof(AuthorizeToken)); }
            set { SetString(value, nameof(AuthorizeToken)); }
        }
        public static string FirebaseToken
        {
            get { return GetString(propertyName: nameof(FirebaseToken)); }
            set { SetString(value, nameof(FirebaseToken)); }
        }
        /// <summary>
        /// Reads DateTime.MinValue, the default, when nothing has been stored.
        /// </summary>
        public static DateTime AuthorizeTokenExpiredDate
        {
            get { return GetDateTime(propertyName: nameof(AuthorizeTokenExpiredDate)); }
            set { SetDateTime(value, nameof(AuthorizeTokenExpiredDate)); }
        }
        public static string CurrentLanguage
        {
            // Unlike the other string settings, an unset language reads as an empty string rather
            // than null.
            get { return GetString(string.Empty, nameof(CurrentLanguage)); }
            set { SetString(value, nameof(CurrentLanguage)); }
        }
        public static string LessonsJson
        {
            get { return GetString(propertyName: nameof(LessonsJson)); }
            set { SetString(value, nameof(LessonsJson)); }
        }
        /// <summary>
        /// Reads 0 when unset; Logout also writes 0 back.
        /// </summary>
        public static long CurrentChildId
        {
            get { return GetLong(propertyName: nameof(CurrentChildId)); }
            set { SetLong(value, nameof(CurrentChildId)); }
        }
        /// <summary>
        /// Unset flags read as false.
        /// </summary>
        public static bool IsSelectionOpened
        {
            get { return GetBool(propertyName: nameof(IsSelectionOpened)); }
            set { SetBool(value, nameof(IsSelectionOpened)); }
        }
        public static bool IsUsingLatestVersion
        {
            get { return GetBool(propertyName: nameof(IsUsingLatestVersion)); }
            set { SetBool(value, nameof(IsUsingLatestVersion)); }
        }
        public static DateTime LastHomeworkCountUpdateTime
        {
            get { return GetDateTime(propertyName: nameof(LastHomeworkCountUpdateTime)); }
            set { SetDateTime(value, nameof(LastHomeworkCountUpdateTime)); }
        }
        public static DateTime LastEducationCountUpdateTime
        {
            get { return GetDateTime(propertyName: nameof(LastEducationCountUpdateTime)); }
            set { SetDateTime(value, nameof(LastEducationCountUpdateTime)); }
        }
        /// <summary>
        /// Unset counters read as 0.
        /// </summary>
        public static int LastHomeworkCount
        {
            get { return GetInt(propertyName: nameof(LastHomeworkCount)); }
            set { SetInt(value, nameof(LastHomeworkCount)); }
        }
        public static int LastEducationCount
        {
            get { return GetInt(propertyName: nameof(LastEducationCount)); }
            set { SetInt(value, nameof(LastEducationCount)); }
        }
        public static int LastMeetingCount
        {
            get { return GetInt(propertyName: nameof(LastMeetingCount)); }
            set { SetInt(value, nameof(LastMeetingCount)); }
        }
        /// <summary>
        /// When propertyName is omitted, CallerMemberName fills in the calling member's name, which
        /// becomes the key; the properties here pass the name explicitly.
        /// </summary>
        public static DateTime GetDateTime(DateTime defaultValue = default(DateTime), [CallerMemberName] string propertyName = null)
        {
            return CrossSettings.Current.GetValueOrDefault(propertyName, defaultValue);
        }
        public static void SetDateTime(DateTime value, [CallerMemberName] string propertyName = null)
        {
            CrossSettings.Current.AddOrUpdateValue(propertyName, value);
        }
        public static long GetLong(long defaultValue = default(long), [CallerMemberName] string propertyName = null)
        {
            return CrossSettings.Current.GetValueOrDefault(propertyName, defaultValue);
        }
        public static void SetLong(long value, [CallerMemberName] string propertyName = null)
        {
            CrossSettings.Current.AddOrUpdateValue(propertyName, value);
        }
        /// <summary>
        /// defaultValue is returned when the store has no value for the key.
        /// </summary>
        public static string GetString(string defaultValue = null, [CallerMemberName] string propertyName = null)
        {
            return CrossSettings.Current.GetValueOrDefault(propertyName, defaultValue);
        }
        public static void SetString(string value, [CallerMemberName] string propertyName = null)
        {
            CrossSettings.Current.AddOrUpdateValue(propertyName, value);
        }
        public static void SetBool(bool value, [CallerMemberName] string propertyName = null)
        {
            CrossSettings.Current.AddOrUpdateValue(propertyName, value);
        }
        public static bool GetBool(bool defaultValue = false, [CallerMemberName] string propertyName = null)
        {
            return CrossSettings.Current.GetValueOrDefault(propertyName, defaultValue);
        }
        public static void SetInt(int value, [CallerMemberName] string propertyName = null)
        {
            CrossSettings.Current.AddOrUpdateValue(propertyName, value);
        }
        public static int GetInt(int defaultValue = default(int), [CallerMemberName] string propertyName = null)
        {
            return CrossSettings.Current.GetValueOrDefault(propertyName, defaultValue);
        }
        /// <summary>
        /// Being async void, this cannot be awaited by callers: they regain control at the first
        /// await, before any setting below is reset. An exception from the server call stops the
        /// resets from running.
        /// </summary>
        public static async void Logout()
        {
            // The token is sent for deletion before FirebaseToken is cleared, since clearing it
            // first would lose the value to delete.
            await DataService.AccountDataService.DeleteFirebaseToken(FirebaseToken);

            // CurrentLanguage, IsSelectionOpened, IsUsingLatestVersion and the three count values
            // are not reset here.
            CurrentChildId = 0;
            AuthorizeToken = null;
            AuthorizeTokenExpiredDate = DateTime.MinValue;
            FirebaseToken = null;
            LessonsJson = null;
            Login = null;
            Password = null;
            // Here default is DateTime.MinValue, which matches the unset reading, so these
            // timestamps read the same as if they had never been set.
            LastHomeworkCountUpdateTime = default;
            LastEducationCountUpdateTime = default;
        }
    }
}
