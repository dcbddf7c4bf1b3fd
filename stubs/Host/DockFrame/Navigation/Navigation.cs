// Stand-in for the host application's dock frame API: pages, navigation services and the navigator with
// its back and forward history; see README.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Navigation;

namespace LanlaZa.DentalDesktop.DockFrame.API.Navigation
{
    public interface IDockPage
    {
        string Title { get; set; }

        object Content { get; }

        INavigationService NavigationService { get; }
    }

    public interface INavigationService
    {
        Task<bool> NavigateAsync(object content, NavigationMode mode, CancellationToken token);

        bool CanRefresh();

        bool CanGoForward();

        bool CanGoBack();
    }

    public interface INavigator
    {
        IDockPage CurrentPage { get; }

        Task<bool> NavigateAsync(IDockPage page);

        Task<bool> GoBackAsync();

        Task<bool> GoNextAsync();

        Task<bool> RefreshAsync();

        void ClearNavigationHistory();

        INavigationService GetDefaultNavigationService();
    }

    internal sealed class Navigator : INavigator
    {
        private readonly object _sync = new object();
        private readonly Stack<IDockPage> _back = new Stack<IDockPage>();
        private readonly Stack<IDockPage> _forward = new Stack<IDockPage>();
        private readonly DockFrame _frame;
        private readonly INavigationService _defaultService;

        public Navigator(DockFrame frame)
        {
            _frame = frame;
            _defaultService = new ContentNavigationService(frame);
        }

        public IDockPage CurrentPage { get; private set; }

        public Task<bool> NavigateAsync(IDockPage page)
        {
            return MoveAsync(page, NavigationMode.New);
        }

        public Task<bool> GoBackAsync()
        {
            IDockPage page;
            lock (_sync) page = _back.Count > 0 ? _back.Peek() : null;
            return page == null ? Task.FromResult(false) : MoveAsync(page, NavigationMode.Back);
        }

        public Task<bool> GoNextAsync()
        {
            IDockPage page;
            lock (_sync) page = _forward.Count > 0 ? _forward.Peek() : null;
            return page == null ? Task.FromResult(false) : MoveAsync(page, NavigationMode.Forward);
        }

        public Task<bool> RefreshAsync()
        {
            var page = CurrentPage;
            return page == null
                ? Task.FromResult(false)
                : ServiceOf(page).NavigateAsync(page.Content, NavigationMode.Refresh, CancellationToken.None);
        }

        public void ClearNavigationHistory()
        {
            lock (_sync)
            {
                _back.Clear();
                _forward.Clear();
                CurrentPage = null;
            }
        }

        public INavigationService GetDefaultNavigationService()
        {
            return _defaultService;
        }

        /// <summary>
        /// The page stays current even when its service answers false, so that a refresh reloads it.
        /// </summary>
        private Task<bool> MoveAsync(IDockPage page, NavigationMode mode)
        {
            var oldPage = CurrentPage;
            var oldHandler = (oldPage as DockPage)?.NavigationHandler;
            var newHandler = (page as DockPage)?.NavigationHandler;
            if (oldHandler?.HandlePageLeaving(oldPage, page) == false || newHandler?.HandlePageEntering(oldPage, page) == false)
            {
                return Task.FromResult(false);
            }

            lock (_sync)
            {
                switch (mode)
                {
                    case NavigationMode.New:
                        if (oldPage != null)
                        {
                            _back.Push(oldPage);
                        }

                        _forward.Clear();
                        break;
                    case NavigationMode.Back:
                        _back.Pop();
                        _forward.Push(oldPage);
                        break;
                    default:
                        _forward.Pop();
                        _back.Push(oldPage);
                        break;
                }

                CurrentPage = page;
            }

            _frame.ShowPage(page);
            oldHandler?.HandlePageLeft(oldPage, page);
            newHandler?.HandlePageEntered(oldPage, page);
            return ServiceOf(page).NavigateAsync(page.Content, mode, CancellationToken.None);
        }

        private INavigationService ServiceOf(IDockPage page)
        {
            return page.NavigationService ?? _defaultService;
        }
    }

    /// <summary>
    /// Shows the content it is given in the frame's content area.
    /// </summary>
    internal sealed class ContentNavigationService : INavigationService
    {
        private readonly DockFrame _frame;

        public ContentNavigationService(DockFrame frame)
        {
            _frame = frame;
        }

        public Task<bool> NavigateAsync(object content, NavigationMode mode, CancellationToken token)
        {
            _frame.ShowContent(content);
            return Task.FromResult(true);
        }

        public bool CanRefresh()
        {
            return false;
        }

        public bool CanGoForward()
        {
            return false;
        }

        public bool CanGoBack()
        {
            return false;
        }
    }
}
