/*
 * Routes navigation requests that arrive as event-bus messages to a Xamarin.Forms page hierarchy,
 * building each target page and its view model by name through reflection. A lazily created
 * singleton scans the assembly once and subscribes to the push, pop and gesture-toggle messages.
 * It must be given the root page accessors through Init before any push or pop runs. Each request
 * is a dictionary whose "mode" picks a strategy; the page work is queued on the main thread, and
 * its outcome is reported through the TaskCompletionSource carried under "completedTask". Pages
 * are wired to their view models for data loading, disposal and binding before being shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using LanlaLor.Helpers;
using LanlaLor.UI.Pages;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using static LanlaLor.Helpers.EventBus;

namespace LanlaLor.Services
{
    /// <summary>
    /// Singleton navigator; the private constructor means all access goes through Instance or the
    /// static Init.
    /// </summary>
    public sealed class NavigationService
    {
        #region Fields

        /// <summary>
        /// Creation is deferred until Instance or Init is first touched, which is when the assembly
        /// scan and bus subscriptions happen.
        /// </summary>
        private static readonly Lazy<NavigationService> LazyInstance = new Lazy<NavigationService>(() => new NavigationService());

        /// <summary>
        /// Both maps are keyed by the type name with "Page" and "ViewModel" stripped, so one
        /// logical name such as "Login" finds LoginPage in the first map and LoginViewModel in the
        /// second.
        /// </summary>
        private readonly Dictionary<string, Type> _pageTypes;
        private readonly Dictionary<string, Type> _viewModelTypes;
        /// <summary>
        /// Invoked on every request rather than cached as a page, so the current application root
        /// is used even after it has been replaced.
        /// </summary>
        private Func<Page> _rootPage;

        /// <summary>
        /// Used by Init for the start page and by PushRoot when the root is not a NavigationPage.
        /// </summary>
        private static Action<Page> _setRootPageAction;

        /// <summary>
        /// Kept by Init so PushMaster can rebuild a drawer page by name for each new master-detail
        /// shell.
        /// </summary>
        private static string _masterPageName;

        #endregion Fields
        #region Properties

        public static NavigationService Instance => LazyInstance.Value;

        #endregion
        #region Constructors

        private NavigationService()
        {
            // The scans run before subscribing, so no callback can reach GetPage or GetViewModel
            // while the maps are unset.
            _pageTypes = GetAssemblyPageTypes();
            _viewModelTypes = GetAssemblyViewModelTypes();

            // The callbacks receive a tuple of message name and payload, and each ignores any
            // tuple whose name does not match its own message.
            Subscribe<(string, Dictionary<string, object>)>(this, "NavigationPushMessage", NavigationPushCallback);
            Subscribe<(string, Dictionary<string, object>)>(this, "NavigationPopMessage", NavigationPopCallback);
            Subscribe(this, Consts.ChangeMasterPageStatus, ChangeMasterPageStatus);
        }

        /// <summary>
        /// Flips swipe-to-open on the first MasterDetailPage in the root's stack each time the
        /// message arrives; with none present nothing changes.
        /// </summary>
        private async void ChangeMasterPageStatus()
        {
            var mdp = (_rootPage?.Invoke()).Navigation.NavigationStack.OfType<MasterDetailPage>().FirstOrDefault();
        

            if (mdp != null)
                mdp.IsGestureEnabled = !mdp.IsGestureEnabled;
     
        }


        /// <summary>
        /// Must run before any navigation message, since every strategy reads _rootPage or
        /// _setRootPageAction. With isMaster false the named start page becomes the root directly;
        /// otherwise it becomes the Detail of a new MasterDetailPage inside a NavigationPage, with
        /// the masterName page as the drawer.
        /// </summary>
        public static void Init(PageNameEnum pageName, PageNameEnum masterName, Func<Page> getRootPage, Action<Page> setRootPageAction, bool isMaster)
        {
            LazyInstance.Value._rootPage = getRootPage;
            _setRootPageAction = setRootPageAction;

            // GetPage throws KeyNotFoundException here if no page type reduces to this name.
            var startPage = LazyInstance.Value.GetInitializedPage(new Dictionary<string, object>{{"page",pageName.ToString()}});

            if (isMaster)
            {
                var masterPage = LazyInstance.Value.GetInitializedPage(new Dictionary<string, object> { { "page", masterName.ToString() } });
                masterPage.Title = Consts.MasterPageTitle;
                masterPage.IconImageSource = Consts.MasterPageIconImageSource;
                masterPage.BackgroundColor = MainStyle.ColorPrimary;

                // Both branches are identical except that platforms other than iOS get white
                // navigation-bar text.
                startPage = Device.RuntimePlatform == Device.iOS
                    ? new MasterDetailPage
                    {
                        Master = masterPage,
                        Detail = new NavigationPage(startPage) { }
                    }
                    : new MasterDetailPage
                    {
                        Master = masterPage,
                        Detail = new NavigationPage(startPage) { BarTextColor = Color.White }
                    };
                // Hides the bar on the outer shell; the inner Detail NavigationPage keeps its own.
                NavigationPage.SetHasNavigationBar(startPage, false);
            }
            
            setRootPageAction.Invoke(startPage);

            // Stored even when isMaster is false, so a later Master push can still build a drawer
            // from it.
            _masterPageName = masterName.ToString();
        }

        /// <summary>
        /// Handles push messages; since this is async void, failures are turned into a false
        /// completion result here instead of escaping the handler.
        /// </summary>
        async void NavigationPushCallback((string EventKey, Dictionary<string, object> Payload) navigationInfo)
        {
            if (navigationInfo.EventKey != "NavigationPushMessage")
                return;

            var pushInfo = navigationInfo.Payload;

            try
            {

                // Any exception is swallowed. Callers learn the outcome only through their
                // completion source, which reports false if the failure happens before work is
                // queued.
                await Push(pushInfo);

            }
            catch (Exception)
            {
                // The completion source is looked up again because Push may throw before a
                // strategy has read it, for example on a missing "mode" or an unknown page name.
                pushInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);
                // TrySetResult tolerates a source that a strategy has already completed.
                onCompletedTask?.TrySetResult(false);
            }
        }

        /// <summary>
        /// Pop failures are discarded without touching the completion source, so an exception
        /// thrown by Pop itself, such as for an unknown mode, leaves the caller's task uncompleted
        /// here.
        /// </summary>
        async void NavigationPopCallback((string EventKey, Dictionary<string, object> Payload) navigationInfo)
        {
            if (navigationInfo.EventKey != "NavigationPopMessage")
                return;

            var popInfo = navigationInfo.Payload;

            try
            {
                await Pop(popInfo);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Dispatches on "mode": Master builds a new master-detail shell, Normal pushes onto the
        /// current stack, Detail replaces the drawer's detail content, and Root targets the
        /// application root.
        /// </summary>
        public Task Push(Dictionary<string, object> dictionary)
        {
            // Both keys must resolve, with "removePageCount" as an int, even for modes that ignore
            // the count; otherwise no strategy runs and NotImplementedException is thrown, which
            // NavigationPushCallback turns into a false result.
            if (dictionary.TryGetValue("mode", out string navigationMode) && dictionary.TryGetValue("removePageCount", out int removePageCount))
                switch (navigationMode)
                {
                    case "Master":
                        return PushMaster(dictionary);

                    case "Normal":
                        return PushNormal(dictionary, removePageCount);

                    case "Detail":
                        return PushDetail(dictionary);

                    case "Root":
                        return PushRoot(dictionary);

                    default:
                        throw new NotImplementedException();
                }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds the page immediately on the calling thread, then queues the stack changes on the
        /// main thread; the returned task completes only when that queued work ends.
        /// </summary>
        private Task PushNormal(Dictionary<string, object> pushInfo, int removePageCount)
        {
            pushInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);

            var newPage = GetInitializedPage(pushInfo);
            var topNavigation = GetTopNavigation();

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Each iteration removes whatever is last at that moment, so the top
                    // removePageCount entries go before the push; with a count of 0 the loop is
                    // skipped, and with 2 the two newest pages are removed.
                    for (var i = 1; i <= removePageCount; i++)
                        topNavigation.RemovePage(topNavigation.NavigationStack[topNavigation.NavigationStack.Count - 1]);

                    await topNavigation.PushAsync(newPage);
                    // Completion is reported 250 ms after the navigation call returns, on both the
                    // success and failure paths.
                    await Task.Delay(250);

                    // SetResult, unlike the TrySetResult in NavigationPushCallback, throws if the
                    // source was already completed.
                    onCompletedTask?.SetResult(true);
                }
                catch
                {
                    await Task.Delay(250);
                    onCompletedTask?.SetResult(false);
                }
            });

            return onCompletedTask.Task;
        }

        private Task PushDetail(Dictionary<string, object> pushInfo)
        {
            pushInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);

            var newPage = GetInitializedPage(pushInfo);

            var navigation = GetTopNavigation();
        
            // The first page of the detail stack has the detail NavigationPage as parent and the
            // MasterDetailPage as grandparent; if that chain is absent, master is null.
            var master = navigation?.NavigationStack?.FirstOrDefault()?.Parent?.Parent as MasterDetailPage;

            Device.BeginInvokeOnMainThread(async () =>
            {

                try
                {
                    await navigation.PushAsync(newPage);

                    // After the push, everything below the new page is removed, so the detail
                    // stack holds only the new page.
                    RemoveAllButEnd(navigation);
                    await Task.Delay(250);

                    // Closes the drawer once the new content is in place.
                    master.IsPresented = false;
                    await Task.Delay(250);

                    onCompletedTask?.SetResult(true);
                }

                catch
                {
                    await Task.Delay(250);
                    onCompletedTask?.SetResult(false);
                }
            });

            return onCompletedTask.Task;
        }

        /// <summary>
        /// Wraps the requested page as the Detail of a new MasterDetailPage with a drawer built
        /// from _masterPageName. It pushes that shell onto the current top navigation, then clears
        /// every other entry so the shell is the only one.
        /// </summary>
        private Task PushMaster(Dictionary<string, object> pushInfo)
        {
            pushInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);

            var newPage = GetInitializedPage(pushInfo);

            // Each call creates a new drawer page and view model through GetInitializedPage.
            var masterPage = GetInitializedPage(new Dictionary<string, object>{{"page",_masterPageName }});
            masterPage.Title = Consts.MasterPageTitle;
            masterPage.IconImageSource = Consts.MasterPageIconImageSource;
            masterPage.BackgroundColor = MainStyle.ColorPrimary;

            var navigation = GetTopNavigation();

            // Same platform split as in Init: only bars on platforms other than iOS get white
            // text.
            var masterDetailPage = Device.RuntimePlatform == Device.iOS
                ? new MasterDetailPage
                {
                    Master = masterPage,
                    Detail = new NavigationPage(newPage) { }
                }
                : new MasterDetailPage
                {
                    Master = masterPage,
                    Detail = new NavigationPage(newPage) { BarTextColor = Color.White }
                };

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await navigation.PushAsync(masterDetailPage);
                    await Task.Delay(250);

                    RemoveAllButEnd(navigation);
                    // Hidden after the push, matching the shell setup in Init.
                    NavigationPage.SetHasNavigationBar(masterDetailPage, false);

                    onCompletedTask?.SetResult(true);
                }
                catch
                {
                    await Task.Delay(250);
                    onCompletedTask?.SetResult(false);
                }
            });
      
            return onCompletedTask.Task;
        }

        private void OpenMasterPage(object sender, EventArgs e)
        {
            // Forwards only openings: the message is sent when the drawer becomes presented, not
            // when it closes.
            if (sender is MasterDetailPage masterDetailPage && masterDetailPage.IsPresented)
            {
                EventBus.Send(Consts.OpenMasterPage);
            }
        }

        /// <summary>
        /// Keeps only the topmost page. Indexes run downward from Count-2 to 0 so lower indices
        /// stay valid while pages are removed: for [A, B, C, D], i = 2 removes C, i = 1 removes B
        /// and i = 0 removes A, leaving [D]. Stacks of fewer than two pages are left unchanged.
        /// </summary>
        private void RemoveAllButEnd(INavigation navigation)
        {
            var navigationStackCount = navigation.NavigationStack.Count;
            if (navigationStackCount < 2)
                return;

            for (var i = navigationStackCount - 2; i >= 0; i--)
                navigation.RemovePage(navigation.NavigationStack[i]);
        }

        /// <summary>
        /// When the root is a NavigationPage, the new page is pushed onto it and everything beneath
        /// is removed. Otherwise, as with the MasterDetailPage root built by Init, the whole root
        /// is swapped through _setRootPageAction.
        /// </summary>
        private Task PushRoot(Dictionary<string, object> pushInfo)
        {
            pushInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);

            var newPage = GetInitializedPage(pushInfo);

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {

                    if (_rootPage?.Invoke() is NavigationPage mNavigation)
                    {
                        await mNavigation.Navigation.PushAsync(newPage);
                        RemoveAllButEnd(mNavigation.Navigation);
                    }
                    else
                    {
                        _setRootPageAction?.Invoke(newPage);
                    }
                    await Task.Delay(250);

                    onCompletedTask?.SetResult(true);
                }
                catch {
                    await Task.Delay(250);
                    onCompletedTask?.SetResult(false);
                }
            });

            return onCompletedTask.Task;
        }

        /// <summary>
        /// Resolves the stack the strategies act on: the Detail navigation of the first
        /// MasterDetailPage in the root's stack, else the root's own navigation if the root is a
        /// NavigationPage, else null.
        /// </summary>
        private INavigation GetTopNavigation()
        {
            var mRootPage = _rootPage?.Invoke();

            if (mRootPage.Navigation.NavigationStack.OfType<MasterDetailPage>().FirstOrDefault() is MasterDetailPage masterDetail)
            {
                // Attaches OpenMasterPage on each lookup so that drawer openings are broadcast on
                // the bus.
                masterDetail.IsPresentedChanged += OpenMasterPage;
                return (masterDetail.Detail as NavigationPage)?.Navigation;
            }

            if (mRootPage is NavigationPage navigationPage)
            {
                return navigationPage.Navigation;
            }
            return null;
        }

        /// <summary>
        /// A payload without "mode" is a no-op returning a completed task; an unrecognised mode
        /// throws, which NavigationPopCallback discards.
        /// </summary>
        private Task Pop(Dictionary<string, object> dictionary)
        {
            if (dictionary.TryGetValue("mode", out string navigationMode))

                switch (navigationMode)
                {
                    case "Normal":
                        return PopNormal(dictionary);

                    case "RemoveLast":
                        return PopRemoveLast(dictionary);

                    case "Custom":
                        return PopCustom(dictionary);

                    case "RemoveAll":
                        return RemoveAll(dictionary);

                    default:
                        throw new NotImplementedException();
                }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes the last stack entry and then pops, all on the main thread; a failure at any
        /// step, including a null top navigation, reports false.
        /// </summary>
        private Task<bool> PopRemoveLast(Dictionary<string, object> popInfo)
        {
            popInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var topNavigation = GetTopNavigation();

                    {
                        var stack = topNavigation.NavigationStack;
                        topNavigation.RemovePage(stack[stack.Count - 1]);
                    }

                    await topNavigation.PopAsync();
                    await Task.Delay(250);

                    onCompletedTask?.SetResult(true);
                }
                catch
                {
                    await Task.Delay(250);
                    onCompletedTask?.SetResult(false);
                }
            });

            return onCompletedTask.Task;
        }

        /// <summary>
        /// Leaves only the top page of the current stack without popping; for [A, B, C], A and B
        /// are removed.
        /// </summary>
        private Task<bool> RemoveAll(Dictionary<string, object> popInfo)
        {
            popInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var topNavigation = GetTopNavigation();
                    // The loop removes every page below the top one, which cannot be removed.
                    foreach (var page in topNavigation.NavigationStack.Take(topNavigation.NavigationStack.Count - 1))
                        topNavigation.RemovePage(page);

                    await Task.Delay(250);

                    onCompletedTask?.SetResult(true);
                }
                catch
                {
                    await Task.Delay(250);
                    onCompletedTask?.SetResult(false);
                }

            });

            return onCompletedTask.Task;
        }

        private Task<bool> PopCustom(Dictionary<string, object> popInfo)
        {
            popInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var topNavigation = GetTopNavigation();

                    {
                        var stack = topNavigation.NavigationStack;
                        // For [A, B, C], B is removed first to give [A, C], and PopAsync then
                        // returns to A. A stack of fewer than two entries fails on the index and
                        // reports false.
                        topNavigation.RemovePage(stack[stack.Count - 2]);
                    }

                    await topNavigation.PopAsync();
                    await Task.Delay(250);

                    onCompletedTask?.SetResult(true);
                }
                catch
                {
                    await Task.Delay(250);
                    onCompletedTask?.SetResult(false);
                }
            });

            return onCompletedTask.Task;
        }

        /// <summary>
        /// Plain back navigation on the current top stack; completion is reported 250 ms after
        /// PopAsync returns.
        /// </summary>
        private Task<bool> PopNormal(Dictionary<string, object> popInfo)
        {
            popInfo.TryGetValue("completedTask", out TaskCompletionSource<bool> onCompletedTask);

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await GetTopNavigation().PopAsync();
                    await Task.Delay(250);

                    onCompletedTask?.SetResult(true);
                }
                catch
                {
                    await Task.Delay(250);
                    onCompletedTask?.SetResult(false);
                }
            });

            return onCompletedTask.Task;
        }

        #endregion

        #region Reflection Methods
        static string GetTypeBaseName(MemberInfo info)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            // Replace removes every occurrence, not just a suffix: "LoginPage" becomes "Login" and
            // "PageListPage" becomes "List".
            return info.Name.Replace("Page", "").Replace("ViewModel", "");
        }

        /// <summary>
        /// Selects concrete classes whose own name and direct base type name both end in "Page".
        /// ToDictionary throws ArgumentException when two selected types reduce to the same base
        /// name, which makes the singleton's construction fail.
        /// </summary>
        static Dictionary<string, Type> GetAssemblyPageTypes()
        {
            return typeof(NavigationService)
                .GetTypeInfo()
                .Assembly
                .DefinedTypes
                .Where(ti => ti.BaseType != null && ti.IsClass && !ti.IsAbstract && ti.Name.EndsWith("Page", StringComparison.Ordinal) && ti.BaseType.Name.EndsWith("Page", StringComparison.Ordinal))
                .ToDictionary(GetTypeBaseName, ti => ti.AsType());
        }

        /// <summary>
        /// Same rule for "ViewModel"; a view model is found only by sharing its base name with a
        /// page.
        /// </summary>
        static Dictionary<string, Type> GetAssemblyViewModelTypes()
        {
            return typeof(NavigationService)
                .GetTypeInfo()
                .Assembly
                .DefinedTypes
                .Where(ti => ti.BaseType != null && ti.IsClass && !ti.IsAbstract && ti.Name.EndsWith("ViewModel", StringComparison.Ordinal) && ti.BaseType.Name.EndsWith("ViewModel", StringComparison.Ordinal))
                .ToDictionary(GetTypeBaseName, ti => ti.AsType());
        }
        #endregion


        #region Instancing

        /// <summary>
        /// Returns null when the payload has no "page" entry. Otherwise it builds the page and the
        /// view model of the same base name, so a name missing from either map throws.
        /// </summary>
        private Page GetInitializedPage(Dictionary<string, object> navigationPushInfo)
        {
            if (navigationPushInfo.TryGetValue("page", out string pageName))
            {
                var newPage = GetPage(pageName);

                var viewModel = GetViewModel(pageName);

                // Copies the optional "navigationParams" entry into the view model's field before
                // the page is wired.
                navigationPushInfo.TryGetValue("navigationParams", out viewModel.NavigationParams);

                (newPage as BasePage)?.SetLoadDataAction(viewModel.LoadDataAsync);

                (newPage as BasePage)?.SetDisposeBindingContext(viewModel.Dispose);

                // Only BasePage descendants receive the load, dispose and binding wiring; other
                // pages are returned without a binding context.
                if (newPage is BasePage mPage)
                    mPage.BindingContext = viewModel;

                return newPage;
            }

            return null;
        }

        private Page GetPage(string pageName)
        {
            if (!_pageTypes.ContainsKey(pageName))
                throw new KeyNotFoundException($"Page for {pageName} not found");

            try
            {
                // Requires a public parameterless constructor; any failure is rethrown as
                // TypeLoadException with the original as its inner exception.
                return Activator.CreateInstance(_pageTypes[pageName]) as Page;
            }
            catch (Exception ex)
            {
                throw new TypeLoadException($"Unable create instance for {pageName}Page", ex);
            }
        }

        private BaseViewModel GetViewModel(string pageName)
        {
            if (!_viewModelTypes.ContainsKey(pageName))
                throw new KeyNotFoundException($"ViewModel for {pageName} not found");

            try
            {
                return Activator.CreateInstance(_viewModelTypes[pageName]) as BaseViewModel;
            }
            catch (Exception ex)
            {
                // Unlike GetPage, only the inner message text is kept; the original exception is
                // not attached.
                throw new TypeLoadException($"Unable create instance for {pageName}ViewModel {ex.Message}");
            }
        }
        #endregion
    }
}
