/*
 * Backs the screen that shows the installed app version and offers an update command. The command
 * opens the app's store listing in the browser: one listing on iOS and the other on every other
 * platform.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace LanlaLor.ViewModels
{
    class AppUpdateViewModel : BaseViewModel
    {
        #region -- Public properties --

        public ICommand UpdateCommand => MakeRelayCommand(UpdateAction);
        public string CurrentVersion => Get(VersionTracking.CurrentVersion);

        #endregion

        #region -- Private helpers --

        private async Task UpdateAction() 
        {
            try
            {
                await Browser.OpenAsync(DeviceInfo.Platform == DevicePlatform.iOS ?
               "https://apps.apple.com/us/app/example-school-app/id0000000000" :
               "https://play.google.com/store/apps/details?id=com.example.schoolapp");
            }
            catch(Exception exception)
            {
                // Errors from opening the browser are only written to the console, so the command
                // still finishes normally.
                Console.WriteLine(exception);
            }
        }

        #endregion
    }
}
