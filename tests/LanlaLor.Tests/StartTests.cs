/*
 * Checks a fresh session's first screen: the authorization form in Russian, with phone and
 * password fields and the recovery and registration links, and the toast that comes when signing
 * in with no phone entered.
 */
using Xunit;

namespace LanlaLor.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOnTheAuthorizationScreenInRussian()
        {
            using var app = new AppSession();
            var screen = app.WaitFor("Войти");
            Assert.Contains("entry Номер телефона", screen);
            Assert.Contains("password Пароль", screen);
            Assert.Contains("Забыли пароль?", screen);
            Assert.Contains("Регистрация", screen);
        }

        [Fact]
        public void SignInWithAnEmptyPhoneSaysSo()
        {
            using var app = new AppSession();
            app.WaitFor("Войти");
            app.Tap("Войти");
            Assert.Contains("toast: Введите номер телефона", app.WaitFor("Неверный номер телефона или пароль"));
        }
    }
}
