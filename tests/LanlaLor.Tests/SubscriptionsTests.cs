/*
 * Covers the subscription screens reached from the child's card: their states and popups, visits,
 * buying a new subscription, paying a debt, the web form payment and donations. Payments run in a
 * web view whose result pages end in /Fail or /Success, and WatchWebPages records each address
 * with the screen at that moment so tests can check where a payment ended and what it showed.
 * Payments are recorded unpaid first, and posting /test/pay/last marks the latest one paid, so
 * tests confirm once to see the failure and again after marking to see success. Two tests navigate
 * straight to a payment page with a parameter dictionary instead of going through the choice
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.Enums;
using LanlaLor.Helpers;
using LanlaLor.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace LanlaLor.Tests
{
    // Subscriptions, visits, new subscription, payments, donations.
    public class SubscriptionsTests
    {
        // Signs in and opens all the child's subscriptions from the child's card.
        static AppSession OpenSubscriptions()
        {
            var app = new AppSession();
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            // The card's subscriptions button leads to the list, and the buy button marks it as
            // loaded.
            app.Tap("[ Абонементы ]");
            app.WaitFor("Купить абонемент");
            return app;
        }

        // Every page a web view of the app reaches, with the screen at that moment.
        static List<(string Url, string Screen)> WatchWebPages(AppSession app)
        {
            // Holds the tuples shared with the handlers, which add to it under a lock on the list
            // itself.
            var pages = new List<(string, string)>();
            // The handler is attached on the phone's thread and sees only web views added after
            // this call, so it has to run before the payment page opens.
            app.Phone.Run(() => Application.Current.DescendantAdded += (s, e) =>
            {
                if (e.Element is WebView web)
                {
                    // A navigation start is kept with its address prefixed "navigating " and a
                    // null screen, which the asserts skip by testing Screen for null.
                    web.Navigating += (ws, we) => { lock (pages) pages.Add(("navigating " + we.Url, null)); };
                    // A finished navigation keeps its address and the screen captured at that
                    // moment.
                    web.Navigated += (ws, we) => { lock (pages) pages.Add((we.Url, app.Phone.Screen())); };
                }
            });
            return pages;
        }

        [Fact]
        public void SubscriptionsShowStateAndPriceAndTheDepositAndClubCardPopups()
        {
            using var app = OpenSubscriptions();
            var screen = app.Screen;
            Assert.Contains("== Абонементы ==", screen);
            Assert.Contains("Действует сегодня", screen);
            Assert.Contains("Будущий", screen);
            Assert.Contains("Заморожен", screen);
            Assert.Contains("800,00", screen); // 4 800,00 (a no-break space)
            Assert.Contains("Использовано занятий: 3 из 8", screen);
            Assert.Contains("Абонемент выдан в долг. Пожалуйста, оплатите его.", screen);

            // The first toolbar icon opens the deposits popup, and the one after it the club
            // cards.
            app.Phone.Tap(app.Phone.Find("toolbar: icon"));
            screen = app.WaitFor("Депозиты");
            Assert.Contains("500,00", screen);
            app.Tap("ОК");
            app.Phone.Tap(app.Phone.Find("toolbar: icon") + 1);
            screen = app.WaitFor("Клубные карты");
            Assert.Contains("№ 100200300", screen);
            Assert.Contains("Футбольная школа «Юниор» Север", screen);
            // Tap returns the screen after the popup closes, back on the subscriptions list.
            Assert.Contains("Абонементы", app.Tap("ОК"));
        }

        [Fact]
        public void VisitsOfASubscriptionOrTheEmptyState()
        {
            using var app = OpenSubscriptions();
            // The third card is the lesson subscription with three visits.
            app.Phone.Tap(app.Phone.Find("Посещения") + 2);
            var screen = app.WaitFor("Дата");
            // Splitting on a word gives one more piece than it has occurrences, so three visit
            // rows give four pieces.
            Assert.Equal(3, screen.Split("Группа").Length - 1);
            Assert.Contains("U-10 Север", screen);
            // On the group's lesson days (Mon, Wed, Fri at 18:00), within the subscription's period (from 20 days ago).
            var visits = Regex.Matches(screen, @"(\d\d\.\d\d\.\d{4}) 18:00").Select(m => DateTime.ParseExact(m.Groups[1].Value, "dd.MM.yyyy", null)).ToList();
            Assert.Equal(3, visits.Count);
            Assert.All(visits, v => Assert.Contains(v.DayOfWeek, new[] { DayOfWeek.Monday, DayOfWeek.Wednesday, DayOfWeek.Friday }));
            // Both bounds are inclusive, from 20 days back to yesterday.
            Assert.All(visits, v => Assert.InRange(v, DateTime.Today.AddDays(-20), DateTime.Today.AddDays(-1)));
            app.Phone.Back();
            app.WaitFor("Купить абонемент");
            // The first is the future one: no visits yet.
            Assert.Contains("Нет данных", app.Tap("Посещения"));
        }

        [Fact]
        public void NewSubscriptionChosenLeadsToThePaymentScreenWithTheSum()
        {
            using var app = OpenSubscriptions();
            app.Tap("Купить абонемент");
            app.WaitFor("Выберите тип абонемента");
            // Item 1 of the type picker is the monthly unlimited subscription, priced 6 000.
            app.Phone.Pick(app.Phone.Find("picker : 8 занятий"), 1);
            app.Phone.WaitIdle();
            var screen = app.Screen;
            Assert.Contains("Безлимит на месяц", screen);
            // Substring(2) drops the "6" and the space, leaving "000,00", because the screen has a
            // no-break space there.
            Assert.Contains("6 000,00".Substring(2), screen);
            app.Phone.Pick(app.Phone.Find("picker : Безлимит на месяц") + 1, 2); // the month after next
            app.Tap("Купить");
            screen = app.WaitFor("Подтвердить");
            Assert.Contains("Ученик: Максим Смирнов", screen);
            Assert.Contains("Группа: U-10 Север", screen);
            Assert.Contains("Абонемент: Безлимит на месяц", screen);
            // The payment is recorded unpaid for the whole 6 000.
            Assert.Contains("\"Kind\":\"subscription\",\"Sum\":6000,\"Paid\":false", app.Get("/test/payments"));
            // Paid, it covers the whole month chosen.
            app.Post("/test/pay/last");
            // The chosen month is two months after the current one: from any day in month M, the
            // subscription runs from the first to the last day of month M + 2.
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(2);
            var created = JsonNode.Parse(app.Get("/test/store"))!["Subscriptions"]!.AsArray().Last()!;
            Assert.Equal(month, (DateTime)created["StartDateTime"]!);
            // AddMonths(1).AddDays(-1) is the last day of that month, whatever its length.
            Assert.Equal(month.AddMonths(1).AddDays(-1), (DateTime)created["EndDateTime"]!);
        }

        [Fact]
        public void ThePaymentScreenWithoutAPriceShowsTheError()
        {
            using var app = OpenSubscriptions();
            app.Tap("Купить абонемент");
            app.WaitFor("Выберите тип абонемента");
            // What "Buy" passes, less the price: the payment screen has nothing to pay for.
            app.Phone.Run(() => BaseViewModel.NavigateToAsync(PageNameEnum.SubscriptionPay, NavigationModeEnum.Normal, new Dictionary<string, object>
            {
                ["CurrentGroup"] = new GroupObject { Id = 11, Name = "U-10 Север" },
                ["Months"] = DateTime.Today,
                ["StartDate"] = DateTime.Today,
                ["CurrentChild"] = new ChildObject { Id = 101 },
            }));
            // Without a price the page reports that its data could not be loaded and offers no
            // confirmation.
            var screen = app.WaitFor("Не удалось загрузить данные");
            Assert.Contains("== Покупка абонемента ==", screen);
            Assert.DoesNotContain("Подтвердить", screen);
        }

        [Fact]
        public void AGroupWithoutPricesOffersTheSchoolsPhone()
        {
            using var app = OpenSubscriptions();
            app.Tap("Купить абонемент");
            app.WaitFor("Выберите тип абонемента");
            // Item 1 of the group picker is a group with no prices, so online payment is off and
            // the school's phone is offered.
            app.Phone.Pick(app.Phone.Find("picker : U-10 Север"), 1);
            app.Phone.WaitIdle();
            var screen = app.Screen;
            Assert.Contains("Онлайн-оплата в вашей школе недоступна", screen);
            Assert.DoesNotContain("Купить", screen);
            app.Tap("+74950000010");
            // Tapping the number records its opening in DeviceStandIn.Opened.
            Assert.Contains(DeviceStandIn.Opened, o => o.Contains("+74950000010"));
        }

        [Fact]
        public void PayingADebtFailsUntilThePaymentIsMarkedPaid()
        {
            using var app = OpenSubscriptions();
            var pages = WatchWebPages(app);
            app.Tap("Оплатить");
            var pay = app.WaitFor("Подтвердить");
            // As above, dropping two characters avoids the no-break space in 2 400,00.
            Assert.Contains("2 400,00".Substring(2), pay);
            Assert.Contains("Абонемент: Абонемент на занятия", pay);
            app.Tap("Подтвердить");
            // The bank's page answers unpaid; the app leaves the payment for the child's card.
            app.WaitFor("Ближайшее занятие");
            // The fail page was reached and showed the failure text before the app went back to
            // the card.
            Assert.Contains(pages, p => p.Url.EndsWith("/Fail") && p.Screen != null && p.Screen.Contains("Оплата не прошла"));

            app.Tap("[ Абонементы ]");
            app.WaitFor("Купить абонемент");
            app.Tap("Оплатить");
            app.WaitFor("Подтвердить");
            // With the payment marked paid, the next confirmation reaches the success page, and
            // the debt notice leaves the list.
            app.Post("/test/pay/last");
            app.Tap("Подтвердить");
            app.WaitFor("Ближайшее занятие");
            Assert.Contains(pages, p => p.Url.EndsWith("/Success") && p.Screen != null && p.Screen.Contains("Оплата прошла"));
            app.Tap("[ Абонементы ]");
            Assert.DoesNotContain("Абонемент выдан в долг", app.WaitFor("Купить абонемент"));
        }

        [Fact]
        public void TheWebFormPaymentOpensItsFormAddressWithTheToken()
        {
            using var app = OpenSubscriptions();
            app.Tap("Купить абонемент");
            app.WaitFor("Выберите тип абонемента");
            var pages = WatchWebPages(app);
            // Nothing in the app navigates here; the parameters are those its view model reads.
            app.Phone.Run(() => BaseViewModel.NavigateToAsync(PageNameEnum.IXRITORSubscriptionPay, NavigationModeEnum.Normal, new Dictionary<string, object>
            {
                ["CurrentGroup"] = new GroupObject { Id = 11, Name = "U-10 Север" },
                ["Months"] = DateTime.Today,
                ["StartDate"] = DateTime.Today,
                ["CurrentChild"] = new ChildObject { Id = 101 },
                ["CurrentPrice"] = new SubscriptionPriceObject { Id = 2, SubscriptionType = SubscriptionType.Month },
            }));
            // The form (sent with the sign-in token) started a payment and led to the payment page; the unpaid
            // result page of the school's service ends it and the app returns to the subscriptions.
            app.WaitFor("Купить абонемент");
            // The form's payment carries the monthly price's sum and Id 2.
            Assert.Contains("\"Kind\":\"subscription\",\"Sum\":6000,\"Paid\":false", app.Get("/test/payments"));
            Assert.Contains("\"PriceId\":2", app.Get("/test/payments"));
            // The fail page is checked as a navigation start, with no screen captured for it.
            Assert.Contains(pages, p => p.Url.StartsWith("navigating ") && p.Url.EndsWith("/Fail"));
            Assert.Contains("== Абонементы ==", app.Screen);
        }

        [Fact]
        public void DonationsAreListedAndPayingOneOpensItsPaymentPage()
        {
            using var app = new AppSession();
            app.SignIn();
            app.WaitFor("Ближайшее занятие");
            var pages = WatchWebPages(app);
            app.Phone.Menu();
            app.Tap("Пожертвования");
            var screen = app.WaitFor("Пожертвовать");
            Assert.Contains("U-10 Север", screen);
            Assert.Contains("Смирнов Максим", screen);
            Assert.Contains("500,00", screen);
            app.Tap("Пожертвовать");
            // The wait ends once the donations screen is back and at least one page has been
            // recorded.
            app.Phone.WaitFor(s => s.Contains("Пожертвовать") && pages.Count > 0, TimeSpan.FromSeconds(20));
            Assert.Contains(pages, p => p.Url.EndsWith("/Fail") && p.Screen != null && p.Screen.Contains("Оплата не прошла"));
            // The donation payment was recorded unpaid for 500.
            Assert.Contains("\"Kind\":\"donation\",\"Sum\":500,\"Paid\":false", app.Get("/test/payments"));
        }
    }
}
