// Stand-in for Prism.Navigation (Prism.Forms 8): the page-aware navigation service and the interfaces a
// page or view model implements to take part in navigation. Uris are segments of names registered with
// RegisterForNavigation, separated by '/'; "scheme://" or a leading '/' make them absolute.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface IDestructible
    {
        void Destroy();
    }

    /// <summary>Read from a FlyoutPage (or its view model) when its Detail changes by navigation.</summary>
    public interface IFlyoutPageOptions
    {
        bool IsPresentedAfterNavigation { get; }
    }

    public interface IMasterDetailPageOptions
    {
        bool IsPresentedAfterNavigation { get; }
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public NavigationResult(bool success, Exception exception)
        {
            Success = success;
            Exception = exception;
        }

        public bool Success { get; }
        public Exception Exception { get; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
    }

    /// <summary>
    /// The navigation service of one page (the page whose view model received it), or of no page
    /// (the application's, and singletons'), which navigates from the root.
    /// Relative uris: from a FlyoutPage the segments replace its Detail; from a NavigationPage or a
    /// page inside one, plain pages are pushed onto it, and a NavigationPage/FlyoutPage segment (or
    /// any page from a page outside a NavigationPage) is pushed modally. Absolute uris, and any uri of
    /// a page-less service, replace Application.MainPage. Within a new stack, the segments after a
    /// FlyoutPage make its Detail, those after a NavigationPage are pushed onto it.
    /// Errors are returned in the result, never thrown.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        /// <summary>Set while this service pops a NavigationPage, so Popped is taken for a device back only otherwise.</summary>
        static bool _popping;

        readonly PrismApplicationBase _app;

        public PageNavigationService(PrismApplicationBase app, Page page)
        {
            _app = app;
            Page = page;
        }

        /// <summary>The page this service navigates from; null for the application's service.</summary>
        public Page Page { get; }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            parameters = parameters ?? new NavigationParameters();
            try
            {
                var absolute = name.Contains("://") || name.StartsWith("/");
                var path = name.Contains("://") ? name.Substring(name.IndexOf("://") + 3) : name;
                var segments = new Queue<string>(path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
                var from = absolute ? null : Page;
                var leaving = CurrentPage(_app);
                var created = new List<Page>();
                Page removed = null;

                if (from == null || from is FlyoutPage)
                {
                    var root = await Build(segments, created);
                    CheckAllUsed(segments, name);
                    OnNavigatedFrom(leaving, parameters);
                    if (from is FlyoutPage flyout)
                    {
                        removed = flyout.Detail;
                        flyout.Detail = root;
                        SetIsPresented(flyout);
                    }
                    else
                    {
                        removed = _app.MainPage;
                        _app.MainPage = root;
                    }
                }
                else
                {
                    var navigationPage = from as NavigationPage ?? from.Parent as NavigationPage;
                    var pushed = new List<Page>();
                    while (navigationPage != null && segments.Count > 0 && !IsContainer(PageType(segments.Peek())))
                        pushed.Add(await Build(segments, created));
                    var modal = segments.Count > 0 ? await Build(segments, created) : null;
                    CheckAllUsed(segments, name);
                    OnNavigatedFrom(leaving, parameters);
                    foreach (var page in pushed)
                        await navigationPage.PushAsync(page, false);
                    if (modal != null)
                        await from.Navigation.PushModalAsync(modal, false);
                }

                foreach (var page in created)
                    OnNavigatedTo(page, parameters);
                if (removed != null)
                    Destroy(removed);
                return new NavigationResult(true, null);
            }
            catch (Exception e)
            {
                return new NavigationResult(false, (e as TargetInvocationException)?.InnerException ?? e);
            }
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        /// <summary>Pops the NavigationPage of this page (of the current page for a page-less service), else the top modal page.</summary>
        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            parameters = parameters ?? new NavigationParameters();
            try
            {
                var from = Page ?? CurrentPage(_app);
                var navigationPage = from as NavigationPage ?? from?.Parent as NavigationPage;
                var modals = _app.MainPage.Navigation.ModalStack;
                Page leaving;
                if (navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1)
                {
                    leaving = navigationPage.CurrentPage;
                    OnNavigatedFrom(leaving, parameters);
                    _popping = true;
                    try
                    {
                        await navigationPage.PopAsync(false);
                    }
                    finally
                    {
                        _popping = false;
                    }
                    OnNavigatedTo(navigationPage.CurrentPage, parameters);
                }
                else if (modals.Count > 0)
                {
                    leaving = modals[modals.Count - 1];
                    OnNavigatedFrom(Displayed(leaving), parameters);
                    await _app.MainPage.Navigation.PopModalAsync(false);
                    OnNavigatedTo(CurrentPage(_app), parameters);
                }
                else
                    throw new InvalidOperationException("GoBackAsync: there is no page to go back to.");

                Destroy(leaving);
                return new NavigationResult(true, null);
            }
            catch (Exception e)
            {
                return new NavigationResult(false, e);
            }
        }

        /// <summary>The page the user sees: the top modal page or MainPage, descending into a FlyoutPage's Detail and a NavigationPage's CurrentPage.</summary>
        public static Page CurrentPage(Application app)
        {
            var modals = app.MainPage?.Navigation.ModalStack;
            return Displayed(modals?.Count > 0 ? modals[modals.Count - 1] : app.MainPage);
        }

        static Page Displayed(Page page)
        {
            while (true)
            {
                if (page is FlyoutPage flyout && flyout.Detail != null)
                    page = flyout.Detail;
                else if (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
                    page = navigationPage.CurrentPage;
                else
                    return page;
            }
        }

        Type PageType(string name)
        {
            if (!_app.ContainerImpl.Pages.TryGetValue(name, out var type))
                throw new KeyNotFoundException($"No page is registered for navigation as '{name}'.");
            return type;
        }

        static bool IsContainer(Type type) => typeof(NavigationPage).IsAssignableFrom(type) || typeof(FlyoutPage).IsAssignableFrom(type);

        static void CheckAllUsed(Queue<string> segments, string name)
        {
            if (segments.Count > 0)
                throw new NotSupportedException($"'{name}': segments after '{segments.Peek()}' follow a page that is neither a NavigationPage nor a FlyoutPage.");
        }

        /// <summary>Creates the page of the next segment; a FlyoutPage takes the following segments as its Detail, a NavigationPage gets them pushed.</summary>
        async Task<Page> Build(Queue<string> segments, List<Page> created)
        {
            var page = (Page)_app.ContainerImpl.Resolve(PageType(segments.Dequeue()));
            created.Add(page);
            if (page is FlyoutPage flyout && segments.Count > 0)
            {
                flyout.Detail = await Build(segments, created);
                SetIsPresented(flyout);
            }
            else if (page is NavigationPage navigationPage)
            {
                navigationPage.Popped += (sender, e) =>
                {
                    // A pop this service did not make: the device's back button.
                    if (_popping)
                        return;
                    var parameters = new NavigationParameters();
                    OnNavigatedFrom(e.Page, parameters);
                    OnNavigatedTo(navigationPage.CurrentPage, parameters);
                    Destroy(e.Page);
                };
                while (segments.Count > 0)
                    await navigationPage.PushAsync(await Build(segments, created), false);
            }
            return page;
        }

        static void SetIsPresented(FlyoutPage flyout)
        {
            var isPresented = (flyout as IFlyoutPageOptions ?? flyout.BindingContext as IFlyoutPageOptions)?.IsPresentedAfterNavigation
                ?? (flyout as IMasterDetailPageOptions ?? flyout.BindingContext as IMasterDetailPageOptions)?.IsPresentedAfterNavigation
                ?? false;
            if (flyout.IsPresented != isPresented)
                flyout.IsPresented = isPresented;
        }

        static void OnNavigatedFrom(Page page, INavigationParameters parameters) => Invoke<INavigatedAware>(page, a => a.OnNavigatedFrom(parameters));

        static void OnNavigatedTo(Page page, INavigationParameters parameters) => Invoke<INavigatedAware>(page, a => a.OnNavigatedTo(parameters));

        /// <summary>Destroys a page removed from the app, with the pages it holds; a view model shared with the parent page is left to the parent.</summary>
        static void Destroy(Page page)
        {
            if (page is FlyoutPage flyout)
            {
                if (flyout.Detail != null)
                    Destroy(flyout.Detail);
                if (flyout.Flyout != null)
                    Destroy(flyout.Flyout);
            }
            else if (page is NavigationPage navigationPage)
                foreach (var child in navigationPage.Navigation.NavigationStack.Reverse())
                    Destroy(child);
            if (page is IDestructible destructible)
                destructible.Destroy();
            if (page.BindingContext is IDestructible viewModel && page.BindingContext != page && page.BindingContext != (page.Parent as Page)?.BindingContext)
                viewModel.Destroy();
        }

        /// <summary>Calls the action on the page, then on its view model.</summary>
        static void Invoke<T>(Page page, Action<T> action) where T : class
        {
            if (page == null)
                return;
            if (page is T onPage)
                action(onPage);
            if (page.BindingContext is T onViewModel && page.BindingContext != page)
                action(onViewModel);
        }
    }
}

namespace Prism.Navigation.Xaml
{
    public static class Navigation
    {
        /// <summary>A navigation service that navigates from the given page.</summary>
        public static INavigationService GetNavigationService(Page page) => new PageNavigationService(PrismApplicationBase.Current, page);
    }
}
