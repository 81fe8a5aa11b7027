// Stands in for a phone's Xamarin.Forms platform (Xamarin.Forms.Platform.Android): device services, the UI thread, page lifecycle, dialogs and WebView loading.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPlatform
{
    /// <summary>
    /// Replaces the Android platform of Xamarin.Forms with one inside the process, where nothing is
    /// drawn and there is no device. A single background thread, fed by a queue, is the UI thread.
    /// Pages get Appearing and Disappearing as MainPage, the modal stack and the popup stack
    /// change. Dialogs wait in a list until they are answered in code. A WebView fetches its pages
    /// with HttpClient and keeps only their address, title, links and text. The screen size, theme
    /// and text measurements are fixed values, not values read from a device.
    /// </summary>
    public enum DialogKind { Alert, ActionSheet, Prompt }

    /// <summary>A DisplayAlert / DisplayActionSheet / DisplayPromptAsync waiting for the person's answer.</summary>
    public sealed class HeadlessDialog
    {
        internal Action<string> Complete;
        public DialogKind Kind { get; internal set; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public IReadOnlyList<string> Buttons { get; internal set; }
        public string Placeholder { get; internal set; }
        public string InitialValue { get; internal set; }
    }

    public sealed partial class HeadlessPhone : IPlatformServices
    {
        static HeadlessPhone _current;
        public static HeadlessPhone Current => _current;

        readonly UiContext _ctx;
        readonly List<HeadlessDialog> _dialogs = new List<HeadlessDialog>();
        readonly List<NoticeLine> _notices = new List<NoticeLine>();
        int _actions;
        readonly List<Func<string>> _overlays = new List<Func<string>>();
        readonly ConditionalWeakTable<object, object> _hooked = new ConditionalWeakTable<object, object>();
        List<Page> _shown = new List<Page>();
        bool _refreshQueued;
        int _inFlight;

        public string DataDirectory { get; }
        /// <summary>
        /// Always 360 by 640 units, and PhoneInfo pairs this with a scaling factor of 3, whereas on
        /// Android both come from the display the app runs on.
        /// </summary>
        public Size ScreenSize { get; } = new Size(360, 640);
        /// <summary>For tests: called for each new dialog; a non-null result answers it at once (as `answer` would).</summary>
        public Func<HeadlessDialog, string> AutoAnswer { get; set; }
        /// <summary>For the head (a renderer's custom headers): headers a WebView sends with the first request of each load.</summary>
        public Func<WebView, IEnumerable<KeyValuePair<string, string>>> WebRequestHeaders { get; set; }
        public IReadOnlyList<HeadlessDialog> Dialogs { get { lock (_dialogs) return _dialogs.ToList(); } }
        public event EventHandler QuitRequested;

        HeadlessPhone(string dataDirectory)
        {
            DataDirectory = dataDirectory;
            Directory.CreateDirectory(dataDirectory);
            _ctx = new UiContext(this);
        }

        /// <summary>Makes this process the phone: call once before creating the Application.</summary>
        public static HeadlessPhone Start(string dataDirectory = null)
        {
            if (_current != null) return _current;
            var phone = new HeadlessPhone(dataDirectory ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HeadlessPlatform"));
            _current = phone;
            Device.PlatformServices = phone;
            Device.Info = new PhoneInfo(phone.ScreenSize);
            Device.SetIdiom(TargetIdiom.Phone);
            Registrar.ExtraAssemblies = new[] { typeof(Xamarin.Forms.Xaml.Extensions).Assembly };
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStore(Path.Combine(phone.DataDirectory, "PropertyStore.forms")));
            // No native dialog appears, unlike on Android. Each DisplayAlert, DisplayActionSheet
            // or DisplayPromptAsync stays in Dialogs, and its task stays unfinished, until Answer
            // or AutoAnswer completes it. An alert's task gives true only when the chosen text
            // equals its Accept button.
            MessagingCenter.Subscribe<Page, AlertArguments>(phone, Page.AlertSignalName, (p, a) => phone.AddDialog(new HeadlessDialog
            {
                Kind = DialogKind.Alert, Title = a.Title, Message = a.Message,
                Buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList(),
                Complete = s => a.SetResult(s != null && s == a.Accept)
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(phone, Page.ActionSheetSignalName, (p, a) => phone.AddDialog(new HeadlessDialog
            {
                Kind = DialogKind.ActionSheet, Title = a.Title,
                Buttons = new[] { a.Destruction }.Concat(a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Cancel }).Where(b => b != null).ToList(),
                Complete = s => a.SetResult(s)
            }));
            MessagingCenter.Subscribe<Page, PromptArguments>(phone, Page.PromptSignalName, (p, a) => phone.AddDialog(new HeadlessDialog
            {
                Kind = DialogKind.Prompt, Title = a.Title, Message = a.Message, Placeholder = a.Placeholder, InitialValue = a.InitialValue,
                Buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList(),
                Complete = s => a.SetResult(s)
            }));
            var popups = PopupNavigation.Instance;
            popups.Pushed += (s, e) => phone.ScheduleRefresh();
            popups.Popped += (s, e) => phone.ScheduleRefresh();
            // This is a background thread, so it does not keep the process alive. Because the
            // phone is never started a second time, only one UI thread runs for the whole process.
            var ui = new Thread(phone._ctx.Loop) { IsBackground = true, Name = "UI" };
            phone._ctx.Thread = ui;
            ui.Start();
            return phone;
        }

        // ---- the UI thread ----

        public bool IsUIThread => Thread.CurrentThread == _ctx.Thread;

        /// <summary>Queues an action on the UI thread and returns at once.</summary>
        public void Post(Action action) => _ctx.Post(_ => action(), null);

        /// <summary>Runs an action on the UI thread and waits for it (exceptions come back to the caller).</summary>
        public void Run(Action action) => _ctx.Send(_ => action(), null);

        public T Run<T>(Func<T> func)
        {
            T result = default;
            _ctx.Send(_ => result = func(), null);
            return result;
        }

        /// <summary>Runs async code on the UI thread and waits until it has finished (not from the UI thread).</summary>
        public void Run(Func<Task> func)
        {
            if (IsUIThread) throw new InvalidOperationException("Run(Func<Task>) would block the UI thread");
            InvokeAsync(func).GetAwaiter().GetResult();
        }

        /// <summary>Starts async code on the UI thread; the task ends when that code ends.</summary>
        public Task InvokeAsync(Func<Task> func) => InvokeAsync(async () => { await func(); return true; });

        public Task<T> InvokeAsync<T>(Func<Task<T>> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(async () =>
            {
                try { tcs.SetResult(await func()); }
                catch (Exception e) { tcs.SetException(e); }
            });
            return tcs.Task;
        }

        /// <summary>The phone's network for the app: an HttpClientHandler whose requests WaitIdle waits for.</summary>
        public HttpClientHandler CreateHttpClientHandler() => new TrackedHandler(this);

        sealed class TrackedHandler : HttpClientHandler
        {
            readonly HeadlessPhone _phone;
            public TrackedHandler(HeadlessPhone phone) => _phone = phone;

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Interlocked.Increment(ref _phone._inFlight);
                try { return await base.SendAsync(request, cancellationToken).ConfigureAwait(false); }
                finally { _phone.Settle(); }
            }
        }

        void Settle()
        {
            Interlocked.Exchange(ref _ctx.LastActivity, Environment.TickCount64);
            Interlocked.Decrement(ref _inFlight);
        }

        /// <summary>Waits until the UI thread, WebView loads and tracked requests have been quiet for quietMs; false on timeout.</summary>
        public bool WaitIdle(int quietMs = 200, int timeoutMs = 10000)
        {
            if (IsUIThread) throw new InvalidOperationException("WaitIdle would block the UI thread");
            var end = Environment.TickCount64 + timeoutMs;
            while (Environment.TickCount64 < end)
            {
                if (Volatile.Read(ref _ctx.Pending) == 0 && Volatile.Read(ref _inFlight) == 0
                    && Environment.TickCount64 - Interlocked.Read(ref _ctx.LastActivity) >= quietMs)
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>Polls the screen until the predicate holds; returns that screen or throws TimeoutException showing the last one.</summary>
        public string WaitFor(Func<string, bool> screenPredicate, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                var s = Screen();
                if (screenPredicate(s)) return s;
                if (DateTime.UtcNow > end) throw new TimeoutException("The screen did not show what was awaited:\n" + s);
                Thread.Sleep(50);
            }
        }

        sealed class NoticeLine { public string Text; public DateTime Until; public int SeenAt; }

        /// <summary>A line shown on the screen for a while, and no longer once the person acted after seeing it (toasts, opened links, errors).</summary>
        public void Notice(string text, TimeSpan? duration = null)
        {
            lock (_notices) _notices.Add(new NoticeLine { Text = text, Until = DateTime.UtcNow + (duration ?? TimeSpan.FromSeconds(4)), SeenAt = -1 });
        }

        /// <summary>A line shown at the top of every screen while the function returns non-null (busy indicators).</summary>
        public void AddOverlay(Func<string> line)
        {
            lock (_overlays) _overlays.Add(line);
        }

        void Error(Exception e)
        {
            Notice("error: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine("UI thread error: " + e);
        }

        sealed class UiContext : SynchronizationContext
        {
            readonly HeadlessPhone _phone;
            readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
            internal Thread Thread;
            internal int Pending;
            internal long LastActivity;

            public UiContext(HeadlessPhone phone) => _phone = phone;

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Pending);
                _queue.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == Thread) { d(state); return; }
                ExceptionDispatchInfo error = null;
                using (var done = new ManualResetEventSlim())
                {
                    Post(_ =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                        finally { done.Set(); }
                    }, null);
                    done.Wait();
                }
                error?.Throw();
            }

            public override SynchronizationContext CreateCopy() => this;

            internal void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var (d, state) in _queue.GetConsumingEnumerable())
                {
                    try { d(state); }
                    catch (Exception e) { _phone.Error(e); }
                    finally
                    {
                        Interlocked.Exchange(ref LastActivity, Environment.TickCount64);
                        Interlocked.Decrement(ref Pending);
                    }
                }
            }
        }

        // ---- IPlatformServices ----

        public bool IsInvokeRequired => !IsUIThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light, whereas Android reports Dark when the system's night mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Post(action);
        public Ticker CreateTicker() => new PhoneTicker(this);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        static readonly HttpClient Http = new HttpClient();

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStore(Path.Combine(DataDirectory, "isolated"));

        public void OpenUriAction(Uri uri)
        {
            // Nothing is opened, only a notice is shown, whereas Android starts an activity to
            // view the URI (a browser for a web address).
            Notice("opened " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (timer == null) return;
                if (!callback()) { timer.Dispose(); timer = null; }
                else timer.Change(interval, Timeout.InfiniteTimeSpan);
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            Notice("the app asked to quit");
            QuitRequested?.Invoke(this, EventArgs.Empty);
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Android measures the native control, but this code estimates the size from the text
            // alone. Each character is 0.55 of the font size wide and each line is 1.3 font sizes
            // high. For example, the Label "Hello" at size 14 asks for 38.5 by 18.2. If the same
            // text had to fit in 20 units of width, it would take Math.Ceiling(38.5 / 20) = 2
            // lines and ask for 20 by 36.4. Buttons and inputs get 20 added to each side, and a
            // control with no text gets a fixed box.
            string text = view switch
            {
                Label l => LabelText(l),
                Button b => b.Text,
                Entry e => string.IsNullOrEmpty(e.Text) ? e.Placeholder : e.Text,
                Editor e => string.IsNullOrEmpty(e.Text) ? e.Placeholder : e.Text,
                _ => null
            };
            if (text == null) return new SizeRequest(view is Switch ? new Size(50, 30) : new Size(40, 40));
            var fontSize = view.GetType().GetProperty("FontSize")?.GetValue(view) as double? ?? 14;
            double width = Math.Max(1, text.Length) * fontSize * 0.55, lines = 1;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && width > widthConstraint)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            var pad = view is Button || view is InputView ? 20 : 0;
            return new SizeRequest(new Size(width + pad, lines * fontSize * 1.3 + pad));
        }

        sealed class PhoneTicker : Ticker
        {
            readonly HeadlessPhone _phone;
            Timer _timer;
            public PhoneTicker(HeadlessPhone phone) => _phone = phone;
            protected override void EnableTimer() =>
                _timer = new Timer(_ => _phone.Post(() => { if (_timer != null) SendSignals(-1); }), null, 0, 16);
            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        sealed class PhoneInfo : DeviceInfo
        {
            readonly Size _size;
            public PhoneInfo(Size size) => _size = size;
            public override Size PixelScreenSize => new Size(_size.Width * ScalingFactor, _size.Height * ScalingFactor);
            public override Size ScaledScreenSize => _size;
            public override double ScalingFactor => 3;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var dict = new ResourceDictionary();
                void Add(string key, double size) =>
                    dict[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
                Add(Device.Styles.TitleStyleKey, 24);
                Add(Device.Styles.SubtitleStyleKey, 16);
                Add(Device.Styles.BodyStyleKey, 16);
                Add(Device.Styles.CaptionStyleKey, 12);
                Add(Device.Styles.ListItemTextStyleKey, 16);
                Add(Device.Styles.ListItemDetailTextStyleKey, 14);
                return dict;
            }
        }

        /// <summary>Application.Properties kept in a file, as Forms keeps them on a phone.</summary>
        sealed class PropertiesStore : IDeserializer
        {
            readonly string _path;
            readonly DataContractSerializer _serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
            public PropertiesStore(string path) => _path = path;

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                if (!File.Exists(_path)) return Task.FromResult<IDictionary<string, object>>(null);
                using (var stream = File.OpenRead(_path))
                    return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)_serializer.ReadObject(stream));
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                var tmp = _path + ".tmp";
                using (var stream = File.Create(tmp))
                    _serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                File.Move(tmp, _path, true);
                return Task.CompletedTask;
            }
        }

        sealed class IsolatedStore : IIsolatedStorageFile
        {
            readonly string _root;
            public IsolatedStore(string root) { _root = root; Directory.CreateDirectory(root); }
            string P(string path) => Path.Combine(_root, path.TrimStart('/', '\\'));
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(P(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(P(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(P(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(P(path), mode, access, share));
        }

        // ---- pages shown the way a renderer shows them ----

        void ScheduleRefresh()
        {
            if (_refreshQueued) return;
            _refreshQueued = true;
            Post(Refresh);
        }

        static Page TopPage(Application app)
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0) return popups[popups.Count - 1];
            var modal = app.NavigationProxy.ModalStack;
            return modal.Count > 0 ? modal[modal.Count - 1] : app.MainPage;
        }

        /// <summary>Brings the platform in line with the app: pages that became visible appear, hidden ones disappear.</summary>
        void Refresh()
        {
            _refreshQueued = false;
            var app = Application.Current;
            if (app == null) return;
            if (Hook(app))
            {
                app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) ScheduleRefresh(); };
                app.ModalPushed += (s, e) => ScheduleRefresh();
                app.ModalPopped += (s, e) => ScheduleRefresh();
            }
            var now = new List<Page>();
            var modal = app.NavigationProxy.ModalStack;
            var roots = new List<Page> { modal.Count > 0 ? modal[modal.Count - 1] : app.MainPage };
            roots.AddRange(PopupNavigation.Instance.PopupStack);
            foreach (var root in roots) Expand(root, now);
            foreach (var page in _shown.Where(p => !now.Contains(p)).Reverse()) page.SendDisappearing();
            var old = _shown;
            _shown = now;
            foreach (var page in now.Where(p => !old.Contains(p)))
            {
                if (Hook(page))
                {
                    page.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName is "CurrentPage" or "Detail" or "Flyout" or "Master" or "IsPresented") ScheduleRefresh();
                    };
                    page.DescendantAdded += (s, e) => EnableTree(e.Element);
                }
                EnableTree(page);
                page.SendAppearing();
            }
            foreach (var root in roots.Where(r => r != null))
                if (root.Bounds.Size != ScreenSize) root.Layout(new Rectangle(Point.Zero, ScreenSize));
        }

        static void Expand(Page page, List<Page> list)
        {
            if (page == null || list.Contains(page)) return;
            list.Add(page);
            if (page is FlyoutPage flyout)
            {
                Expand(flyout.Flyout, list);
                Expand(flyout.Detail, list);
            }
            else if (page is IPageContainer<Page> container)
                Expand(container.CurrentPage, list);
        }

        bool Hook(object o)
        {
            if (_hooked.TryGetValue(o, out _)) return false;
            _hooked.Add(o, null);
            return true;
        }

        void EnableTree(Element element)
        {
            if (element is VisualElement ve && !ve.IsPlatformEnabled) ve.IsPlatformEnabled = true;
            if (element is WebView web) HookWebView(web);
            foreach (var child in element.LogicalChildren.ToList()) EnableTree(child);
        }

        // ---- dialogs ----

        void AddDialog(HeadlessDialog dialog)
        {
            lock (_dialogs) _dialogs.Add(dialog);
            var answer = AutoAnswer?.Invoke(dialog);
            if (answer != null) Post(() => Complete(dialog, answer));
        }

        void Complete(HeadlessDialog dialog, string answer)
        {
            lock (_dialogs) if (!_dialogs.Remove(dialog)) return;
            Notice($"{dialog.Kind.ToString().ToLowerInvariant()} \"{dialog.Title ?? dialog.Message}\" answered: {answer ?? "(dismissed)"}");
            dialog.Complete(answer);
        }

        /// <summary>Answers the newest dialog: a button's text or number (alert, sheet), or the text typed into a prompt.</summary>
        public void Answer(string answer)
        {
            Run(() =>
            {
                HeadlessDialog dialog;
                lock (_dialogs) dialog = _dialogs.LastOrDefault();
                if (dialog == null) throw new InvalidOperationException("no dialog is open");
                _actions++;
                if (dialog.Kind != DialogKind.Prompt)
                {
                    var button = int.TryParse(answer, out var n) && n >= 1 && n <= dialog.Buttons.Count
                        ? dialog.Buttons[n - 1]
                        : dialog.Buttons.FirstOrDefault(b => string.Equals(b, answer?.Trim(), StringComparison.OrdinalIgnoreCase));
                    answer = button ?? throw new InvalidOperationException($"the dialog has no button \"{answer}\"");
                }
                Complete(dialog, answer);
            });
        }

        // ---- WebView: loads pages as a browser would ----

        sealed class WebState
        {
            public string Url, Title, Text;
            public List<(string Text, string Href)> Links = new List<(string, string)>();
            public int Version;
            public HttpClient Client;
        }

        readonly ConditionalWeakTable<WebView, WebState> _web = new ConditionalWeakTable<WebView, WebState>();

        void HookWebView(WebView web)
        {
            if (!Hook(web)) return;
            var state = _web.GetOrCreateValue(web);
            state.Client = new HttpClient(new HttpClientHandler
            {
                AllowAutoRedirect = false, UseCookies = true, CookieContainer = web.Cookies ?? new CookieContainer()
            });
            state.Client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Linux; Android 11) AppleWebKit/537.36 (KHTML, like Gecko) Mobile");
            web.PropertyChanged += (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) LoadSource(web); };
            web.ReloadRequested += (s, e) => LoadSource(web);
            LoadSource(web);
        }

        /// <summary>
        /// Only a URL source that is not empty and an HTML source load anything. An HTML string is
        /// never fetched: it becomes the page at once, under its BaseUrl or about:blank.
        /// </summary>
        void LoadSource(WebView web)
        {
            var state = _web.GetOrCreateValue(web);
            switch (web.Source)
            {
                case UrlWebViewSource url when !string.IsNullOrEmpty(url.Url):
                    _ = Navigate(web, url.Url);
                    break;
                case HtmlWebViewSource html:
                    state.Version++;
                    var address = html.BaseUrl ?? "about:blank";
                    web.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = address }, address));
                    SetPage(state, address, html.Html);
                    web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = address }, address, WebNavigationResult.Success));
                    break;
            }
        }

        /// <summary>GET the address, following redirects and meta refreshes; Navigating (honouring Cancel) per hop, Navigated per page.</summary>
        async Task Navigate(WebView web, string url)
        {
            var state = _web.GetOrCreateValue(web);
            var version = ++state.Version;
            Interlocked.Increment(ref _inFlight);
            try
            {
                for (var hop = 0; hop < 20; hop++)
                {
                    var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
                    web.SendNavigating(navigating);
                    if (navigating.Cancel) return;
                    string html;
                    try
                    {
                        var request = new HttpRequestMessage(HttpMethod.Get, url);
                        if (hop == 0) foreach (var header in WebRequestHeaders?.Invoke(web) ?? Enumerable.Empty<KeyValuePair<string, string>>())
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        using (var response = await state.Client.SendAsync(request))
                        {
                            // A newer load raises Version, so an older load that finishes late
                            // returns here, without changing the page or raising Navigated.
                            if (version != state.Version) return;
                            var location = response.Headers.Location;
                            if ((int)response.StatusCode >= 300 && (int)response.StatusCode < 400 && location != null)
                            {
                                url = new Uri(new Uri(url), location).AbsoluteUri;
                                continue;
                            }
                            html = await response.Content.ReadAsStringAsync();
                        }
                    }
                    catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
                    {
                        if (version != state.Version) return;
                        SetPage(state, url, "<title>Web page not available</title>" + WebUtility.HtmlEncode(e.Message));
                        web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url,
                            e is TaskCanceledException ? WebNavigationResult.Timeout : WebNavigationResult.Failure));
                        return;
                    }
                    if (version != state.Version) return;
                    SetPage(state, url, html);
                    web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
                    var refresh = Regex.Match(html, @"<meta[^>]+http-equiv\s*=\s*[""']?refresh[^>]+content\s*=\s*[""'][^""']*url\s*=\s*'?([^""']+)", RegexOptions.IgnoreCase);
                    if (!refresh.Success || version != state.Version) return;
                    url = new Uri(new Uri(url), WebUtility.HtmlDecode(refresh.Groups[1].Value.Trim())).AbsoluteUri;
                }
            }
            finally { Settle(); }
        }

        static void SetPage(WebState state, string url, string html)
        {
            html ??= "";
            state.Url = url;
            var title = Regex.Match(html, @"<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            state.Title = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value).Trim() : null;
            state.Links = Regex.Matches(html, @"<a\s[^>]*href\s*=\s*[""']([^""']+)[""'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline)
                .Select(m => (Squash(m.Groups[2].Value), WebUtility.HtmlDecode(m.Groups[1].Value)))
                .Concat(Regex.Matches(html, @"<iframe\s[^>]*src\s*=\s*[""']([^""']+)[""']", RegexOptions.IgnoreCase) // embedded frames (a video player) show as links to what they load
                    .Select(m => ("frame", WebUtility.HtmlDecode(m.Groups[1].Value)))).ToList();
            // The text is every element's content with script, style, title and head blocks
            // removed, which is what a browser would show minus any layout.
            var body = Regex.Replace(html, @"<(script|style|title|head)[^>]*>.*?</\1>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            state.Text = Squash(body);
        }

        static string Squash(string html) =>
            Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")), @"\s+", " ").Trim();
    }
}
