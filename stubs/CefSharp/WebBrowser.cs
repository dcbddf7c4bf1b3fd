// Stand-in for the browser engine (CefSharp): the browser, frame and load-event contracts that
// src/ uses, declared from its callers. No engine runs here; see README.
using System;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IWebBrowser : IDisposable
    {
        event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        event EventHandler<LoadErrorEventArgs> LoadError;

        bool IsDisposed { get; }

        bool IsBrowserInitialized { get; }

        string Address { get; }

        bool CanGoBack { get; }

        bool CanGoForward { get; }

        IJavascriptObjectRepository JavascriptObjectRepository { get; }

        IRequestHandler RequestHandler { get; set; }

        IDialogHandler DialogHandler { get; set; }

        IRequestContext RequestContext { get; }

        void Load(string url);

        void LoadHtml(string html, bool base64Encode);

        void Reload();

        void Back();

        void Forward();

        void Stop();

        IBrowser GetBrowser();

        IFrame GetMainFrame();

        Task<string> GetSourceAsync();

        void ShowDevTools();

        void CloseDevTools();
    }

    /// <summary>
    /// Carries three members, whereas CefSharp's IBrowser also exposes navigation calls and frame
    /// lookup.
    /// </summary>
    public interface IBrowser
    {
        bool CanGoBack { get; }

        bool CanGoForward { get; }

        IFrame MainFrame { get; }
    }

    public interface IFrame : IDisposable
    {
        bool IsDisposed { get; }

        bool IsMain { get; }

        string Url { get; }

        void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine);

        Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl, int startLine, TimeSpan? timeout);

        Task<string> GetSourceAsync();
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }

        public object Result { get; set; }

        public string Message { get; set; }
    }

    public interface IJavascriptObjectRepository
    {
        bool IsBound(string name);

        void Register(string name, object objectToBind, bool isAsync);
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(IBrowser browser, bool isLoading)
        {
            Browser = browser;
            IsLoading = isLoading;
        }

        public IBrowser Browser { get; }

        public bool IsLoading { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame, int httpStatusCode)
        {
            Frame = frame;
            HttpStatusCode = httpStatusCode;
        }

        public IFrame Frame { get; }

        public int HttpStatusCode { get; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(IFrame frame, CefErrorCode errorCode)
        {
            Frame = frame;
            ErrorCode = errorCode;
        }

        public IFrame Frame { get; }

        public CefErrorCode ErrorCode { get; }
    }

    /// <summary>
    /// Chromium's network error numbers, for the codes that src/ and the stand-in use.
    /// </summary>
    public enum CefErrorCode
    {
        /// <summary>
        /// Only eight codes are declared, whereas CefSharp's enum lists many more of Chromium's
        /// errors.
        /// </summary>
        Failed = -2,
        Aborted = -3,
        FileNotFound = -6,
        TimedOut = -7,
        ConnectionRefused = -102,
        NameNotResolved = -105,
        InternetDisconnected = -106,
        NetworkAccessDenied = -138
    }
}
