/*
 * Fakes of the engine's browser, script repository, frame and request, shared by the test classes.
 * Each fake records what is asked of it in public fields: loaded addresses, bound objects,
 * developer tools calls and scripts run. Settable flags such as IsDisposed, IsBrowserInitialized
 * and IsMain steer the code under test onto its different paths. Members the tests do not expect
 * to be used throw NotSupportedException, so reaching them fails the test.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp;

namespace EmbeddedBrowser.Tests
{
    /// <summary>
    /// Plays the engine's browser: records what the library asks of it.
    /// </summary>
    internal sealed class FakeWebBrowser : IWebBrowser
    {
        public readonly List<string> Loaded = new List<string>();
        public readonly FakeObjectRepository Repository = new FakeObjectRepository();
        public int DevToolsShown;
        public int DevToolsClosed;

        /// <summary>
        /// Explicit implementations with empty accessors: subscribing does nothing and no event is
        /// ever raised.
        /// </summary>
        event EventHandler<LoadingStateChangedEventArgs> IWebBrowser.LoadingStateChanged { add { } remove { } }
        event EventHandler<FrameLoadEndEventArgs> IWebBrowser.FrameLoadEnd { add { } remove { } }
        event EventHandler<LoadErrorEventArgs> IWebBrowser.LoadError { add { } remove { } }

        public bool IsDisposed { get; set; }
        public bool IsBrowserInitialized { get; set; }
        public string Address => null;
        public bool CanGoBack => false;
        public bool CanGoForward => false;
        public IJavascriptObjectRepository JavascriptObjectRepository => Repository;
        /// <summary>
        /// Settable so the code under test can install its handlers, which the tests then call
        /// directly.
        /// </summary>
        public IRequestHandler RequestHandler { get; set; }
        public IDialogHandler DialogHandler { get; set; }
        public IRequestContext RequestContext => null;

        public void Load(string url) => Loaded.Add(url);
        public void ShowDevTools() => DevToolsShown++;
        public void CloseDevTools() => DevToolsClosed++;

        /// <summary>
        /// These throw so that any unexpected call fails the test. Dispose throws too, so the code
        /// under test must not dispose the fake during a test.
        /// </summary>
        public void LoadHtml(string html, bool base64Encode) => throw new NotSupportedException();
        public void Reload() => throw new NotSupportedException();
        public void Back() => throw new NotSupportedException();
        public void Forward() => throw new NotSupportedException();
        public void Stop() => throw new NotSupportedException();
        public IBrowser GetBrowser() => throw new NotSupportedException();
        public IFrame GetMainFrame() => throw new NotSupportedException();
        public Task<string> GetSourceAsync() => throw new NotSupportedException();
        public void Dispose() => throw new NotSupportedException();
    }

    internal sealed class FakeObjectRepository : IJavascriptObjectRepository
    {
        public readonly Dictionary<string, object> Bound = new Dictionary<string, object>();

        public bool IsBound(string name) => Bound.ContainsKey(name);

        /// <summary>
        /// Registering a name twice throws, because Dictionary.Add rejects duplicate keys. isAsync
        /// is ignored.
        /// </summary>
        public void Register(string name, object objectToBind, bool isAsync) => Bound.Add(name, objectToBind);
    }

    internal sealed class FakeFrame : IFrame
    {
        /// <summary>
        /// Every executed or evaluated script, in call order, with its address, start line and
        /// timeout. Executed scripts are stored with a null timeout.
        /// </summary>
        public readonly List<(string code, string scriptUrl, int startLine, TimeSpan? timeout)> Scripts =
            new List<(string, string, int, TimeSpan?)>();
        /// <summary>
        /// Returned as it is from every evaluation; it is null unless the test sets it.
        /// </summary>
        public JavascriptResponse Response;

        /// <summary>
        /// True by default, so a frame counts as the main frame unless a test clears it.
        /// </summary>
        public bool IsMain { get; set; } = true;
        public bool IsDisposed => false;
        public string Url => null;

        public void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine) => Scripts.Add((code, scriptUrl, startLine, null));

        public Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl, int startLine, TimeSpan? timeout)
        {
            Scripts.Add((script, scriptUrl, startLine, timeout));
            return Task.FromResult(Response);
        }

        public Task<string> GetSourceAsync() => throw new NotSupportedException();
        public void Dispose() => throw new NotSupportedException();
    }

    internal sealed class FakeRequest : IRequest
    {
        public FakeRequest(string url) => Url = url;

        public string Url { get; }
    }
}
