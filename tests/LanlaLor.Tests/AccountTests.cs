/*
 * Drives the whole app through AppSession. Each test starts it on a fresh device folder against
 * the shared ErpServer, which is reset to its seed, then acts through on-screen labels and checks
 * either the rendered screen text or the JSON store read from /test/store. Pictures for the card
 * scanner and the photo picker are QR PNGs made by QrPicture. They are queued on
 * DeviceStandIn.PickedFiles before the tap that consumes them, because the scanner stub takes the
 * next queued file only when scanning starts. Store versions and stored preferences are put in
 * place before Headless.Program.Start, through the environment variable or the beforeStart
 * callback, so the app sees them on startup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using System.Threading;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using LanlaLor.Services;
using Plugin.FirebasePushNotification;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Common;

namespace LanlaLor.Tests
{
    // Registration, password reset, card sign-in, child data, profile, photo, thumbnail, skills and QR cards, push open, update prompt.
    public class AccountTests
    {
        /// <summary>
        /// CardGuid is the id that a card's QR text carries after "cardGuid=". CardPassword is the
        /// card password the tests expect the server to accept: with it the child's card opens,
        /// while "0000" is refused.
        /// </summary>
        const string CardGuid = "6f1c2b9e-4a7d-4c1e-9b2f-0a1b2c3d4e5f", CardPassword = "4321";

        /// <summary>A PNG holding a QR code of text, as a photo of a card would.</summary>
        static string QrPicture(string text)
        {
            // The 300×300 pixels are copied in one block into a Bgra8888 bitmap of the same size,
            // so they must already be in that order, four bytes per pixel.
            var data = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 300, Height = 300 } }.Write(text);
            using var bitmap = new SKBitmap(new SKImageInfo(data.Width, data.Height, SKColorType.Bgra8888));
            Marshal.Copy(data.Pixels, 0, bitmap.GetPixels(), data.Pixels.Length);
            // A fresh Guid name gives a new file on every call. The file sits in the current
            // device folder, where ZXingScannerView.Decode reads it back, and the photo test
            // compares the uploaded bytes with it.
            var path = Path.Combine(DeviceStandIn.Folder, Guid.NewGuid() + ".png");
            using (var file = File.Create(path))
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            return path;
        }

        /// <summary>
        /// Parses the whole store on each call and returns the record of the named list whose Id
        /// equals id. First throws when no record matches, so a missing record fails the test
        /// instead of giving null.
        /// </summary>
        static JsonObject Stored(AppSession app, string list, int id) =>
            JsonNode.Parse(app.Get("/test/store"))[list].AsArray().Select(x => x.AsObject()).First(x => (int)x["Id"] == id);

        /// <summary>
        /// A path starting with "/" is prefixed with the server URL, while an absolute URL is
        /// fetched as it is. For example, "/api/ru/ClientApplication/v1/Thumb?childId=101" becomes
        /// ServerUrl followed by that path. .Result blocks until all bytes are read.
        /// </summary>
        static byte[] Bytes(AppSession app, string url) => AppSession.Http.GetByteArrayAsync(url.StartsWith("/") ? app.ServerUrl + url : url).Result;

        /// <summary>
        /// Polls every 100 ms, at most 200 times (about 20 seconds), then asserts once more. A
        /// condition that never holds therefore fails after the wait instead of hanging, and one
        /// that already holds costs no sleep.
        /// </summary>
        static void Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition());
        }

        /// <summary>The first view of type T in the app's page tree.</summary>
        static T Shown<T>(AppSession app) where T : Element => app.Phone.Run(() => Walk(Application.Current.MainPage).OfType<T>().FirstOrDefault());

        /// <summary>
        /// Yields the element itself and then each logical child recursively, depth first, so
        /// Shown's FirstOrDefault returns the first match in that pre-order.
        /// </summary>
        static IEnumerable<Element> Walk(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Walk));

        /// <summary>Sets the store's latest version for the test's lifetime.</summary>
        static IDisposable StoreVersion(string version)
        {
            // Has to run before the AppSession is constructed, as the update tests do, so the
            // value is present when the app starts.
            Environment.SetEnvironmentVariable("LANLALOR_STORE_VERSION", version);
            return new Scope();
        }

        /// <summary>
        /// Environment variables are process-wide and tests run one at a time, so clearing the
        /// variable on Dispose keeps this version from reaching later tests.
        /// </summary>
        sealed class Scope : IDisposable { public void Dispose() => Environment.SetEnvironmentVariable("LANLALOR_STORE_VERSION", null); }

        /// <summary>
        /// Returns a session already past sign-in with the Seed account and showing the card. The
        /// caller owns the session and disposes it.
        /// </summary>
        static AppSession SignedIn()
        {
            var app = new AppSession();
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            return app;
        }

        /// <summary>
        /// Fills every registration field with valid values, picks the first city and ticks the
        /// checkbox. The school choice and the submit tap are left to the caller. Waiting for
        /// "0:Москва" makes sure the city list has loaded before index 0 is picked.
        /// </summary>
        static void FillRegistration(AppSession app, string phone)
        {
            app.WaitFor("Регистрация");
            app.Tap("Регистрация");
            app.WaitFor("Записаться на занятия");
            app.Type("Федор", "Иван Петров");
            app.Type("Семен", "Пётр Петров");
            app.Type("+70000000000", phone);
            app.Type("Пароль", "long-password1");
            app.WaitFor("0:Москва");
            app.Phone.Pick(app.Phone.Find("picker Город"), 0);
            app.Tap("checkbox");
        }

        [Fact]
        public void RegistrationIsAcceptedAndTheRequestStored()
        {
            using var app = new AppSession();
            FillRegistration(app, "+79990001122");
            app.Phone.Pick(app.Phone.Find("picker Школа"), 1);
            app.Tap("Записаться на занятия");
            // On success the app goes back to the sign-in screen with a toast. Spaces are stripped
            // from the store text so the JSON match does not depend on its formatting.
            Assert.Contains("toast: Регистрация прошла успешно", app.WaitFor("Забыли пароль?"));
            Assert.Contains("\"Phone\":\"+79990001122\"", app.Get("/test/store").Replace(" ", ""));
        }

        [Fact]
        public void RegistrationRefusesARegisteredPhoneAndBlankFields()
        {
            using var app = new AppSession();
            // Seed.Phone is already registered, so the first submit is refused. Each later submit
            // then cures one fault and brings in the next: a blank field, then a 5-character
            // password against the 10-character minimum. The last assert shows that no refused
            // attempt reached the store.
            FillRegistration(app, Seed.Phone);
            app.Tap("Записаться на занятия");
            app.WaitFor("Этот номер телефона уже зарегистрирован");
            app.Phone.Answer("Ok");
            app.Type("Семен", "");
            app.Tap("Записаться на занятия");
            app.WaitFor("Заполните все поля");
            app.Phone.Answer("Ok");
            app.Type("Семен", "Пётр");
            app.Type("+70000000000", "+79990003344");
            app.Type("Пароль", "short");
            app.Tap("Записаться на занятия");
            app.WaitFor("Пароль должен содержать не менее 10 символов");
            app.Phone.Answer("Ok");
            Assert.DoesNotContain("+79990003344", app.Get("/test/store"));
        }

        [Fact]
        public void PasswordResetWithTheSmsCodeChangesThePassword()
        {
            using var app = new AppSession();
            app.WaitFor("Забыли пароль?");
            app.Type("Номер телефона", Seed.Phone);
            app.Tap("Забыли пароль?");
            app.WaitFor("Восстановить пароль для номера " + Seed.Phone);
            app.Phone.Answer("Да");
            app.WaitFor("Код из SMS");
            // The reset code comes from the server's test endpoint instead of an SMS. The endpoint
            // answers with a JSON string, so the surrounding quotes are trimmed off.
            var code = app.Get("/test/reset-code?phone=" + Uri.EscapeDataString(Seed.Phone)).Trim('"');
            app.Type("Новый пароль", "new-password1");
            app.Type("Повторите новый пароль", "new-password2");
            app.Type("Код из SMS", code);
            // Tap returns the screen after the phone is idle, so the mismatch message has to be
            // there without waiting and before the second password is corrected.
            Assert.Contains("Пароли не совпадают", app.Tap("Сбросить пароль"));
            app.Type("Повторите новый пароль", "new-password1");
            app.Tap("Сбросить пароль");
            app.WaitFor("Войти");
            // After the reset, the old Seed.Password has to fail and the new password has to sign
            // in.
            app.Type("Пароль", Seed.Password);
            app.Tap("Войти");
            app.WaitFor("Неверный номер телефона или пароль");
            app.SignIn(Seed.Phone, "new-password1");
            app.WaitFor("Ближайшее занятие");
        }

        [Fact]
        public void CardSignInRefusesAPictureWithoutACardAndAWrongCardPassword()
        {
            using var app = new AppSession();
            app.WaitFor("Войти");
            // The file is queued before the tap because the scanner stub takes the next queued
            // picture only when scanning starts; with an empty queue it gives no result at all.
            // This QR holds text without a card id.
            DeviceStandIn.PickedFiles.Enqueue(QrPicture("https://school.example/"));
            app.Tap("qrtemplate");
            app.WaitFor("Неверный QR-код");
            app.Phone.Answer("Ok");
            app.Phone.Back();
            DeviceStandIn.PickedFiles.Enqueue(QrPicture("cardGuid=" + CardGuid));
            app.Tap("qrtemplate");
            app.WaitFor("Введите пароль с карты");
            app.Phone.Answer("0000");
            app.WaitFor("Неверный пароль карты");
            app.Phone.Answer("Ok");
            // After the refused card password the app ends on the sign-in page, not on the scanner
            // page.
            Assert.DoesNotContain("Наведите камеру", app.WaitFor("Забыли пароль?"));
        }

        [Fact]
        public void CardSignInWithTheCardsQrCodeAndPasswordOpensTheChildsCard()
        {
            using var app = new AppSession();
            app.WaitFor("Войти");
            DeviceStandIn.PickedFiles.Enqueue(QrPicture("cardGuid=" + CardGuid));
            app.Tap("qrtemplate");
            app.WaitFor("Введите пароль с карты");
            app.Phone.Answer(CardPassword);
            Assert.Contains("== Личная карточка ==", app.WaitFor("Ближайшее занятие"));
        }

        [Fact]
        public void AnUnconfirmedChildIsConfirmedBeforeTheCard()
        {
            using var app = new AppSession();
            // The test endpoint marks child 101 unconfirmed before sign-in, so the confirmation
            // page comes before the card.
            app.Post("/test/child/101?confirmedData=False");
            app.SignIn();
            app.WaitFor("== Подтверждение данных ребёнка ==");
            app.Type("entry Имя", "");
            // A blank first name keeps the page open, and the store still shows the child
            // unconfirmed.
            Assert.Contains("== Подтверждение данных ребёнка ==", app.Tap("Подтвердить"));
            Assert.False((bool)Stored(app, "Children", 101)["ConfirmedData"]);
            app.Type("entry Имя", "Макс");
            app.Tap("Подтвердить");
            Assert.Contains("Макс Смирнов", app.WaitFor("Ближайшее занятие"));
            var child = Stored(app, "Children", 101);
            Assert.True((bool)child["ConfirmedData"]);
            Assert.Equal("Макс", (string)child["FirstName"]);
        }

        [Fact]
        public void TheNextUnconfirmedChildWithoutABirthdayGetsTheDefaultDate()
        {
            using var app = new AppSession();
            app.Post("/test/child/101?confirmedData=False");
            // Child 102 is also made unconfirmed, without a birthday. Confirming it unchanged must
            // store 2015-01-01.
            app.Post("/test/child/102?confirmedData=False&birthday=");
            app.SignIn();
            app.WaitFor("== Подтверждение данных ребёнка ==");
            app.Tap("Подтвердить");
            // Waits for the first save to reach the store before tapping again, so that the second
            // tap acts on the next child's page.
            Until(() => (bool)Stored(app, "Children", 101)["ConfirmedData"]);
            app.WaitFor("Анна");
            app.Tap("Подтвердить");
            app.WaitFor("Ближайшее занятие");
            Assert.StartsWith("2015-01-01", (string)Stored(app, "Children", 102)["Birthday"]);
        }

        [Fact]
        public void ProfileChangesReachTheServerAndANewPasswordSignsOut()
        {
            using var app = SignedIn();
            app.Phone.Menu();
            app.Tap("Профиль");
            app.WaitFor("Сменить пароль");
            app.Type("irina@mail.example", "new@mail.example");
            app.Type("entry Имя", "Ира");
            app.Tap("Сохранить изменения");
            // The profile save is asynchronous, so the store is polled until the new email
            // arrives; the name is checked afterwards in the same record.
            Until(() => (string)Stored(app, "Users", 1)["Email"] == "new@mail.example");
            Assert.Equal("Ира", (string)Stored(app, "Users", 1)["FirstName"]);

            app.Type("Текущий пароль", Seed.Password);
            app.Type("Новый пароль", "changed-pass1");
            // The password change signs the user out. After that the old password fails and the
            // changed one works.
            app.Tap("Сменить пароль");
            app.WaitFor("Пароль изменён");
            app.Phone.Answer("Ok");
            app.SignIn();
            app.WaitFor("Неверный номер телефона или пароль");
            app.SignIn(Seed.Phone, "changed-pass1");
            app.WaitFor("Ближайшее занятие");
        }

        [Fact]
        public void APickedPhotoAndItsEditedThumbnailAreUploaded()
        {
            using var app = SignedIn();
            // The QR picture serves here only as a real PNG file; its text plays no part.
            var picture = QrPicture("photo");
            app.Tap("child-101.jpg");
            app.WaitFor("== Фото профиля ==");
            DeviceStandIn.PickedFiles.Enqueue(picture);
            app.Tap("folder.svg");
            app.Tap("done.svg");
            // The card is awaited until it shows a path under /files/photo/c101-. The stored
            // PhotoPath must be on screen and must serve exactly the bytes of the picked file.
            var card = app.WaitFor("/files/photo/c101-");
            var photo = (string)Stored(app, "Children", 101)["PhotoPath"];
            Assert.Contains(photo, card);
            Assert.Equal(File.ReadAllBytes(picture), Bytes(app, photo));

            // The header's image source is captured before the thumbnail is saved, so the NotSame
            // check later proves that the header got a new source pointing at the Thumb endpoint.
            var header = app.Phone.Run(() => Shown<LanlaLor.UI.Pages.SlideMenuPage>(app).FindByName<Image>("ThumbnailImage").Source);
            app.Tap(photo);
            app.WaitFor("Изменить фото");
            app.Tap("Изменить фото");
            app.WaitFor("== Миниатюра ==");
            app.Tap("Save");
            app.WaitFor("Ближайшее занятие");
            // Save is tapped without editing, so the thumbnail endpoint must return the picked
            // picture's bytes unchanged.
            Assert.Equal(File.ReadAllBytes(picture), Bytes(app, "/api/ru/ClientApplication/v1/Thumb?childId=101"));
            var reloaded = app.Phone.Run(() => Shown<LanlaLor.UI.Pages.SlideMenuPage>(app).FindByName<Image>("ThumbnailImage").Source);
            Assert.NotSame(header, reloaded);
            Assert.EndsWith("/Thumb?childId=101", ((UriImageSource)reloaded).Uri.ToString());
        }

        [Fact]
        public void TheSkillsCardShowsAndIsSavedAndShared()
        {
            using var app = SignedIn();
            app.Tap("Карта навыков");
            // The page shows "(loading...)" until the image is ready; waiting for it to go away
            // ensures the image source is set.
            app.Phone.WaitFor(s => s.Contains("== Карта навыков ==") && !s.Contains("(loading...)"), TimeSpan.FromSeconds(20));
            Assert.IsType<StreamImageSource>(Shown<CachedImage>(app).Source);
            // Find gives the index of the first toolbar item, which saves the image. save + 1 is
            // the next item, which shares it.
            var save = app.Phone.Find("toolbar");
            app.Tap("toolbar");
            app.WaitFor("toast: Сохранено");
            var skills = Bytes(app, "/ru/Student/GetImageSkill/101?schoolTypeId=1");
            // Single requires the gallery folder to hold exactly one file, the saved card, whose
            // bytes must equal what the server serves.
            Assert.Equal(skills, File.ReadAllBytes(Directory.GetFiles(DeviceStandIn.Dir("Gallery")).Single()));
            app.Phone.Tap(save + 1);
            Until(() => DeviceStandIn.Opened.Any(o => o.StartsWith("share: ") && o.EndsWith("_skills_card.png")));
        }

        [Fact]
        public void TheStudentQrCardHoldsTheChildsCard()
        {
            using var app = SignedIn();
            app.Phone.Menu();
            app.Tap("QR-коды учеников");
            app.WaitFor("Покажите QR-код ученика на входе в школу");
            // The expected SVG is made independently with ZXing at 600×600 from the same card
            // text. The app's image File is compared with it as a string, so the app must encode
            // the same text, size and format for the two to match.
            var svg = new ZXing.BarcodeWriterSvg { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 600, Height = 600 } }.Write("cardGuid=" + CardGuid).Content;
            Until(() => (Shown<SvgCachedImage>(app)?.Source as FileImageSource)?.File == svg);
            Assert.Contains("picture: SVG drawn by the app, viewBox=\"0 0 600 600\"", app.Screen);
        }

        [Fact]
        public void AnOpenedPushShowsItsNotificationAfterTheCard()
        {
            string device;
            // The first session only signs in, so the device folder holds its stored sign-in. Only
            // the folder path is kept.
            using (var first = SignedIn())
                device = DeviceStandIn.Folder;
            using var app = new AppSession(() =>
            {
                // beforeStart runs after AppSession has assigned a new temp folder and before the
                // app starts, so restoring the folder here reuses the first device.
                DeviceStandIn.Folder = device;
                SettingsService.AuthorizeTokenExpiredDate = DateTime.Now; // the server was reset: sign in again with the stored password
                // The push is opened before the app starts. Its notification must still show,
                // after the card.
                CrossFirebasePushNotification.RaiseNotificationOpened(new Dictionary<string, object> { ["_id"] = "401" });
            });
            Assert.Contains("Максиму задано «Жонглирование».", app.WaitFor("== Новое домашнее задание =="));
        }

        [Fact]
        public void ANewerStoreVersionIsOfferedOnTheCard()
        {
            using var version = StoreVersion("9.0.0");
            using var app = new AppSession();
            app.SignIn();
            app.WaitFor("Доступна новая версия приложения. Обновить сейчас?");
            app.Phone.Answer("Да");
            // The browser is opened asynchronously after the answer, so DeviceStandIn.Opened is
            // polled.
            Until(() => DeviceStandIn.Opened.Contains("browser: https://play.google.com/store/apps/details?id=com.example.cabinetapp"));
        }

        [Fact]
        public void AnOutdatedAppPastItsGracePeriodOpensTheUpdatePage()
        {
            using var version = StoreVersion("9.0.0");
            // A grace deadline one day in the past makes the app open the update page in place of
            // sign-in.
            using var app = new AppSession(() => Preferences.Set("LastDateForUpdate", DateTime.Now.AddDays(-1)));
            var screen = app.WaitFor("ОБНОВИТЬ");
            Assert.DoesNotContain("Войти", screen);
            app.Tap("ОБНОВИТЬ");
            Assert.Contains("browser: https://play.google.com/store/apps/details?id=com.example.schoolapp", DeviceStandIn.Opened);
        }

        [Fact]
        public void AnOutdatedAppWithinItsGracePeriodStartsAsBefore()
        {
            using var version = StoreVersion("9.0.0");
            using (var first = new AppSession())
            {
                first.WaitFor("Войти");
                // On the first start with an outdated app, the app stores a deadline more than 29
                // days ahead. The second start, with the deadline 3 days ahead, still reaches
                // sign-in.
                Assert.True(Preferences.Get("LastDateForUpdate", DateTime.MinValue) > DateTime.Now.AddDays(29));
            }
            using var later = new AppSession(() => Preferences.Set("LastDateForUpdate", DateTime.Now.AddDays(3)));
            later.WaitFor("Войти");
        }
    }
}
