/*
 * Drives the schedule screens through an AppSession and checks what they print: the weekly
 * schedule and its paging by weeks, the lesson popup, starts with connectivity off, lesson plans,
 * coaches and their ratings, normatives and video lessons. Expected dates are computed from today,
 * so the helpers build the Monday of the current week and format weeks and days in the ru culture
 * the screens use. Elements are addressed by the bracketed numbers in the screen text. Most steps
 * wait for a piece of text before asserting, so data still loading is not read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xunit;

namespace LanlaLor.Tests
{
    // Schedule (and the offline start), lesson plans, coaches, normatives, video lessons.
    public class ScheduleTests
    {
        static readonly CultureInfo Ru = new CultureInfo("ru-RU");
        /// <summary>
        /// Shifts the day of week so that Monday gives 0 and Sunday 6: on a Sunday (0) the shift is
        /// (0 + 6) % 7 = 6 days back, and on a Wednesday (3) it is 2.
        /// </summary>
        static DateTime Monday => DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        /// <summary>
        /// Builds the week heading: a Monday on the 3rd gives "03 &lt;month&gt; - 09
        /// &lt;month&gt;", each month named by the ru culture.
        /// </summary>
        static string Week(DateTime monday) => $"{monday.ToString("dd MMMM", Ru)} - {monday.AddDays(6).ToString("dd MMMM", Ru)}";
        /// <summary>
        /// The upper-cased short day name, a bar and the two-digit day number, which is how each
        /// day row begins.
        /// </summary>
        static string Day(DateTime day) => $"{day.ToString("ddd", Ru).ToUpper()} | {day:dd}";

        // The number of the last element on the screen whose line holds text (a card, not the list around it).
        static int Last(AppSession app, string text) =>
            Regex.Matches(app.Screen, @"\[(\d+)\] ([^\n]*)").Where(m => m.Groups[2].Value.Contains(text)).Select(m => int.Parse(m.Groups[1].Value)).Last();

        /// <summary>
        /// Taps the last element whose line holds the text and waits for the app to settle before
        /// returning the new screen; Last throws when no line matches, so a missing card fails the
        /// test here.
        /// </summary>
        static string TapLast(AppSession app, string text) { app.Phone.Tap(Last(app, text)); app.Phone.WaitIdle(); return app.Screen; }

        /// <summary>
        /// Starts a fresh session, opens a menu item and blocks until the text appears; the caller
        /// owns the returned session and disposes it.
        /// </summary>
        static AppSession Open(string menuItem, string waitFor)
        {
            var app = new AppSession();
            app.OpenFromMenu(menuItem);
            app.WaitFor(waitFor);
            return app;
        }

        [Fact]
        public void ScheduleShowsTheWeekMovesByWeeksAndOpensALesson()
        {
            // The first day row appearing is taken as the sign that the week has loaded.
            using var app = Open("Расписание", Day(Monday));
            var week = app.Screen;
            Assert.Contains(Week(Monday), week);
            // Monday's row carries the 18:00 lesson with its school, hall and a paid mark, and
            // Saturday's (Monday + 5) carries a 10:00 one.
            Assert.Contains($"{Day(Monday)} | {Monday.ToString("MMMM", Ru)} | 18:00 | Футбольная школа «Юниор» Север | Зал №1, ул. Спортивная, 1 | Оплачено", week);
            Assert.Contains($"{Day(Monday.AddDays(5))} | {Monday.AddDays(5).ToString("MMMM", Ru)} | 10:00", week);

            // Tapping the control found by this string moves one week forward, as the wait for
            // next Monday's row and the missing current Monday show; the other string below moves
            // back.
            app.Phone.Tap(app.Phone.Find("\uF3D1"));
            var next = app.WaitFor(Day(Monday.AddDays(7)));
            Assert.Contains(Week(Monday.AddDays(7)), next);
            Assert.DoesNotContain(Day(Monday), next);
            app.Phone.Tap(app.Phone.Find("\uF3CF"));
            app.WaitFor(Day(Monday));

            // The last element holding Wednesday's day label is the lesson card rather than the
            // list around it, and tapping it opens the popup.
            var popup = TapLast(app, Day(Monday.AddDays(2)));
            Assert.Contains("О занятии", popup);
            // The popup gives the date as dd.MM.yy.
            Assert.Contains($"Время 18:00 {Monday.AddDays(2):dd.MM.yy}", popup);
            Assert.Contains("Зал Зал №1, ул. Спортивная, 1", popup);
            app.Phone.Back();
            // Going back leaves the schedule on the week it showed before the popup.
            Assert.Contains(Week(Monday), app.WaitFor("Расписание"));
        }

        [Fact]
        public void OfflineStartShowsTheStoredWeekWithoutSigningIn()
        {
            string device;
            // The first session runs online so that the week gets stored; its device folder is
            // kept, and the using statement ends that session before the second one starts.
            using (var online = Open("Расписание", Day(Monday))) device = DeviceStandIn.Folder;
            // Connectivity is a shared singleton, so the finally turns it back on for the tests
            // that follow, even when an assertion fails.
            try
            {
                // The action given to the session points it at the kept folder and turns
                // connectivity off, so the week shown has to come from storage, with no sign-in
                // screen.
                using var app = new AppSession(() => { DeviceStandIn.Folder = device; CrossConnectivity.Current.IsConnected = false; });
                var screen = app.WaitFor(Day(Monday));
                Assert.Contains("== Расписание ==", screen);
                Assert.Contains("(menu: 'menu' opens it)", screen);
                Assert.DoesNotContain("Войти", screen);
            }
            finally { CrossConnectivity.Current.IsConnected = true; }
        }

        [Fact]
        public void OfflineStartWithNothingStoredSaysThereIsNoConnection()
        {
            try
            {
                // No folder is carried over here, so nothing is stored and the app has only the
                // no-connection message to show.
                using var app = new AppSession(() => CrossConnectivity.Current.IsConnected = false);
                Assert.Contains("Нет подключения к интернету", app.WaitFor("Нет подключения"));
            }
            finally { CrossConnectivity.Current.IsConnected = true; }
        }

        [Fact]
        public void ALessonsPlanOpensFromTheScheduleAndFromThePlansList()
        {
            // Lessons an even number of days from today carry a plan: this week's, else last week's.
            using var app = Open("Расписание", Day(Monday));
            // On a Tuesday, for example, the difference is 1 day, which is odd, so the schedule
            // steps back one week before looking for a plan.
            if ((DateTime.Today - Monday).Days % 2 == 1)
            {
                app.Phone.Tap(app.Phone.Find("\uF3CF"));
                app.WaitFor(Day(Monday.AddDays(-7)));
            }
            // The image icon marks a lesson with a plan, and the last such element is the one
            // tapped.
            TapLast(app, "(image icon)");
            var plan = app.WaitFor("Разминка: 15 мин");
            Assert.Contains("== План занятия ==", plan);
            Assert.Contains("Группа: U-10 Север", plan);
            Assert.Contains("Квадрат 4x1", plan);
            Assert.Contains("Игра в отрыв", plan);

            app.Phone.Menu();
            app.Tap("Планы занятий");
            var list = app.WaitFor("Физические качества:");
            // Takes the first dd.MM.yyyy date that follows a tap marker in the plans list, and
            // opens the plan with that date.
            var first = Regex.Match(list, @"\(tap\) (\d\d\.\d\d\.\d{4})").Groups[1].Value;
            TapLast(app, first);
            plan = app.WaitFor("Разминка: 15 мин");
            Assert.Contains("== План занятия ==", plan);
            // The plan shows its date in the ru long date pattern ("D"), so the parsed date is
            // formatted that way for the comparison.
            Assert.Contains(DateTime.ParseExact(first, "dd.MM.yyyy", Ru).ToString("D", Ru), plan);
        }

        [Fact]
        public void NoPlansShowsNoData()
        {
            using var app = new AppSession();
            // The request is posted before sign-in, so the plans list loaded afterwards reflects
            // it and is expected to hold nothing.
            app.Post("/test/child/101?groups=13");
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            app.Phone.Menu();
            app.Tap("Планы занятий");
            Assert.Contains("Нет данных", app.WaitFor("== Планы занятий =="));
        }

        [Fact]
        public void ACoachIsRatedAndGetsAReview()
        {
            using var app = Open("Тренеры", "Сергей Иванов");
            app.Tap("Алексей Петров");
            var profile = app.WaitFor("Сын в восторге от тренировок!");
            Assert.Contains("Хорошо, но хотелось бы больше игр.", profile);
            app.Tap("Подробная информация");
            Assert.Contains("Тренер UEFA B, 12 лет с детьми.", app.WaitFor("РГУФКСМиТ"));

            // Collects the numbers of the empty-star links; there must be ten, one per rating
            // step.
            var stars = Regex.Matches(app.Screen, @"\[(\d+)\] link: ☆").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(10, stars.Count);
            // Index 6 is the seventh star, and tapping it fills seven of the ten.
            app.Phone.Tap(stars[6]);
            Assert.Contains("★ ★ ★ ★ ★ ★ ★ ☆ ☆ ☆", app.Screen);
            app.Tap("Оценить");
            app.WaitFor("Хотите оставить комментарий?");
            app.Phone.Answer("Да");
            app.WaitFor("Сообщение тренеру");
            app.Type("Оценка занятия", "Отличная тренировка");
            app.Type("Сообщение тренеру", "Спасибо!");
            app.Tap("Отправить");
            Assert.Contains("== Тренеры ==", app.WaitFor("Сергей Иванов"));

            var store = app.Get("/test/store");
            // [^}]* keeps each gap inside one stored object, so the coach, client, review, message
            // and seven stars must all belong to the same record.
            Assert.Matches("\"CoachId\":1,\"ClientId\":1,[^}]*\"Review\":\"Отличная тренировка\",\"MessageToCoach\":\"Спасибо!\",[^}]*\"NumberOfStars\":7", store);
            app.Tap("Алексей Петров");
            profile = app.WaitFor("Отличная тренировка");
            // On the profile the stars are printed without spaces.
            Assert.Contains("★★★★★★★☆☆☆", profile);
        }

        [Fact]
        public void RatingWithNoStarsIsRefusedAndAsksNothing()
        {
            using var app = Open("Тренеры", "Сергей Иванов");
            app.Tap("Сергей Иванов");
            app.WaitFor("Вы можете оценить");
            app.Tap("Оценить");
            // Waiting idle after the tap with no star chosen gives any dialog time to appear,
            // before the checks that none did and that no zero-star rating was stored.
            app.Phone.WaitIdle();
            Assert.Empty(app.Phone.Dialogs);
            Assert.DoesNotContain("\"NumberOfStars\":0", app.Get("/test/store"));
        }

        [Fact]
        public void NormativesShowTheirChartPoints()
        {
            using var app = Open("Нормативы", "Жонглирование");
            var screen = app.Screen;
            // Chart points are keyed by yyyy-MM-dd dates counted back from today, so at(-30) is
            // the date 30 days ago.
            string at(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
            // One normative's points fall (6.1, 5.9, 5.7) and another's rise (12, 20, 31), both at
            // 90, 60 and 30 days back.
            Assert.Contains($"{at(-90)} = 6.1, {at(-60)} = 5.9, {at(-30)} = 5.7", screen);
            Assert.Contains($"{at(-90)} = 12, {at(-60)} = 20, {at(-30)} = 31", screen);
            Assert.Contains("Бег 30 м", screen);
        }

        [Fact]
        public void VideoLessonsShowTheCourseItsLessonsAndProgress()
        {
            using var app = Open("Видеоуроки", "Интенсив «Техника» — месяц");
            app.Tap("Интенсив «Техника» — месяц");
            var detail = app.WaitFor("Урок 3. Удар");
            Assert.Contains("Мастер ведения", detail);
            // \s+ lets a count or title and its state sit on separate lines.
            Assert.Matches(@"2\s+Выполнено уроков", detail);
            Assert.Matches(@"Урок 1\. Ведение\s+Выполнено", detail);
            Assert.Matches(@"Урок 3\. Удар\s+Не выполнено", detail);
        }
    }
}
