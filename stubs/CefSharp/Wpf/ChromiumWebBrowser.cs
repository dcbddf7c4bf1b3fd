// Stand-in for the browser engine's WPF control (CefSharp.Wpf.ChromiumWebBrowser). It renders no
// HTML and runs no scripts: it fetches an address (http and https with HttpWebRequest, file: from
// disk), shows the text it got, keeps its own history and raises the engine's load events off the
// UI thread, so that the code which drives the real control runs through it; see README.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IWebBrowser
    {
        private static readonly DependencyProperty IsBrowserInitializedProperty = DependencyProperty.Register(
            nameof(IsBrowserInitialized), typeof(bool), typeof(ChromiumWebBrowser));

        private readonly object _sync = new object();
        private readonly List<string> _history = new List<string>();
        private readonly HistoryCommand _backCommand;
        private readonly HistoryCommand _forwardCommand;
        private readonly BrowserHandle _browser;
        private int _index = -1;
        private int _loadId;
        private bool _loading;
        private string _address;
        private Frame _mainFrame = new Frame(string.Empty, null);
        private volatile bool _isDisposed;
        private volatile bool _isInitialized;

        public ChromiumWebBrowser()
        {
            _backCommand = new HistoryCommand(() => CanGoBack, Back);
            _forwardCommand = new HistoryCommand(() => CanGoForward, Forward);
            _browser = new BrowserHandle(this);
            JavascriptObjectRepository = new ObjectRepository();
            Loaded += OnLoaded;
        }

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public event EventHandler<LoadErrorEventArgs> LoadError;

        /// <summary>
        /// Raised once, when the control is first loaded into a window.
        /// </summary>
        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        public bool IsDisposed => _isDisposed;

        public bool IsBrowserInitialized => _isInitialized;

        public string Address
        {
            get { lock (_sync) return _address; }
            set { lock (_sync) _address = value; }
        }

        public bool CanGoBack
        {
            get { lock (_sync) return _index > 0; }
        }

        public bool CanGoForward
        {
            get { lock (_sync) return _index < _history.Count - 1; }
        }

        public ICommand BackCommand => _backCommand;

        public ICommand ForwardCommand => _forwardCommand;

        /// <summary>
        /// Stored and never read by this stub, whereas the real control applies a resize workaround
        /// when it is set.
        /// </summary>
        public bool EnableResizeHackForIssue2779 { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public IJsDialogHandler JsDialogHandler { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        public IDialogHandler DialogHandler { get; set; }

        public IRequestContext RequestContext { get; set; }

        public IJavascriptObjectRepository JavascriptObjectRepository { get; }

        public void Load(string url)
        {
            lock (_sync)
            {
                if (_isDisposed)
                {
                    return;
                }

                _history.RemoveRange(_index + 1, _history.Count - _index - 1);
                _history.Add(url);
                _index = _history.Count - 1;
            }

            Start(url);
        }

        /// <summary>
        /// Loads the markup as a data address, so it shows and raises events as a fetched page does.
        /// </summary>
        public void LoadHtml(string html, bool base64Encode)
        {
            // Ignores base64Encode and always encodes as base64, whereas CefSharp's LoadHtml
            // percent-encodes the markup when the flag is false.
            Load("data:text/html;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(html)));
        }

        public void Back()
        {
            Move(-1);
        }

        public void Forward()
        {
            Move(1);
        }

        public void Reload()
        {
            Move(0);
        }

        /// <summary>
        /// Abandons the running fetch; its load ends as aborted.
        /// </summary>
        public void Stop()
        {
            string url;
            lock (_sync)
            {
                if (_isDisposed || !_loading)
                {
                    return;
                }

                _loading = false;
                _loadId++;
                url = _address;
            }

            Task.Run(() => Finish(url, null, 0, CefErrorCode.Aborted));
        }

        public IBrowser GetBrowser()
        {
            return _browser;
        }

        public IFrame GetMainFrame()
        {
            lock (_sync) return _mainFrame;
        }

        public Task<string> GetSourceAsync()
        {
            return GetMainFrame().GetSourceAsync();
        }

        /// <summary>
        /// Opens nothing, and CloseDevTools below closes nothing, whereas CefSharp opens and closes
        /// a developer tools window.
        /// </summary>
        public void ShowDevTools()
        {
        }

        public void CloseDevTools()
        {
        }

        /// <summary>
        /// Only flags the control and cancels the pending load, whereas CefSharp's Dispose also
        /// closes the underlying browser and releases its resources.
        /// </summary>
        public void Dispose()
        {
            lock (_sync)
            {
                _isDisposed = true;
                _loadId++;
            }
        }

        /// <summary>
        /// Initialization is tied to the WPF Loaded event, whereas CefSharp raises
        /// IsBrowserInitializedChanged once its native browser has been created.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_isInitialized || _isDisposed)
            {
                return;
            }

            _isInitialized = true;
            IsBrowserInitializedChanged?.Invoke(this, new DependencyPropertyChangedEventArgs(IsBrowserInitializedProperty, false, true));
        }

        private void Move(int step)
        {
            string url;
            lock (_sync)
            {
                var index = _index + step;
                if (_isDisposed || index < 0 || index >= _history.Count)
                {
                    return;
                }

                _index = index;
                url = _history[index];
            }

            Start(url);
        }

        private void Start(string url)
        {
            int loadId;
            lock (_sync)
            {
                loadId = ++_loadId;
                _loading = true;
                _address = url;
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                _backCommand.RaiseCanExecuteChanged();
                _forwardCommand.RaiseCanExecuteChanged();
            }));

            Task.Run(() =>
            {
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(_browser, true));

                string text = null;
                var status = 0;
                CefErrorCode? error = null;
                try
                {
                    text = Fetch(url, out status);
                }
                catch (Exception exception)
                {
                    error = ToErrorCode(exception);
                }

                lock (_sync)
                {
                    // A later load, Stop or Dispose has taken over.
                    if (loadId != _loadId)
                    {
                        return;
                    }

                    _loading = false;
                }

                Finish(url, text, status, error);
            });
        }

        private void Finish(string url, string text, int status, CefErrorCode? error)
        {
            var frame = new Frame(url, text);
            lock (_sync) _mainFrame = frame;

            Dispatcher.BeginInvoke(new Action(() => Content = new ScrollViewer
            {
                Content = new TextBlock { Text = text ?? error.ToString(), TextWrapping = TextWrapping.Wrap }
            }));

            if (error == null)
            {
                FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(frame, status));
            }
            else
            {
                LoadError?.Invoke(this, new LoadErrorEventArgs(frame, error.Value));
            }

            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(_browser, false));
        }

        /// <summary>
        /// Gives the document's text; an HTTP error status still gives its body.
        /// </summary>
        private static string Fetch(string url, out int status)
        {
            var uri = new Uri(url);
            status = 200;
            if (uri.Scheme == "data")
            {
                var data = url.Substring(url.IndexOf(',') + 1);
                return url.Contains(";base64,") ? Encoding.UTF8.GetString(Convert.FromBase64String(data)) : Uri.UnescapeDataString(data);
            }

            if (uri.IsFile)
            {
                return File.ReadAllText(uri.LocalPath);
            }

            var request = (HttpWebRequest)WebRequest.Create(uri);
            var proxy = CefSharpSettings.Proxy;
            if (proxy != null)
            {
                request.Proxy = new WebProxy(proxy.IP, int.Parse(proxy.Port))
                {
                    Credentials = string.IsNullOrEmpty(proxy.Username) ? null : new NetworkCredential(proxy.Username, proxy.Password)
                };
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception) when (exception.Response is HttpWebResponse errorResponse)
            {
                response = errorResponse;
            }

            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                status = (int)response.StatusCode;
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Maps .NET exceptions onto a few codes. Any other failure, such as a malformed address, a
        /// non-numeric proxy port or an unsupported scheme, becomes Failed, whereas the real engine
        /// reports Chromium's own specific error.
        /// </summary>
        private static CefErrorCode ToErrorCode(Exception exception)
        {
            if (exception is FileNotFoundException || exception is DirectoryNotFoundException)
            {
                return CefErrorCode.FileNotFound;
            }

            switch ((exception as WebException)?.Status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                    return CefErrorCode.NameNotResolved;
                case WebExceptionStatus.ConnectFailure:
                    return CefErrorCode.ConnectionRefused;
                case WebExceptionStatus.Timeout:
                    return CefErrorCode.TimedOut;
                default:
                    return CefErrorCode.Failed;
            }
        }

        private sealed class BrowserHandle : IBrowser
        {
            private readonly ChromiumWebBrowser _owner;

            public BrowserHandle(ChromiumWebBrowser owner)
            {
                _owner = owner;
            }

            public bool CanGoBack => _owner.CanGoBack;

            public bool CanGoForward => _owner.CanGoForward;

            public IFrame MainFrame => _owner.GetMainFrame();
        }

        private sealed class Frame : IFrame
        {
            private readonly string _source;

            public Frame(string url, string source)
            {
                Url = url;
                _source = source;
            }

            public bool IsDisposed { get; private set; }

            /// <summary>
            /// Every frame reports itself as the main frame because the stub has no subframes,
            /// whereas CefSharp reports false for iframes.
            /// </summary>
            public bool IsMain => true;

            public string Url { get; }

            /// <summary>
            /// Runs nothing, whereas CefSharp queues the script in the page.
            /// </summary>
            public void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine)
            {
            }

            public Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl, int startLine, TimeSpan? timeout)
            {
                // Always fails without running the script, whereas CefSharp evaluates it and
                // returns its result.
                return Task.FromResult(new JavascriptResponse { Success = false, Message = "The stand-in browser engine runs no scripts." });
            }

            public Task<string> GetSourceAsync()
            {
                return Task.FromResult(_source);
            }

            public void Dispose()
            {
                IsDisposed = true;
            }
        }

        private sealed class HistoryCommand : ICommand
        {
            private readonly Func<bool> _canExecute;
            private readonly Action _execute;

            public HistoryCommand(Func<bool> canExecute, Action execute)
            {
                _canExecute = canExecute;
                _execute = execute;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return _canExecute();
            }

            public void Execute(object parameter)
            {
                _execute();
            }

            public void RaiseCanExecuteChanged()
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private sealed class ObjectRepository : IJavascriptObjectRepository
        {
            private readonly ConcurrentDictionary<string, object> _objects = new ConcurrentDictionary<string, object>();

            public bool IsBound(string name)
            {
                return _objects.ContainsKey(name);
            }

            /// <summary>
            /// Only stores the object, so no page can call it, whereas CefSharp makes it reachable
            /// from the page's JavaScript under that name.
            /// </summary>
            public void Register(string name, object objectToBind, bool isAsync)
            {
                _objects[name] = objectToBind;
            }
        }
    }
}
