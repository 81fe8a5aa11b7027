/*
 * Covers signing in and what follows it: the child's card and the menu, switching children,
 * refused passwords, pending agreements, restoring or renewing the session on restart, the
 * interface language and logging out. Each test builds its own AppSession and reads
 * SettingsService for the stored token, password, child and language, while the server's state is
 * read as JSON from its test store. Work that ends in the background, such as the Fcm registration
 * or opening the mail app, is polled with Until rather than awaited on the screen. Tests that
 * change the language run inside a CultureKeeper, which puts the cultures back for the tests after
 * them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using LanlaLor.Services;
using Xamarin.Essentials;
using Xunit;

namespace LanlaLor.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Credentials of a second account, used for the one that still has agreements to accept.
        /// </summary>
        const string SecondPhone = "+79160000002", SecondPassword = "second-pass1";

        /// <summary>
        /// Finds the user with the given Id in the store and returns its Fcm array; First throws if
        /// no user has that Id.
        /// </summary>
        static JsonArray Fcm(AppSession app, int userId) =>
            JsonNode.Parse(app.Get("/test/store"))["Users"].AsArray().First(u => (int)u["Id"] == userId)["Fcm"].AsArray();

        static void Until(Func<bool> condition)
        {
            // Polls up to 200 times at 100 ms intervals, about 20 seconds, and stops as soon as
            // the condition holds.
            for (var i = 0; i < 200 && !condition(); i++) Thread.Sleep(100);
            // The condition is checked once more, so a timeout fails here as an assertion.
            Assert.True(condition());
        }

        [Fact]
        public void SignInLandsOnTheChildsCardWithTheMenu()
        {
            using var app = new AppSession();
            app.SignIn();
            var card = app.WaitFor("Ближайшее занятие");
            Assert.Contains("== Личная карточка ==", card);
            Assert.Contains("Максим Смирнов", card);
            Assert.Contains("U-10 Север", card);
            Assert.Contains("Действующие абонементы", card);
            Assert.Contains("Месячный абонемент", card);
            // The validity line holds two ten-character dates, then the group and the school.
            Assert.Matches(@"Использовано занятий: 3 из 8\n Действует: [\d.]{10} - [\d.]{10} \| U-10 Север \| Футбольная школа «Юниор» Север", card);
            Assert.Contains("(menu: 'menu' opens it)", card);

            app.Phone.Menu();
            var menu = app.WaitFor("Анна Смирнова");
            // Some menu items carry counts: seven homework assignments and two events.
            Assert.Contains("Домашние задания | 7", menu);
            Assert.Contains("Мероприятия | 2", menu);
            Assert.Contains("Настройки", menu);
            app.Tap("Настройки");
            Assert.Contains("Сменить язык", app.WaitFor("== Настройки =="));
        }

        [Fact]
        public void SwitchingTheChildInTheMenuReloadsTheCard()
        {
            using var app = new AppSession();
            app.SignIn();
            app.WaitFor("Максим Смирнов");
            app.Phone.Menu();
            app.WaitFor("Анна Смирнова");
            app.Tap("• Анна Смирнова");
            // The card is awaited with a predicate over the whole screen for up to 20 seconds,
            // because the old card stays until the reload brings the other child's group.
            var card = app.Phone.WaitFor(s => s.Contains("U-8 Юг") && s.Contains("(menu: 'menu' opens it)"), TimeSpan.FromSeconds(20));
            Assert.Contains("Анна Смирнова", card);
            // Child 102 is the one now stored as current.
            Assert.Equal(102, SettingsService.CurrentChildId);
        }

        [Fact]
        public void AWrongOrEmptyPasswordStaysOnAuthorization()
        {
            using var app = new AppSession();
            app.SignIn(password: "wrong");
            var screen = app.WaitFor("toast: Неверный номер телефона или пароль");
            Assert.Contains("[ Войти ]", screen);
            // A refused sign-in stores no token.
            Assert.Null(SettingsService.AuthorizeToken);

            // An emptied password gets its own toast, and the form stays.
            app.Type("Пароль", "");
            app.Tap("Войти");
            Assert.Contains("[ Войти ]", app.WaitFor("toast: Введите пароль"));
        }

        [Fact]
        public void PendingAgreementsAreReadAcceptedAndNotAskedAgain()
        {
            using var app = new AppSession();
            app.SignIn(SecondPhone, SecondPassword);
            var offer = app.WaitFor("Договор оферты (новая редакция)");
            Assert.Contains("== Договор-оферта ==", offer);
            Assert.Contains("Договор оферты на оказание спортивных услуг", offer);
            // Accept stays disabled and the menu is absent until the agreement is marked as read.
            Assert.Contains("[ Принять ] (disabled)", offer);
            Assert.DoesNotContain("menu", offer);

            // The agreement opens as a PDF, and going back returns to the list.
            app.Tap("Договор оферты (новая редакция)");
            Assert.Contains("== Договор оферты (новая редакция) ==", app.WaitFor("PDF document, "));
            app.Phone.Back();
            app.WaitFor("Я ознакомился");
            app.Tap("Я ознакомился");
            // The trailing newline matches the button only once the disabled mark after it is
            // gone.
            app.WaitFor("[ Принять ]\n");
            app.Tap("[ Принять ]");
            Assert.Contains("Пётр Иванов", app.WaitFor("Ближайшее занятие"));

            // After a restart the card comes up directly, so the acceptance was kept.
            app.Restart();
            var card = app.WaitFor("Ближайшее занятие");
            Assert.Contains("Пётр Иванов", card);
            Assert.DoesNotContain("Договор", card);
        }

        [Fact]
        public void TheNextStartRestoresTheSession()
        {
            using var app = new AppSession();
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            var token = SettingsService.AuthorizeToken;

            app.Restart();
            Assert.Contains("Максим Смирнов", app.WaitFor("Ближайшее занятие"));
            Assert.DoesNotContain("Войти", app.Screen);
            // The same token shows that the session was restored without a new sign-in.
            Assert.Equal(token, SettingsService.AuthorizeToken);
        }

        [Fact]
        public void ATokenNearItsExpirySignsInAgainWithTheStoredPassword()
        {
            using var app = new AppSession();
            // Posted before sign-in, so the token issued lives 24 hours, which is near enough to
            // expiry for the next start to sign in again.
            app.Post("/test/token-life?hours=24");
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            var token = SettingsService.AuthorizeToken;

            app.Restart();
            Assert.Contains("Максим Смирнов", app.WaitFor("Ближайшее занятие"));
            // A different, non-null token shows that the restart signed in again with the stored
            // password instead of reusing the old token.
            Assert.NotEqual(token, SettingsService.AuthorizeToken);
            Assert.NotNull(SettingsService.AuthorizeToken);
        }

        [Fact]
        public void TheLanguageChangedInSettingsIsKeptOnTheNextStart()
        {
            using var culture = new CultureKeeper();
            using var app = new AppSession();
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            app.Phone.Menu();
            app.WaitFor("Настройки");
            app.Tap("Настройки");
            app.WaitFor("Сменить язык");
            // Any dialog that offers English is answered with it, and any other is left unanswered
            // (null).
            app.Phone.AutoAnswer = d => d.Buttons.Contains("English") ? "English" : null;
            app.Tap("Сменить язык");
            Assert.Contains("Change language", app.WaitFor("== Settings =="));
            app.Phone.Menu();
            // The menu items now read in English.
            Assert.Contains("(tap) Coaches", app.WaitFor("(tap) Log out"));

            app.Restart();
            var card = app.WaitFor("Next lesson");
            Assert.Contains("== Personal card ==", card);
            // The language survives the restart as "en" in settings.
            Assert.Equal("en", SettingsService.CurrentLanguage);
        }

        [Fact]
        public void TheFirstStartTakesTheDevicesLanguage()
        {
            using var culture = new CultureKeeper();
            // The action sets the device language for this session's start, and the variable is
            // cleared once the session is built so that later sessions do not read it.
            using var app = new AppSession(() => Environment.SetEnvironmentVariable("LANLALOR_DEVICE_LANGUAGE", "en"));
            Environment.SetEnvironmentVariable("LANLALOR_DEVICE_LANGUAGE", null);
            var screen = app.WaitFor("[ Sign in ]");
            Assert.Contains("Contact support", screen);
            Assert.Equal("en", SettingsService.CurrentLanguage);
        }

        [Fact]
        public void SupportMailIsComposedFromTheMenu()
        {
            using var app = new AppSession();
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            app.Phone.Menu();
            app.WaitFor("Написать в поддержку");
            app.Tap("Написать в поддержку");
            // Opening the mail composer is recorded in DeviceStandIn.Opened, which is polled for
            // an email entry.
            Until(() => DeviceStandIn.Opened.Any(o => o.StartsWith("email: mailto:support@erp.example")));
        }

        [Fact]
        public void LogoutForgetsTheTokenAndTheFirebaseRegistration()
        {
            using var app = new AppSession();
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            // Logging out only proves something once a registration exists, so the test first
            // waits until the user has exactly one Fcm entry.
            Until(() => Fcm(app, 1).Count == 1);
            app.Phone.Menu();
            app.WaitFor("Выйти");
            app.Tap("Выйти");
            var screen = app.WaitFor("[ Войти ]");
            // The phone field on the sign-in screen is emptied.
            Assert.Contains("entry Номер телефона: \"\"", screen);
            // Removing the registration and the token can end after the screen changes, so both
            // are polled.
            Until(() => Fcm(app, 1).Count == 0 && SettingsService.AuthorizeToken == null);
            // The stored password is forgotten too.
            Assert.Null(SettingsService.Password);
        }

        /// <summary>Puts back the cultures a language change sets on the UI thread and the process, for the tests after it.</summary>
        sealed class CultureKeeper : IDisposable
        {
            /// <summary>
            /// Captured at construction: the process-wide defaults for new threads, and the current
            /// cultures of the constructing thread.
            /// </summary>
            readonly CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture, uiCulture = CultureInfo.DefaultThreadCurrentUICulture;
            readonly CultureInfo current = CultureInfo.CurrentCulture, currentUi = CultureInfo.CurrentUICulture;

            /// <summary>
            /// CurrentCulture is per thread, so Dispose restores the defaults, then the phone's
            /// thread through Run when a phone exists (?. skips it otherwise), then the calling
            /// thread.
            /// </summary>
            public void Dispose()
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = uiCulture;
                HeadlessPlatform.HeadlessPhone.Current?.Run(() => { CultureInfo.CurrentCulture = current; CultureInfo.CurrentUICulture = currentUi; });
                CultureInfo.CurrentCulture = current;
                CultureInfo.CurrentUICulture = currentUi;
            }
        }
    }
}
