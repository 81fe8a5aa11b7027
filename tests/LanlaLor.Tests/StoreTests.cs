/*
 * Exercises the store screens and checks both what they print and the orders the server stored,
 * read as JSON from the test store. OpenStore and OpenCart wait on predicates that also require
 * the menu to have closed and no loading indicator to remain, so later taps hit a settled screen.
 * Elements are found by text and tapped at an offset from that number; a cart line's quantity
 * controls, for example, sit at fixed distances after its name. After a filter, deletion or tab
 * change, WaitWithout holds until the old content is gone and the new content is shown, so no
 * assertion reads the previous list.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace LanlaLor.Tests
{
    // The store: catalogue, item detail, cart, online payment, orders; reached by the menu after sign-in.
    // Seed: shop "Магазин «Юниор»", cart = Мяч тренировочный ×1 (1 300) + Футболка тренировочная ×2 (900), one order in each state.
    public class StoreTests
    {
        static string OpenStore(AppSession app)
        {
            app.OpenFromMenu("Интернет-магазин");
            // The goalkeeper shirt at its price marks a loaded catalogue, and the menu and loading
            // markers must also be gone, all within 20 seconds.
            return app.Phone.WaitFor(s => s.Contains("Футболка вратарская | " + Rub("1 700,00")) && !s.Contains("-- menu --") && !s.Contains("loading:"), TimeSpan.FromSeconds(20));
        }

        static string OpenCart(AppSession app)
        {
            OpenStore(app);
            app.Tap("shopping-cart");
            // The cart is ready once its total shows and loading has ended.
            return app.Phone.WaitFor(s => s.Contains("Общая стоимость") && !s.Contains("loading:"), TimeSpan.FromSeconds(20));
        }

        /// <summary>
        /// Each order object of the store; a cart line is an order flagged InCart.
        /// </summary>
        static JsonObject[] Orders(AppSession app) =>
            JsonNode.Parse(app.Get("/test/store"))!["Orders"]!.AsArray().Select(o => o!.AsObject()).ToArray();

        /// <summary>
        /// Single throws unless exactly one order has the Id, so a deleted line is checked through
        /// Orders instead.
        /// </summary>
        static JsonObject Order(AppSession app, int id) => Orders(app).Single(o => (int)o["OrderId"]! == id);

        /// <summary>
        /// A missing or null flag counts as not in the cart.
        /// </summary>
        static bool InCart(JsonObject o) => o["InCart"]?.GetValue<bool>() == true;

        // Amounts as the ru culture writes them: no-break space between thousands, the rouble sign.
        static string Rub(string sum) => sum.Replace(' ', '\u00a0') + " ₽";

        /// <summary>
        /// Taps by number and waits for the app to settle.
        /// </summary>
        static void Tap(AppSession app, int n) { app.Phone.Tap(n); app.Phone.WaitIdle(); }

        /// <summary>
        /// Waits up to 10 seconds for gone to vanish while shown appears.
        /// </summary>
        static string WaitWithout(AppSession app, string gone, string shown) =>
            app.Phone.WaitFor(s => !s.Contains(gone) && s.Contains(shown), TimeSpan.FromSeconds(10));

        [Fact]
        public void CatalogueShowsTheSchoolsItemsFiltersByTickedCategoriesAndCountsTheCart()
        {
            using var app = new AppSession();
            var screen = OpenStore(app);
            // The badge after the cart icon counts lines: the seed has two lines holding three
            // items, and adding a third line later makes it 3.
            Assert.Contains("shopping-cart-solid.svg/)\n2\n", screen);
            // The game shirt is listed with two amounts.
            Assert.Contains("Футболка игровая | " + Rub("1 800,00") + " | " + Rub("1 500,00"), screen);
            Assert.Contains("Ветровка", screen);

            app.Tap("Категории");
            app.Tap("Мячи");
            // Ticking one subcategory leaves its parent partly ticked ([-]).
            Assert.Contains("checkbox [-] Инвентарь", app.Screen);
            app.Tap("Поиск");
            // The list is taken as refiltered to balls only once the game shirt has vanished.
            screen = WaitWithout(app, "Футболка игровая", "Мяч матчевый");
            Assert.Contains("Мяч тренировочный", screen);
            Assert.Contains("Мяч матчевый", screen);
            Assert.Contains("Мяч футзальный", screen);
            Assert.DoesNotContain("Щитки детские", screen);
        }

        [Fact]
        public void SearchByNameFindsTheMatchingItemsOnly()
        {
            using var app = new AppSession();
            OpenStore(app);
            // A fragment of the name finds both goalkeeper items and no ball.
            app.Type("Название товара", "вратар");
            app.Tap("Поиск");
            var screen = WaitWithout(app, "Футболка игровая", "Шорты вратарские");
            Assert.Contains("Шорты вратарские", screen);
            Assert.Contains("Футболка вратарская", screen);
            Assert.DoesNotContain("Мяч", screen);
        }

        [Fact]
        public void ItemDetailZoomsAPhotoPricesTheChosenSizeAndAddsToTheCart()
        {
            using var app = new AppSession();
            OpenStore(app);
            app.Tap("(tap) Мяч матчевый");
            var screen = app.WaitFor("В корзину");
            // The detail shows two amounts for one ball, 3 900 and 3 500.
            Assert.Contains(Rub("3 900,00") + "\n" + Rub("3 500,00"), screen);

            // The element right after the carousel is its first photo, and tapping it opens the
            // full-size picture page.
            Tap(app, app.Phone.Find("carousel") + 1);
            screen = WaitWithout(app, "В корзину", "== Мяч матчевый ==");
            Assert.Contains("== Мяч матчевый ==\npicture: " + app.ServerUrl + "/files/item-6-1-full.png", screen);
            app.Phone.Back();
            app.WaitFor("В корзину");

            var quantity = app.Phone.Find("entry");
            // The element after the quantity entry raises the quantity to 2, which doubles both
            // amounts to 7 800 and 7 000.
            Tap(app, quantity + 1);
            Assert.Contains(Rub("7 800,00") + "\n" + Rub("7 000,00"), app.WaitFor("\"2\""));
            // Size index 1 adds 200 per ball: 4 100 × 2 = 8 200 and 3 700 × 2 = 7 400.
            app.Phone.Pick(app.Phone.Find("picker Размер мяча"), 1);
            Assert.Contains(Rub("8 200,00") + "\n" + Rub("7 400,00"), app.WaitFor(Rub("8 200,00")));

            app.Tap("В корзину");
            Assert.Contains("toast: Товар добавлен в корзину", app.WaitFor("toast: Товар добавлен в корзину"));
            Assert.Contains("shopping-cart-solid.svg/)\n3\n", app.WaitFor("shopping-cart-solid.svg/)\n3\n"));
            var added = Orders(app).Single(o => InCart(o) && (int)o["ItemId"]! == 6);
            Assert.Equal(2, (int)added["Quantity"]!);
            // The stored unit price is the second amount per ball for the chosen size, 3 700, with
            // quantity 2.
            Assert.Equal(3700, (double)added["UnitPrice"]!);
        }

        [Fact]
        public void ADependentOptionShowsForItsParentsValueAndStaysInThePriceAndTheCart()
        {
            using var app = new AppSession();
            OpenStore(app);
            app.Tap("(tap) Футболка игровая");
            // The colour picker depends on the size and is absent until a size is chosen.
            Assert.DoesNotContain("picker Цвет", app.WaitFor("В корзину"));
            app.Phone.Pick(app.Phone.Find("picker Размер"), 2); // L
            // Size L brings up the colour picker and raises the amount to 1 900.
            Assert.Contains("picker Цвет", app.WaitFor(Rub("1 900,00")));
            app.Phone.Pick(app.Phone.Find("picker Цвет"), 1);
            // Choosing blue sets the amount to 1 650, which is the unit price stored with the
            // line, along with the colour among its characteristic values.
            var screen = app.WaitFor(Rub("1 650,00"));
            Assert.Contains("picker Цвет: Синий", screen);

            app.Tap("В корзину");
            app.WaitFor("toast: Товар добавлен в корзину");
            var added = Orders(app).Single(o => InCart(o) && (int)o["ItemId"]! == 1);
            Assert.Equal(1650, (double)added["UnitPrice"]!);
            Assert.Contains(added["ItemCharacteristicValues"]!.AsArray(), v => (string)v!["Name"]! == "Цвет" && (string)v["Value"]! == "Синий");
        }

        [Fact]
        public void CartChangesQuantityDeletesALineAndSendsAnOfflineOrder()
        {
            using var app = new AppSession();
            // Posted before the cart opens; the cart then offers a purchase request in place of
            // checkout.
            app.Post("/test/franchisee/1?offlineOnly=True");
            var screen = OpenCart(app);
            Assert.Contains("Мяч тренировочный | Размер мяча : 4 | 1 | " + Rub("1 300,00"), screen);
            Assert.Contains("Футболка тренировочная | Размер : M | 2 | " + Rub("1 800,00"), screen);
            // The total is 1 300 + 1 800 = 3 100.
            Assert.Contains(Rub("3 100,00"), screen);
            Assert.DoesNotContain("Оформить заказ", screen);

            var ball = app.Phone.Find("Мяч тренировочный");
            // Four elements after the ball's name is its plus: quantity 2 gives 2 600 and a total
            // of 2 600 + 1 800 = 4 400, and the server saves the new quantity.
            Tap(app, ball + 4);
            Assert.Contains("Мяч тренировочный | Размер мяча : 4 | 2 | " + Rub("2 600,00"), app.WaitFor(Rub("4 400,00")));
            Assert.Equal(2, (int)Order(app, 1)["Quantity"]!);

            // Five elements after a line's name deletes it: the shirt goes, the total drops to 2
            // 600, and order 2 leaves the store.
            Tap(app, app.Phone.Find("Футболка тренировочная") + 5);
            Assert.Contains("Общая стоимость: \n" + Rub("2 600,00"), WaitWithout(app, "Футболка тренировочная", "Общая стоимость"));
            Assert.DoesNotContain(Orders(app), o => (int)o["OrderId"]! == 2);

            // Sending the request takes order 1 out of the cart in state 1.
            app.Tap("Отправить заявку на покупку");
            app.WaitFor("toast: Заказ создан");
            var order = Order(app, 1);
            Assert.False(InCart(order));
            Assert.Equal(1, (int)order["State"]!);
        }

        [Fact]
        public void CartMinusStopsAtOneAndAnEmptyCartSaysSo()
        {
            using var app = new AppSession();
            OpenCart(app);
            // Two elements after the name is the minus, and at quantity 1 it changes nothing on
            // the screen or on the server.
            Tap(app, app.Phone.Find("Мяч тренировочный") + 2);
            Assert.Contains("Мяч тренировочный | Размер мяча : 4 | 1 | " + Rub("1 300,00"), app.Screen);
            Assert.Equal(1, (int)Order(app, 1)["Quantity"]!);

            Tap(app, app.Phone.Find("Мяч тренировочный") + 5);
            WaitWithout(app, "Мяч тренировочный", "Общая стоимость");
            Tap(app, app.Phone.Find("Футболка тренировочная") + 5);
            Assert.Contains("Общая стоимость: \n" + Rub("0,00"), WaitWithout(app, "Футболка тренировочная", "Общая стоимость"));
            // With both lines deleted no order stays in the cart, and the reopened cart shows its
            // empty message without checkout.
            Assert.DoesNotContain(Orders(app), InCart);
            app.Phone.Back();
            app.WaitFor("Категории");
            app.Tap("shopping-cart");
            Assert.DoesNotContain("Оформить заказ", app.WaitFor("Ваша корзина пуста."));
        }

        [Fact]
        public void PayingOnlineFailsUntilTheBankMarksItPaidThenTheOrderIsConfirmed()
        {
            using var app = new AppSession();
            OpenCart(app);
            app.Tap("Оформить заказ");
            var screen = app.WaitFor("Подтвердить");
            Assert.Contains("== Покупка товаров ==", screen);
            Assert.Contains("Мяч тренировочный", screen);
            Assert.Contains("Футболка тренировочная", screen);
            Assert.Contains(Rub("3 100,00"), screen);

            // Confirming reaches the fail page; the order stays in the cart, flagged as being
            // processed by the payment system.
            app.Tap("Подтвердить");
            screen = app.WaitFor("Оплата не прошла");
            Assert.Contains("/Fail", screen);
            Assert.True(InCart(Order(app, 1)));
            Assert.True(Order(app, 1)["IsBeingProcessedByPaymentSystem"]!.GetValue<bool>());

            app.Phone.Back();
            app.WaitFor("Подтвердить");
            // Marking the last payment paid lets the next confirmation succeed, ending on the
            // child's card with both orders out of the cart in state 2.
            app.Post("/test/pay/last");
            app.Tap("Подтвердить");
            app.WaitFor("Личная карточка");
            foreach (var id in new[] { 1, 2 })
            {
                Assert.False(InCart(Order(app, id)));
                Assert.Equal(2, (int)Order(app, id)["State"]!);
            }
        }

        [Fact]
        public void OrdersTabsListTheOrdersInEachState()
        {
            using var app = new AppSession();
            OpenCart(app);
            app.Tap("Заказы");
            var screen = app.WaitFor("Щитки детские");
            Assert.Contains("== Заказы ==", screen);
            Assert.DoesNotContain("Футболка игровая", screen);

            // Each tab waits until the previous tab's item (other) is gone and its own item is
            // shown; the first tab's other is the item of the list shown on opening.
            foreach (var (tab, item, other) in new[] { ("Подтвержден", "Футболка игровая", "Щитки детские"), ("Доставлен", "Фишки (набор)", "Футболка игровая"),
                ("Отклонен", "Шорты игровые", "Фишки (набор)"), ("Возвращён", "Ветровка", "Шорты игровые") })
            {
                app.Tap(tab);
                screen = WaitWithout(app, other, item);
                // The delivered tab also lists the match ball.
                if (tab == "Доставлен") Assert.Contains("Мяч матчевый", screen);
            }
        }
    }
}
