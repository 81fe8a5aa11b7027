using System;
using System.Collections.Generic;
using System.Net.Http;
using System.IO;
using System.Runtime.InteropServices;
using SkiaSharp;
using Xamarin.Essentials;
using Xunit;
using ZXing;
using ZXing.Common;

namespace LanlaLor.Tests
{
    // Account jobs of issue 5: registration, password reset, card sign-in, update prompt, ...
    public class AccountTests
    {
        const string CardGuid = "6f1c2b9e-4a7d-4c1e-9b2f-0a1b2c3d4e5f", CardPassword = "4321";

        /// <summary>A PNG holding a QR code of text, as a photo of a card would.</summary>
        static string QrPicture(string text)
        {
            var data = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 300, Height = 300 } }.Write(text);
            using var bitmap = new SKBitmap(new SKImageInfo(data.Width, data.Height, SKColorType.Bgra8888));
            Marshal.Copy(data.Pixels, 0, bitmap.GetPixels(), data.Pixels.Length);
            var path = Path.Combine(DeviceStandIn.Folder, Guid.NewGuid() + ".png");
            using (var file = File.Create(path))
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            return path;
        }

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
            Assert.Contains("toast: Регистрация прошла успешно", app.WaitFor("Забыли пароль?"));
            Assert.Contains("\"Phone\":\"+79990001122\"", app.Get("/test/store").Replace(" ", ""));
        }

        [Fact]
        public void RegistrationRefusesARegisteredPhoneAndBlankFields()
        {
            using var app = new AppSession();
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
            var code = app.Get("/test/reset-code?phone=" + Uri.EscapeDataString(Seed.Phone)).Trim('"');
            app.Type("Новый пароль", "new-password1");
            app.Type("Повторите новый пароль", "new-password2");
            app.Type("Код из SMS", code);
            Assert.Contains("Пароли не совпадают", app.Tap("Сбросить пароль"));
            app.Type("Повторите новый пароль", "new-password1");
            app.Tap("Сбросить пароль");
            app.WaitFor("Войти");
            app.Type("Пароль", Seed.Password);
            app.Tap("Войти");
            app.WaitFor("Неверный номер телефона или пароль");
            var token = AppSession.Http.PostAsync(app.ServerUrl + "/token", new FormUrlEncodedContent(new Dictionary<string, string>
                { ["grant_type"] = "password", ["username"] = Seed.Phone, ["password"] = "new-password1" })).Result;
            Assert.True(token.IsSuccessStatusCode);
        }

        [Fact]
        public void CardSignInRefusesAPictureWithoutACardAndAWrongCardPassword()
        {
            using var app = new AppSession();
            app.WaitFor("Войти");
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
            Assert.DoesNotContain("Наведите камеру", app.WaitFor("Забыли пароль?"));
        }

        static AppSession StartWithStoreVersion(Action beforeStart)
        {
            Environment.SetEnvironmentVariable("LANLALOR_STORE_VERSION", "9.0.0");
            try { return new AppSession(beforeStart); }
            finally { Environment.SetEnvironmentVariable("LANLALOR_STORE_VERSION", null); }
        }

        [Fact]
        public void AnOutdatedAppPastItsGracePeriodOpensTheUpdatePage()
        {
            using var app = StartWithStoreVersion(() => Preferences.Set("LastDateForUpdate", DateTime.Now.AddDays(-1)));
            var screen = app.WaitFor("ОБНОВИТЬ");
            Assert.DoesNotContain("Войти", screen);
            app.Tap("ОБНОВИТЬ");
            Assert.Contains("browser: https://play.google.com/store/apps/details?id=com.example.schoolapp", DeviceStandIn.Opened);
        }

        [Fact]
        public void AnOutdatedAppWithinItsGracePeriodStartsAsBefore()
        {
            using (var first = StartWithStoreVersion(null))
            {
                first.WaitFor("Войти");
                Assert.True(Preferences.Get("LastDateForUpdate", DateTime.MinValue) > DateTime.Now.AddDays(29));
            }
            using var later = StartWithStoreVersion(() => Preferences.Set("LastDateForUpdate", DateTime.Now.AddDays(3)));
            later.WaitFor("Войти");
        }
    }
}
