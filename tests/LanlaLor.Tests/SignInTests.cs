using Xunit;

namespace LanlaLor.Tests
{
    public class SignInTests
    {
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
            Assert.Contains("(menu: 'menu' opens it)", card);

            app.Phone.Menu();
            var menu = app.WaitFor("Анна Смирнова");
            Assert.Contains("Домашние задания | 7", menu);
            Assert.Contains("Мероприятия | 2", menu);
            Assert.Contains("Настройки", menu);
            app.Tap("Настройки");
            Assert.Contains("Сменить язык", app.WaitFor("== Настройки =="));
        }
    }
}
