/*
 * Exercises the learning screens end to end through AppSession: homework tasks and their answer
 * files, education materials split by school type, sliders and the tests behind them. Tests find
 * controls by reading the phone's text dump, where each tappable element starts its line with its
 * index in brackets. TapBelow, Shows and Row turn that text into the index to tap or into one
 * row's block of text. Results are confirmed against the server store fetched from /test/store,
 * with Until polling because the store may change only after the tap. Handed and Upload put a
 * random file in the picker queue before the app asks for one.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Essentials;
using Xunit;

namespace LanlaLor.Tests
{
    // Homework, education materials, sliders and tests, reached through sign-in and the menu.
    public class LearningTests
    {
        static AppSession Open(string menuItem, string title)
        {
            var app = new AppSession();
            app.OpenFromMenu(menuItem);
            // The page counts as open once its heading shows, the menu has closed and no loading
            // line with that prefix remains; the heading alone could catch it half-loaded.
            app.Phone.WaitFor(s => s.Contains($"== {title} ==") && !s.Contains("-- menu --") && !s.Contains("loading: З"), TimeSpan.FromSeconds(20));
            return app;
        }

        // Taps the (skip+1)-th element showing `text` below the first line showing `below`.
        static string TapBelow(AppSession app, string below, string text, int skip = 0)
        {
            // Works on the text dump, where each tappable element's line begins with "[index]".
            var lines = app.Phone.Screen().Split('\n');
            // FindIndex gives -1 when `below` is missing, and Skip(-1) skips nothing, so the
            // search then covers the whole screen.
            var from = Array.FindIndex(lines, l => Shows(l, below));
            // Only element lines count, and `skip` picks later matches, e.g. skip: 1 taps the
            // second radio under a question; First throws when there are too few.
            var line = lines.Skip(from).Where(l => Shows(l, text) && Regex.IsMatch(l, @"^\s*\[\d+\]")).Skip(skip).First();
            // The bracketed number is the element index the phone taps.
            app.Phone.Tap(int.Parse(Regex.Match(line, @"\[(\d+)\]").Groups[1].Value));
            app.Phone.WaitIdle();
            // Returns the screen once the app is idle, so callers can assert on what the tap
            // opened.
            return app.Phone.Screen();
        }

        // The element on this line shows `text` first, not within a row's texts.
        static bool Shows(string line, string text) => Regex.IsMatch(line, @"^\s*(\[\d+\] )?(• |\[ )?" + Regex.Escape(text));

        // The homework row titled `title` as the screen shows it.
        static string Row(string screen, string title) => Regex.Match(screen, "^\\[\\d+\\] • " + title + ".*?(?=^\\[\\d+\\] • |\\z)", RegexOptions.Multiline | RegexOptions.Singleline).Value;

        static JsonNode Store(AppSession app) => JsonNode.Parse(app.Get("/test/store"));
        /// <summary>
        /// Looks up one homework by Id in a fresh copy of the store; a missing Homework list or Id
        /// throws.
        /// </summary>
        static JsonNode Homework(AppSession app, int id) => Store(app)["Homework"]!.AsArray().First(h => (int)h["Id"] == id);
        /// <summary>
        /// A task with no uploaded answers yields an empty array instead of null.
        /// </summary>
        static JsonArray Answers(AppSession app, int id) => Homework(app, id)["UploadedByClientFilesFullInfo"]?.AsArray() ?? new JsonArray();

        static void Until(Func<bool> condition)
        {
            // Polls every 100 ms and throws TimeoutException once 20 seconds have passed without
            // the condition holding.
            for (var end = DateTime.UtcNow.AddSeconds(20); !condition(); Thread.Sleep(100))
                if (DateTime.UtcNow > end) throw new TimeoutException();
        }

        static string Handed(string name, int size)
        {
            // Each call gets its own temp folder, so the same name can be handed twice without
            // clashing.
            var path = Path.Combine(Directory.CreateTempSubdirectory("lanlalor-pick-").FullName, name);
            // Random bytes make the byte-for-byte comparison after an upload meaningful.
            File.WriteAllBytes(path, RandomNumberGenerator.GetBytes(size));
            DeviceStandIn.PickedFiles.Enqueue(path);
            return path;
        }

        static void Upload(AppSession app, string task, string kind, string name, int size)
        {
            Handed(name, size);
            TapBelow(app, task, "Загрузить файл");
            // The upload button opens an action sheet on which `kind` chooses the file type.
            app.Phone.WaitFor(s => s.Contains("actionsheet"), TimeSpan.FromSeconds(10));
            app.Phone.Answer(kind);
            // The upload counts as done once the file name is listed under the task.
            app.WaitFor(name);
        }

        [Fact]
        public void HomeworkListShowsTheChildsTasksAndLoadsTheNextPage()
        {
            using var app = Open("Домашние задания", "Домашние задания");
            var screen = app.WaitFor("Финты");
            // Ведение змейкой must be listed before Жонглирование.
            Assert.True(screen.IndexOf("Ведение змейкой") < screen.IndexOf("Жонглирование"));
            Assert.Contains("Группа: U-10 Север", screen);
            Assert.Contains("Срок сдачи истёк", screen);
            Assert.DoesNotContain("Прыжки на одной ноге", screen); // the other child's task
            Assert.Equal(12, Regex.Matches(screen, @"^\[\d+\] • ", RegexOptions.Multiline).Count); // 10, then the next page
        }

        [Fact]
        public void MarkingATaskDoneIsKeptByTheServer()
        {
            using var app = Open("Домашние задания", "Домашние задания");
            // Homework 204 needs no file, so ticking it completes it on the server.
            TapBelow(app, "Ведение змейкой", "checkbox [ ]");
            Until(() => (bool?)Homework(app, 204)["IsCompleted"] == true);

            // Reopening the list through the menu shows the tick as loaded again rather than as
            // left on screen.
            app.Phone.Menu();
            app.Tap("Домашние задания");
            app.Phone.WaitFor(s => !s.Contains("-- menu --") && s.Contains("Ведение змейкой"), TimeSpan.FromSeconds(20));
            Assert.Contains("checkbox [x]", Row(app.Screen, "Ведение змейкой"));
            TapBelow(app, "Ведение змейкой", "checkbox [x]");
            Until(() => (bool?)Homework(app, 204)["IsCompleted"] == false);
        }

        [Fact]
        public void ATaskThatNeedsAFileCannotBeTickedWithoutOne()
        {
            using var app = Open("Домашние задания", "Домашние задания");
            // Жонглирование, homework 201, needs a file, so ticking it without one raises an
            // alert.
            TapBelow(app, "Жонглирование", "checkbox [ ]");
            app.WaitFor("Для выполнения задания нужно загрузить файл");
            app.Phone.Answer("ОК");
            app.Phone.WaitIdle();
            Assert.Contains("checkbox [ ]", Row(app.Screen, "Жонглирование"));
            // The server got no completion: IsCompleted is still absent, not false.
            Assert.Null((bool?)Homework(app, 201)["IsCompleted"]);
        }

        [Fact]
        public void AnAnswerFileIsUploadedInChunksAndListedWithTheTask()
        {
            using var app = Open("Домашние задания", "Домашние задания");
            var path = Handed("big.mp4", 25_000_000); // two 10 000 000-byte blocks and a tail
            TapBelow(app, "Ведение змейкой", "Загрузить файл");
            app.Phone.Answer("Видео");
            app.WaitFor("big.mp4", 60);

            // The chunks must end up as a single answer record titled with the file name.
            var answer = Answers(app, 204).Single();
            Assert.Equal("big.mp4", (string)answer["Title"]);
            // Downloading the stored path must give back exactly the random bytes; 25 000 000
            // bytes leave a 5 000 000-byte tail after the two full blocks.
            Assert.Equal(File.ReadAllBytes(path), AppSession.Http.GetByteArrayAsync((string)answer["Path"]).Result);
            // Uploading an answer also marks the task done.
            Assert.True((bool)Homework(app, 204)["IsCompleted"]);
        }

        [Fact]
        public void CancellingTheUploadSheetSendsNothing()
        {
            using var app = Open("Домашние задания", "Домашние задания");
            Handed("a.jpg", 1000);
            TapBelow(app, "Ведение змейкой", "Загрузить файл");
            // Cancelling the sheet leaves the queued file unused.
            app.Phone.Answer("Отмена");
            app.Phone.WaitIdle();
            Assert.Empty(Answers(app, 204));
            Assert.DoesNotContain("a.jpg", app.Screen);
        }

        [Fact]
        public void DeletingAnswersRemovesOneAndTheLastUndoesTheTask()
        {
            using var app = Open("Домашние задания", "Домашние задания");
            Upload(app, "Ведение змейкой", "Фото", "first.jpg", 3000);
            Upload(app, "Ведение змейкой", "Фото", "second.jpg", 4000);

            TapBelow(app, "first.jpg", "(image"); // the cross beside the answer
            // Exactly one answer is dropped on the server, then the screen must lose only that
            // file.
            Until(() => Answers(app, 204).Count == 1);
            app.Phone.WaitFor(s => !s.Contains("first.jpg") && s.Contains("second.jpg"), TimeSpan.FromSeconds(20));

            TapBelow(app, "second.jpg", "(image");
            // Removing the last answer also un-completes the task.
            Until(() => (bool?)Homework(app, 204)["IsCompleted"] == false);
            Assert.Empty(Answers(app, 204));
            app.Phone.WaitFor(s => !s.Contains("second.jpg"), TimeSpan.FromSeconds(20));
        }

        [Fact]
        public void UntickingATaskWithAnswersAsksFirst()
        {
            using var app = Open("Домашние задания", "Домашние задания");
            Upload(app, "Ведение змейкой", "Фото", "answer.png", 2000);
            TapBelow(app, "Ведение змейкой", "checkbox [x]");
            // Unticking a task with answers asks first; cancelling keeps both the tick and the
            // answer.
            app.Phone.WaitFor(s => s.Contains("alert"), TimeSpan.FromSeconds(10));
            app.Phone.Answer("Отмена");
            app.WaitFor("answer.png");
            Assert.True((bool)Homework(app, 204)["IsCompleted"]);
            Assert.Single(Answers(app, 204));
        }

        [Fact]
        public void ATasksDetailsAndAttachmentsOpen()
        {
            using var app = Open("Домашние задания", "Домашние задания");
            // Tapping the title opens the task's detail page with its full text.
            Assert.Contains("Набейте мяч 30 раз подряд", TapBelow(app, "• Жонглирование", "(tap) Жонглирование"));
            Assert.Contains("== Жонглирование ==", app.Screen);
            app.Phone.Back();

            // A picture attachment opens a page titled with its name that shows the image from the
            // server's files.
            Assert.Contains("== Техника ==\npicture: " + app.ServerUrl + "/files/technique.jpg", TapBelow(app, "• Жонглирование", "Техника"));
            app.Phone.Back();

            app.WaitFor("Правила");
            TapBelow(app, "• Жонглирование", "Правила");
            Until(() => DeviceStandIn.Opened.Any(o => o.EndsWith("rules.pdf")));
            // Opened entries are prefixed "file: "; the rest is the saved local path, whose
            // content must begin with the PDF signature.
            var saved = DeviceStandIn.Opened.First(o => o.EndsWith("rules.pdf")).Substring("file: ".Length);
            Assert.StartsWith("%PDF", File.ReadAllText(saved));

            app.WaitFor("Пример");
            TapBelow(app, "• Жонглирование", "Пример");
            // A video attachment opens a player on an HLS playlist.
            Assert.Contains("/files/video/demo.m3u8", app.WaitFor("VideoView: "));
        }

        [Fact]
        public void MaterialsOfTheChildsSchoolTypeWithThePicker()
        {
            using var app = Open("Учебные материалы", "Учебные материалы");
            var screen = app.WaitFor("Гибкость и растяжка");
            // The picker starts on index 0 and lists its items as index:name.
            Assert.Contains("picker : Балет | 0:Балет, 1:Футбол", screen);
            Assert.DoesNotContain("Основы тактики", screen);

            // Picking index 1 switches the list to the other type's materials.
            app.Phone.Pick(app.Phone.Find("picker"), 1);
            screen = app.WaitFor("Правила мини-футбола");
            Assert.Contains("Основы тактики", screen);
            Assert.Contains("Разминка с мячом", screen);
            Assert.Contains("Питание юного футболиста", screen);
            Assert.DoesNotContain("Гибкость и растяжка", screen);
        }

        [Fact]
        public void AFileAVideoAndAnArticleOpenWhatTheServerGives()
        {
            using var app = Open("Учебные материалы", "Учебные материалы");
            app.Phone.Pick(app.Phone.Find("picker"), 1);
            app.WaitFor("Правила мини-футбола");

            app.Tap("(tap) Правила мини-футбола");
            Until(() => DeviceStandIn.Opened.Any(o => o.Contains("link=")));
            // The file opens through a server link; its hex key is read from the opened entry and
            // fetched again to check that the PDF stands behind it.
            var link = Regex.Match(DeviceStandIn.Opened.First(o => o.Contains("link=")), "link=([0-9a-f]+)").Groups[1].Value;
            Assert.StartsWith("%PDF", app.Get("/api/ru/ClientApplication/v1/Education?link=" + link)); // the file behind the link

            // A video material opens an embedded frame, while an article shows its text on the
            // page.
            Assert.Contains("link: frame -> https://www.youtube.com/embed/dQw4w9WgXcQ", app.Tap("(tap) Разминка с мячом"));
            app.Phone.Back();
            app.WaitFor("Питание юного футболиста");
            Assert.Contains("Питание Завтрак за два часа до тренировки.", app.Tap("(tap) Питание юного футболиста"));
        }

        [Fact]
        public void ReadingAMaterialDropsTheMenuBadge()
        {
            using var app = Open("Учебные материалы", "Учебные материалы");
            app.WaitFor("Гибкость и растяжка");
            app.Tap("[ Читать ]");
            // The read has finished once the Читать button is gone and loading has ended.
            app.Phone.WaitFor(s => s.Contains("Гибкость и растяжка") && !s.Contains("Читать") && !s.Contains("loading: З"), TimeSpan.FromSeconds(20));
            app.Phone.Menu();
            app.Tap("Анна Смирнова"); // the counts are fetched again when a child is chosen
            app.Phone.WaitFor(s => s.Contains("U-8 Юг") && !s.Contains("-- menu --"), TimeSpan.FromSeconds(20));
            app.Phone.WaitIdle(600); // the app closes its menu 250 ms after a page change
            app.Phone.Menu();
            // The menu item's count must read 4 after this read.
            app.WaitFor("Учебные материалы | 4");
            // User 1's ReadMaterials on the server must include material 3005.
            Assert.Contains(3005, Store(app)["Users"]!.AsArray().First(u => (int)u["Id"] == 1)!["ReadMaterials"]!.AsArray().Select(x => (int)x));
        }

        [Fact]
        public void ASliderShowsItsSlidesInOrderAndLeadsToItsTest()
        {
            using var app = Open("Учебные материалы", "Учебные материалы");
            app.Phone.Pick(app.Phone.Find("picker"), 1);
            app.WaitFor("Основы тактики");
            app.Tap("(tap) Основы тактики");
            // The carousel starts on slide 1 of 4, showing the first slide's text.
            var screen = app.WaitFor("carousel 1/4");
            Assert.Contains("== Основы тактики ==", screen);
            Assert.Contains("Расстановка 2-3-1", screen);
            var carousel = app.Phone.Find("carousel");
            // Pick moves the carousel by 0-based index: 1 is the second slide and 3 the last,
            // which holds the test button.
            app.Phone.Pick(carousel, 1);
            Assert.Contains("Прессинг", app.Screen);
            app.Phone.Pick(carousel, 2);
            Assert.Contains("Контратака", app.Screen);
            app.Phone.Pick(carousel, 3);
            Assert.Contains("== Тест: основы тактики ==", app.Tap("Пройти тест"));
        }

        static AppSession OpenTest()
        {
            var app = Open("Учебные материалы", "Учебные материалы");
            app.Phone.Pick(app.Phone.Find("picker"), 1);
            app.WaitFor("Основы тактики");
            app.Tap("(tap) Основы тактики");
            // Jumps straight to the last slide, index 3 of four, where Пройти тест is.
            app.Phone.Pick(app.Phone.Find("carousel 1/4"), 3);
            app.Tap("Пройти тест");
            app.WaitFor("[ Отправить ]");
            return app;
        }

        [Fact]
        public void AnsweredTestIsScoredByTheServer()
        {
            using var app = OpenTest();
            TapBelow(app, "Сколько полевых игроков", "radio"); // 5: wrong
            TapBelow(app, "Что относится к прессингу", "checkbox"); // Отбор мяча only: wrong
            TapBelow(app, "Контратака начинается", "radio"); // Отбора мяча: right
            app.Tap("Отправить");
            var result = app.WaitFor("== Результат теста ==");
            // One right answer out of three is 1/3 of 100, shown as 33.
            Assert.Contains("Правильных ответов: 1 из 3", result);
            Assert.Contains("Результат: 33", result);
            Assert.Contains("[ Вернуться к материалу ]", result);
        }

        [Fact]
        public void AllRightAnswersScoreFullAndAnUnansweredQuestionStopsTheSending()
        {
            using var app = OpenTest();
            TapBelow(app, "Сколько полевых игроков", "radio", skip: 1); // 6
            TapBelow(app, "Что относится к прессингу", "checkbox"); // Отбор мяча
            TapBelow(app, "Что относится к прессингу", "checkbox", skip: 1); // Закрывание передач
            // With a question unanswered the app stays on the test page and stores no attempt.
            Assert.Contains("== Тест: основы тактики ==", app.Tap("Отправить")); // question 3 has no answer
            Assert.Empty(Store(app)["Attempts"]?.AsArray() ?? new JsonArray());

            TapBelow(app, "Контратака начинается", "radio");
            app.Tap("Отправить");
            // Answering the last question makes all three answers right.
            Assert.Contains("Правильных ответов: 3 из 3", app.WaitFor("== Результат теста =="));
        }
    }
}
