/*
 * Drives the meetings and insurance pages through the menu of a signed-in app and checks both the
 * screen text and the store's Signups and Insurances tables. Expected dates are built from today,
 * so they match only if the server places its events relative to the current day in the same way.
 * Payments first fail; a post to /test/pay/last before "Повторить оплату" then lets the retry
 * succeed, after which the store shows the order paid.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xamarin.Essentials;
using Xunit;

namespace LanlaLor.Tests
{
    // Meetings (list, sign-up, tickets) and insurance (list, detail, buying, outside policies), reached through the menu.
    public class EventsInsuranceTests
    {
        /// <summary>
        /// Each call builds a new session, signs in, opens the menu row and waits for a text that
        /// proves the page has loaded. The caller disposes the session.
        /// </summary>
        static AppSession Open(string menuRow, string waitFor)
        {
            var app = new AppSession();
            app.OpenFromMenu(menuRow);
            app.WaitFor(waitFor);
            return app;
        }

        static JsonArray Table(AppSession app, string name) => JsonNode.Parse(app.Get("/test/store"))[name].AsArray();

        /// <summary>
        /// Child 101 is the one the app shows. Returns null while no signup exists, which the
        /// sign-up test checks before sending the form.
        /// </summary>
        static JsonNode Signup(AppSession app, int meetingId) => Table(app, "Signups").FirstOrDefault(x => (int)x["MeetingDateId"] == meetingId && (int)x["ChildId"] == 101);

        /// <summary>
        /// For example, At(5, 12) gives the date five days from today at 12:00, formatted as
        /// "dd.MM.yyyy HH:mm".
        /// </summary>
        static string At(int days, int hour) => DateTime.Today.AddDays(days).AddHours(hour).ToString("dd.MM.yyyy HH:mm");

        /// <summary>
        /// Waits up to 20 seconds until every text is on screen at the same time.
        /// </summary>
        static string Wait(AppSession app, params string[] texts) => app.Phone.WaitFor(s => texts.All(s.Contains), TimeSpan.FromSeconds(20));

        [Fact]
        public void MeetingsShowUpcomingAndPastEventsInTheirTabs()
        {
            using var app = Open("Мероприятия", "Родительское собрание");
            var planned = app.Screen;
            Assert.Contains("== Мероприятия ==", planned);
            Assert.Contains("[ Запланированные ]", planned);
            Assert.Contains("Матч «Юниор» — «Звезда»", planned);
            Assert.Contains(At(5, 12), planned);
            Assert.Contains("Стадион «Север», ул. Спортивная, 1", planned);
            Assert.Contains("Записались", planned);
            // Occurrences are counted as pieces minus one, so two pieces too many means two
            // buttons.
            Assert.Equal(2, planned.Split("[ Записаться ]").Length - 1); // the parents' meeting is signed up already
            Assert.DoesNotContain("Весёлые старты", planned); // another school's event
            Assert.DoesNotContain("Товарищеский матч, нужны билеты.", planned);
            app.Tap("[  ]"); // the info button opens the description
            Assert.Contains("Товарищеский матч, нужны билеты.", app.Screen);

            app.Tap("Прошедшие");
            var past = Wait(app, "Турнир выходного дня №12"); // 10 a page: reaching the end loads the rest
            // "\r" is removed so that the "\n" after "№1" matches on either line ending, which
            // tells "№1" apart from "№10"–"№12".
            Assert.Contains("Турнир выходного дня №1\n", past.Replace("\r", ""));
            Assert.DoesNotContain("Матч «Юниор» — «Звезда»", past);
        }

        [Fact]
        public void SigningUpSendsTheFormAndTheEventShowsTheChildSignedUp()
        {
            using var app = Open("Мероприятия", "Матч «Юниор» — «Звезда»");
            app.Tap("Записаться");
            var form = app.WaitFor("Подтвердить");
            Assert.Contains("Запись на мероприятие «Матч «Юниор» — «Звезда»»", form);
            Assert.Contains("Взрослый", form);
            Assert.Contains("Детский", form);
            Assert.Contains("Футбольная школа «Юниор» Север", form);
            Assert.Null(Signup(app, 601));
            app.Tap("Подтвердить");
            app.WaitFor("== Расписание ==");
            Assert.True((bool)Signup(app, 601)["SignedUp"]);

            app.Phone.Menu();
            app.Tap("Мероприятия");
            var list = app.WaitFor("Родительское собрание");
            // Signing up for 601 leaves one sign-up button where there were two.
            Assert.Equal(1, list.Split("[ Записаться ]").Length - 1);
        }

        [Fact]
        public void ATicketIsPaidOnlyOnceTheBillingPageSaysPaid()
        {
            using var app = Open("Мероприятия", "Матч «Юниор» — «Звезда»");
            app.Tap("Купить билет");
            var form = app.WaitFor("Оплатить");
            Assert.Contains("== Покупка билета ==", form);
            Assert.Contains("Товарищеский матч, нужны билеты.", form);
            app.Tap("Оплатить"); // no category chosen: nothing happens
            Assert.Contains("== Покупка билета ==", app.Screen);
            Assert.DoesNotContain("web:", app.Screen);

            // Index 1 picks a ticket category, which the store later holds as TicketCategoryId 2.
            app.Phone.Pick(app.Phone.Find("picker"), 1);
            app.Tap("Оплатить");
            var fail = app.WaitFor("Оплата не прошла");
            Assert.Contains("/Fail", fail);
            Assert.Contains("300 ₽", fail);
            // The nullable cast with ?. treats a missing signup or Paid field as unpaid.
            Assert.NotEqual(true, (bool?)Signup(app, 601)?["Paid"]);

            app.Post("/test/pay/last");
            app.Tap("Повторить оплату");
            Assert.Contains("== Личная карточка ==", app.WaitFor("Ближайшее занятие"));
            Assert.True((bool)Signup(app, 601)["Paid"]);
            Assert.Equal(2, (int)Signup(app, 601)["TicketCategoryId"]);
        }

        [Fact]
        public void AFixedPriceEventWithoutTicketCategoriesSaysThereAreNone()
        {
            using var app = Open("Мероприятия", "Мастер-класс вратарей");
            var buy = System.Text.RegularExpressions.Regex.Matches(app.Screen, @"\[(\d+)\] \[ Купить билет \]");
            // Each match captures the tap index in front of a buy button; the last match is used.
            app.Phone.Tap(int.Parse(buy[^1].Groups[1].Value)); // the master class's (the parents' meeting sells none)
            var screen = Wait(app, "== Покупка билета ==", "Билетов на это мероприятие нет");
            Assert.DoesNotContain("[ Оплатить ]", screen);
            Assert.DoesNotContain("web:", screen);
        }

        [Fact]
        public void InsurancesListThePoliciesAndADetailOpensThePolicyLink()
        {
            using var app = Open("Страховка", "Истекший");
            var list = app.Screen;
            Assert.Contains("Активный", list);
            Assert.Contains("add.svg", list);
            app.Tap("Истекший"); // bought elsewhere: no detail
            Assert.Contains("Истекший", app.Screen);
            app.Tap("Активный");
            // The detail page shows the phone number and the policy link, and tapping the link
            // records the PDF in DeviceStandIn.Opened.
            Assert.Contains("8-800-000-0-000", app.WaitFor("Скачать страховой полис"));
            app.Tap("Скачать страховой полис");
            Assert.Contains(DeviceStandIn.Opened, o => o.Contains("/files/insurance-701.pdf"));
        }

        [Fact]
        public void BuyingAPolicyComputesItsCostAndListsItOncePaid()
        {
            using var app = Open("Страховка", "Истекший");
            app.Tap("add.svg");
            app.Phone.Answer("Купить страховку");
            Wait(app, "Стоимость:", "750"); // one competition, 30 days, 50 000 ₽: 0.05% a day
            app.Phone.Pick(app.Phone.Find("picker"), 1); // a year
            // A year's policy costs 1% of the sum, so 50 000 gives 500.
            Wait(app, "Стоимость:", "500", "в течении одного года");
            app.Phone.Type(app.Phone.Find("slider"), "150000");
            app.Tap("Покрытие 24 часа в сутки");
            Wait(app, "Стоимость:", "2250"); // 1% of 150 000, ×1.5 around the clock
            app.Tap("Купить полис");

            var form = app.WaitFor("Согласен с условиями");
            Assert.Contains("entry Фамилия ребёнка: \"Смирнов\"", form);
            Assert.Contains("entry Отчество ребёнка: \"Андреевич\"", form);
            Assert.Contains($"entry Телефон: \"{Seed.Phone}\"", form);
            Assert.DoesNotContain("Название соревнования", form);
            // The pay button stays disabled until the conditions checkbox is ticked.
            Assert.Contains("[ Оплатить ] (disabled)", form);
            app.Tap("checkbox");
            app.Tap("Публичная оферта");
            Assert.Contains(DeviceStandIn.Opened, o => o.Contains("goprotect"));
            app.Tap("Оплатить");
            var fail = app.WaitFor("Оплата не прошла");
            Assert.Contains("2250 ₽", fail);
            // The failed payment adds no policy, so the store still holds its two policies.
            Assert.Equal(2, Table(app, "Insurances").Count);

            app.Post("/test/pay/last");
            app.Tap("Повторить оплату");
            var list = app.WaitFor("Страховка\n");
            var bought = Table(app, "Insurances").Last();
            Assert.NotNull(bought["OrderId"]);
            // Three tappable rows, two of them active: the two that were there before plus the one
            // just bought.
            Assert.Equal(3, list.Split("(tap) ").Length - 1);
            Assert.Equal(2, list.Split("Активный").Length - 1);
        }

        [Fact]
        public void APolicyTypeSetsItsEndDateAndItsEventFields()
        {
            using var app = Open("Страховка", "Истекший");
            app.Tap("add.svg");
            app.Phone.Answer("Купить страховку");
            var start = DateTime.Today.AddDays(1);
            // The date is formatted on the app's thread, so "d" uses the same culture as the
            // screen. A 30-day policy from tomorrow ends 29 days after it, because the start day
            // counts; a 90-day camp ends 89 days after it.
            string Day(DateTime d) => app.Phone.Run(() => "date: " + d.ToString("d"));
            Assert.Contains(Day(start.AddDays(29)), Wait(app, "30 дней"));
            app.Phone.Pick(app.Phone.Find("picker"), 2); // a sports camp
            Assert.Contains(Day(start.AddDays(89)), Wait(app, "90 дней"));
            app.Phone.Type(app.Phone.Find(Day(start.AddDays(89))), start.AddDays(-3).ToString("yyyy-MM-dd")); // an end before the start is not taken
            Assert.DoesNotContain(Day(start.AddDays(-3)), app.Screen);
            app.Tap("Купить полис");
            var form = app.WaitFor("Согласен с условиями");
            Assert.Contains("Название лагеря", form);
            Assert.DoesNotContain("Название соревнования", form);
        }

        [Fact]
        public void AnOutsidePolicyIsListedAndAnEndBeforeItsStartIsRefused()
        {
            using var app = Open("Страховка", "Истекший");
            app.Tap("add.svg");
            app.Phone.Answer("Добавить страховку");
            app.WaitFor("== Добавление страхового полиса ==");
            // The end-date field is the entry right after the first "date:" item.
            var end = app.Phone.Find("date:") + 1;
            app.Phone.Type(end, DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            app.Tap("Добавить");
            Assert.Contains("== Добавление страхового полиса ==", app.Screen); // ErpServer refused it: the page stays
            Assert.Equal(2, Table(app, "Insurances").Count);

            app.Phone.WaitFor(s => s.Contains("date:") && !s.Contains("loading:"), TimeSpan.FromSeconds(20)); // the refused post is tried 3 times
            end = app.Phone.Find("date:") + 1;
            app.Phone.Type(end, DateTime.Today.AddDays(60).ToString("yyyy-MM-dd"));
            app.Tap("Добавить");
            var list = app.WaitFor("Истекший");
            Assert.Equal(3, list.Split("(tap) ").Length - 1);
            var added = Table(app, "Insurances").Last();
            Assert.Null(added["OrderId"]);
            // Only the date part is compared, since the stored value may carry a time.
            Assert.Equal(DateTime.Today.AddDays(60), DateTime.Parse((string)added["EndDate"]).Date);
            app.Phone.Tap(app.Phone.Find("Активный") + 1); // the new row, after the bought policy
            Assert.Contains("add.svg", app.Screen); // bought elsewhere: no detail
        }
    }
}
