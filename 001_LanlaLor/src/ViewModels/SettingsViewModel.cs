/*
 * Lets the user switch the app language between Russian and English from a sheet. It stores the
 * choice, reapplies it to the app and localized text, and notifies the slide menu.
 */
using LanlaLor.DAL;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    class SettingsViewModel : BaseViewModel
    {
        public ICommand ChangeLanguageCommand { get => MakeRelayCommand(ChangeLanguageAction); }

        private async Task ChangeLanguageAction(object o)
        {
            // Dismissing the sheet matches neither case, so Language stays as it was while the
            // calls below still run with it.
            switch (await ShowSheet(null, null, null, "Русский", "English"))
            {
                case "Русский":
                    Language = "ru";
                    SettingsService.CurrentLanguage = "ru";
                    break;
                case "English":
                    Language = "en";
                    SettingsService.CurrentLanguage = "en";
                    break;
            }
            // Applies the language to the app, then calls the localization extension's
            // UpdateLocale and sends UpdateSlideMenuForLanguage on the event bus.
            App.CurrentApp.SetLanguage(Language);
            TLocExtension.UpdateLocale();
            EventBus.Send(Consts.UpdateSlideMenuForLanguage);
        }
    }
}
