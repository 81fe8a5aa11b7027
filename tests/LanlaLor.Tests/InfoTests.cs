using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using LanlaLor.Helpers;
using LanlaLor.ViewModels;
using Xamarin.Essentials;
using Xunit;

namespace LanlaLor.Tests
{
    // Notifications, news, school info and partners, partner schools on the map, the selection application.
    public class InfoTests
    {
        /// <summary>Signs in and opens a menu item as a person would; returns its screen.</summary>
        static AppSession Open(string menuItem, string shows)
        {
            var app = new AppSession();
            app.OpenFromMenu(menuItem);
            app.WaitFor(shows);
            return app;
        }

        /// <summary>Taps the row's own tap (printed under the list row, which itself does nothing).</summary>
        static void TapRow(AppSession app, string text) { app.Phone.Tap(app.Phone.Find(text) + 1); app.Phone.WaitIdle(); }

        static JsonArray Store(AppSession app, string list) => (JsonNode.Parse(app.Get("/test/store"))[list] ?? new JsonArray()).AsArray();

        static void Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition());
        }

        [Fact]
        public void NotificationsListFilterAndNextPage()
        {
            using var app = Open("Уведомления", "Новое домашнее задание");
            // The first page holds 10; reaching its end loads the next one.
            var list = app.WaitFor("Добро пожаловать");
            Assert.Contains("Каникулы", list);

            app.Tap("\uf1de");
            app.Phone.Answer("Непрочитанные");
            list = app.Phone.WaitFor(s => !s.Contains("Оплата") && s.Contains("Медосмотр"), TimeSpan.FromSeconds(20));
            Assert.DoesNotContain("Фотоотчёт", list);

            app.Tap("\uf1de");
            app.Phone.Answer("Прочитанные");
            list = app.Phone.WaitFor(s => !s.Contains("Медосмотр") && s.Contains("Оплата"), TimeSpan.FromSeconds(20));
            Assert.Contains("Фотоотчёт", list);
        }

        [Fact]
        public void ANotificationIsReadAndMarkedRead()
        {
            using var app = Open("Уведомления", "Турнир");
            app.Tap("Турнир");
            Assert.Contains("Подробности на сайте.", app.WaitFor("[ Прочитано ]"));
            app.Tap("Прочитано");
            app.WaitFor("== Уведомления ==");
            Until(() => (bool?)Store(app, "Notifications").First(n => (int)n["Id"] == 404)["IsRead"] == true);

            app.Tap("\uf1de");
            app.Phone.Answer("Непрочитанные");
            Assert.DoesNotContain("Турнир", app.Phone.WaitFor(s => s.Contains("Медосмотр") && !s.Contains("Оплата"), TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void ANotificationsLinkOpensWhatItNames()
        {
            using var app = Open("Уведомления", "План тренировки");
            app.Tap("План тренировки");
            app.WaitFor("[ Подробнее ]");
            app.Tap("Подробнее");
            Assert.Contains("Квадрат 4x1", app.WaitFor("== План занятия =="));
            app.Phone.Back();
            app.Phone.Back();

            app.Tap("Новый слайдер");
            app.WaitFor("Пройдите слайдер");
            app.Tap("Подробнее");
            Assert.Contains("Расстановка 2-3-1", app.WaitFor("== Основы тактики =="));
            app.Phone.Back();
            app.Phone.Back();

            app.Tap("Турнир");
            app.WaitFor("Подробности на сайте.");
            app.Tap("Подробнее");
            Until(() => DeviceStandIn.Opened.Contains("browser: https://school.example/tournament"));
            app.Phone.Back();

            // A notification without a link offers none.
            app.Tap("Расписание");
            Assert.DoesNotContain("Подробнее", app.WaitFor("Изменилось расписание группы."));
            app.Phone.Back();

            // A homework link opens the child's homework in place of the list.
            app.Tap("Новое домашнее задание");
            app.WaitFor("Максиму задано");
            app.Tap("Подробнее");
            Assert.Contains("Жонглирование", app.WaitFor("== Домашние задания =="));
        }

        [Fact]
        public void NewsOfTheParentsCityAndAnItemsDetail()
        {
            using var app = Open("Новости", "Открыт набор в группу U-7");
            var news = app.WaitFor("Победа на турнире");
            Assert.DoesNotContain("Новости Казани", news);
            Assert.DoesNotContain("U-7 enrolment", news);
            TapRow(app, "Открыт набор");
            var detail = app.WaitFor("Приглашаем детей 2018 г.р.");
            Assert.Contains("== Открыт набор в группу U-7 ==", detail);
            Assert.Contains("news-1b.png", detail);
        }

        [Fact]
        public void SchoolInfoCardDocumentsContactsRouteAndPartners()
        {
            using var app = Open("О школе", "Футбольная школа «Юниор» Север");
            var card = app.WaitFor("[ Партнёры школы ]");
            Assert.Contains("Москва, ул. Спортивная, 1", card);
            Assert.Contains("ООО «Юниор Север»", card);
            Assert.Contains("7701000001", card);
            Assert.Contains("1027700000001", card);
            Assert.Contains("Actual address | Москва, ул. Спортивная, 1 | Postal address | 127000, Москва, а/я 1", card);
            app.Tap("(tap) Phone | +74950000010");
            app.Phone.Tap(app.Phone.Find("(tap) Phone | ") - 1); // the address: the route to the school
            app.Tap("(tap) E-mail | north@school.example");
            Until(() => DeviceStandIn.Opened.Contains("dial: tel:+74950000010"));
            Assert.Contains(DeviceStandIn.Opened, o => o.StartsWith("browser: https://3.redirect.appmetrica.yandex.com/route?end-lat=55.8304&end-lon=37.6287"));
            Assert.Contains(DeviceStandIn.Opened, o => o.StartsWith("email: mailto:north@school.example"));

            app.Tap("(tap) Договор оферты от 01.09");
            Assert.Contains("== Договор оферты от 01.09 ==", app.WaitFor("PDF document, "));
            app.Phone.Back();

            app.Tap("[ Партнёры школы ]");
            var partners = app.WaitFor("https://water.example");
            Assert.Contains("== Партнёры школы ==", partners);
            app.Tap("https://sportmag.example");
            Until(() => DeviceStandIn.Opened.Contains("browser: https://sportmag.example"));
        }

        [Fact]
        public void PartnerSchoolsOnTheMapAndAnApplication()
        {
            using var app = Open("Школы-партнёры", "Плавание");
            app.Tap("Выбрать");
            var map = app.WaitFor("pin Балетная школа «Пуанты» Запад | Москва, Кутузовский, 20");
            Assert.Contains("pin Балетная школа «Пуанты» Центр | Москва, Тверская, 10", map);
            app.Tap("map-marker");
            Assert.Contains("pin Балетная школа «Пуанты» Центр | Москва, Тверская, 10 (selected)", app.Screen);

            app.Tap("Оставить заявку");
            app.WaitFor("Заявка в школу «Балетная школа «Пуанты» Центр» отправлена");
            app.Phone.Answer("Ok");
            app.WaitFor("== Школы-партнёры ==");
            Until(() => Store(app, "PartnerApplications").Any(a => (int)a["SchoolId"] == 31 && (int)a["UserId"] == 1));
        }

        /// <summary>Selection has no way in: its menu item and Authorization link show only when SelectionVisible is set, which
        /// nothing does (README); the test navigates to it from the child's card as the menu item would.</summary>
        static AppSession OpenSelection()
        {
            var app = new AppSession();
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            app.Phone.Post(() => _ = BaseViewModel.NavigateToAsync(PageNameEnum.Selection));
            app.WaitFor("[ Отправить анкету ]");
            return app;
        }

        [Fact]
        public void SelectionApplicationIsSent()
        {
            using var app = OpenSelection();
            var file = Path.Combine(DeviceStandIn.Folder, "video.mp4");
            File.WriteAllText(file, "a short video");
            Assert.Contains("entry ФИО игрока: \"Смирнов Максим\"", app.Screen);
            app.Type("Школа", "Юниор");
            app.Type("Рост", "150");
            app.Type("Вес", "40");
            app.Type("entry Email:", "max@mail.example");
            app.Type("Город", "Москва");

            app.Tap("Амплуа");
            app.WaitFor("Вингер");
            TapRow(app, "Вратарь");
            TapRow(app, "Вингер");
            app.Phone.Back();
            app.WaitFor("Вратарь, Вингер");

            app.Tap("Добавить представителя");
            app.Phone.WaitFor(s => s.Split("entry ФИО:").Length == 3, TimeSpan.FromSeconds(10));
            var second = app.Phone.Find("entry ФИО: \"\"");
            app.Phone.Type(second, "Сергей Смирнов");
            app.Phone.Type(second + 1, "+79160000099");
            app.Phone.Type(second + 2, "sergey@mail.example");

            DeviceStandIn.PickedFiles.Enqueue(file);
            app.Tap("Прикрепить файл");
            app.WaitFor("video.mp4");
            app.Tap("checkbox [ ]");
            app.Tap("Отправить анкету");
            app.WaitFor("Анкета отправлена, ожидайте звонка");
            app.Phone.Answer("Ok");
            app.WaitFor("== Личная карточка ==");

            var sent = Store(app, "Selections").Single();
            var player = sent["Request"]["PlayerModel"];
            Assert.Equal("Смирнов Максим", (string)player["Name"]);
            Assert.Equal("150 см", (string)player["Height"]);
            Assert.Equal("Вратарь, Вингер", (string)player["FootballPosition"]);
            Assert.Equal(new[] { "Ирина Смирнова Павловна", "Сергей Смирнов" }, sent["Request"]["DelegateModel"].AsArray().Select(d => (string)d["Name"]));
            Assert.EndsWith("/files/selection/" + sent["Id"] + "/video.mp4", (string)sent["Files"][0]);
        }

        [Fact]
        public void SelectionWithAFileThatTheServerRefusesEndsTheLoadingOnTheForm()
        {
            using var app = OpenSelection();
            var file = Path.Combine(DeviceStandIn.Folder, "video.mp4");
            File.WriteAllText(file, "a short video");
            app.Type("Школа", "Юниор");
            app.Type("Рост", "150");
            app.Type("Вес", "40");
            app.Type("entry Email:", "max@mail.example");
            app.Type("Город", "Москва");
            DeviceStandIn.PickedFiles.Enqueue(file);
            app.Tap("Прикрепить файл");
            app.WaitFor("video.mp4");
            app.Tap("checkbox [ ]");
            app.Post("/test/reset"); // the server forgets the sign-in, so it refuses the form with 401

            var log = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(log); // the commands print what they throw
            try
            {
                app.Tap("Отправить анкету");
                app.Phone.WaitFor(s => s.Contains("[ Отправить анкету ]") && !s.Contains("loading:"), TimeSpan.FromSeconds(20));
                app.Phone.WaitIdle();
            }
            finally { Console.SetOut(stdout); }
            Assert.DoesNotContain("Exception", log.ToString());
            Assert.Empty(Store(app, "Selections"));
        }

        [Fact]
        public void SelectionNeedsTheRequiredFieldsAndTheTerms()
        {
            using var app = OpenSelection();
            var alerts = new System.Collections.Generic.List<string>();
            app.Phone.AutoAnswer = d => { lock (alerts) alerts.Add(d.Message); return "Ok"; };
            try
            {
            app.Tap("checkbox [ ]");
            app.Tap("Отправить анкету");
            Until(() => alerts.Contains("Заполните все обязательные поля"));

            app.Type("Школа", "Юниор");
            app.Type("Рост", "150");
            app.Type("Вес", "40");
            app.Type("entry Email:", "max@mail.example");
            app.Type("Город", "Москва");
            app.Tap("checkbox [x]");
            app.Tap("Отправить анкету");
            Until(() => alerts.Contains("Необходимо согласие на обработку персональных данных"));

            app.Tap("(tap) Frame");
            app.Tap("checkbox [ ]");
            app.Tap("Отправить анкету");
            Until(() => alerts.Contains("Добавьте хотя бы одного представителя"));
            Assert.Empty(Store(app, "Selections"));
            }
            finally { app.Phone.AutoAnswer = null; }
        }
    }
}
