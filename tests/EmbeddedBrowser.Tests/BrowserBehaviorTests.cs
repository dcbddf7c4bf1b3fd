/*
 * Tests WebBrowserBehavior by building it over a FakeWebBrowser and then calling the handlers it
 * leaves on that fake, the way the engine would call them. Style additions are checked through the
 * request handler's response filter, which is run chunk by chunk. File dialogs go through the
 * dialog handler to a fake interceptor and back to the engine callback. Script objects are checked
 * in the fake repository, and developer tools in the fake's call counters. xUnit builds a new test
 * class instance per test, so no fake state carries over between tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using App.Browsing;
using CefSharp;
using LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior;
using Xunit;

namespace EmbeddedBrowser.Tests
{
    public class BrowserBehaviorTests
    {
        private readonly FakeWebBrowser _browser = new FakeWebBrowser();
        /// <summary>
        /// Built in the constructor over _browser. The tests then reach the behavior's effects only
        /// through the handlers and counters left on _browser.
        /// </summary>
        private readonly WebBrowserBehavior _behavior;

        public BrowserBehaviorTests()
        {
            _behavior = new WebBrowserBehavior(_browser);
        }

        /// <summary>
        /// Plays the engine's request path for one address. It asks the browser's current
        /// RequestHandler for a resource handler, then asks that handler for a response filter. A
        /// null resource handler also ends as null through the ?. call. A request handler must
        /// already be set on the fake, or the first call throws.
        /// </summary>
        private IResponseFilter RequestFilter(string url, bool isMainFrame = true)
        {
            var frame = new FakeFrame { IsMain = isMainFrame };
            var request = new FakeRequest(url);
            var disableDefaultHandling = false;
            var resourceHandler = _browser.RequestHandler.GetResourceRequestHandler(
                _browser, null, frame, request, true, false, null, ref disableDefaultHandling);
            return resourceHandler?.GetResourceResponseFilter(_browser, null, frame, request, null);
        }

        /// <summary>
        /// Calls the filter as the engine does: the unread input comes back on the next call, into a
        /// fresh output buffer of the given size.
        /// </summary>
        private static (string output, List<FilterStatus> statuses) RunFilter(IResponseFilter filter, string page, int bufferSize)
        {
            // A filter that refuses to initialise fails the test here, before any data is fed to
            // it.
            Assert.True(filter.InitFilter());
            var input = Encoding.UTF8.GetBytes(page);
            var output = new MemoryStream();
            var statuses = new List<FilterStatus>();
            var offset = 0;
            FilterStatus status;
            // Stops at the first status other than NeedMoreData. The cap of 20 calls makes a
            // filter that never finishes fail the assertions instead of looping forever.
            do
            {
                var buffer = new byte[bufferSize];
                // Each call sees only the input not yet read and a new empty buffer. So any bytes
                // the filter could not fit must be held by the filter until the next call.
                status = filter.Filter(new MemoryStream(input, offset, input.Length - offset), out var read, new MemoryStream(buffer), out var written);
                offset += (int)read;
                output.Write(buffer, 0, (int)written);
                statuses.Add(status);
            }
            while (status == FilterStatus.NeedMoreData && statuses.Count < 20);

            return (Encoding.UTF8.GetString(output.ToArray()), statuses);
        }

        [Fact]
        public void RegisteredStyleIsWrittenAheadOfMatchingMainFramePage()
        {
            _behavior.StyleInjector.Register(new StyleAddition("/page$", "<s>"));

            // The 4-byte buffer is smaller than the output, so the filter must carry its pending
            // bytes across calls. The expected statuses pin down that it takes four calls.
            var (output, statuses) = RunFilter(RequestFilter("https://host/page"), "0123456789", 4);

            Assert.Equal("<s>0123456789", output);
            Assert.Equal(
                new[] { FilterStatus.NeedMoreData, FilterStatus.NeedMoreData, FilterStatus.NeedMoreData, FilterStatus.Done },
                statuses);
        }

        [Fact]
        public void SubFrameAndUnmatchedAddressGetNoFilter()
        {
            _behavior.StyleInjector.Register(new StyleAddition("/page$", "<s>"));

            // Both requests get null, whether the resource handler or the filter is what is
            // missing. This holds for a sub-frame at a matching address and for the main frame at
            // an unmatched address.
            Assert.Null(RequestFilter("https://host/page", isMainFrame: false));
            Assert.Null(RequestFilter("https://host/other"));
        }

        [Fact]
        public void FirstMatchingAdditionWins()
        {
            // "other" does not match the address, while "page" and "host" both do. "page" is
            // registered twice without an exception.
            _behavior.StyleInjector.Register(new StyleAddition("other", "<o>"));
            _behavior.StyleInjector.Register(new StyleAddition("page", "<1>"));
            _behavior.StyleInjector.Register(new StyleAddition("page", "<1>"));
            _behavior.StyleInjector.Register(new StyleAddition("host", "<2>"));

            // Only "<1>" appears, and only once. So neither the duplicate nor the later "host"
            // addition is written. The 16-byte buffer holds all 4 output bytes in one call.
            Assert.Equal("<1>x", RunFilter(RequestFilter("https://host/page"), "x", 16).output);
        }

        [Theory]
        [InlineData(CefFileDialogMode.Open, FileDialogMode.OpenFile)]
        [InlineData(CefFileDialogMode.OpenMultiple, FileDialogMode.OpenMultipleFiles)]
        [InlineData(CefFileDialogMode.Save, FileDialogMode.SaveFile)]
        [InlineData(CefFileDialogMode.OpenFolder, FileDialogMode.OpenFolder)]
        public void FileDialogReachesInterceptorAndAnswersEngine(CefFileDialogMode engineMode, FileDialogMode expected)
        {
            // With Files set, the interceptor returns itself as the dialog, so the handler gets
            // two paths to pass to the engine.
            var interceptor = new FakeInterceptor { Files = new[] { "a.txt", "b.txt" } };
            var callback = new FakeFileDialogCallback();
            _behavior.SetFileDialogInterceptor(interceptor);

            var handled = _browser.DialogHandler.OnFileDialog(_browser, null, engineMode, CefFileDialogFlags.None,
                "title", "default", new List<string> { ".txt" }, 2, callback);

            // Each engine mode must arrive at the interceptor as the matching FileDialogMode. The
            // selected filter index 2 must reach the callback unchanged, along with the
            // interceptor's files in order.
            Assert.True(handled);
            Assert.Equal(expected, interceptor.Mode);
            Assert.Equal(2, callback.Filter);
            Assert.Equal(new[] { "a.txt", "b.txt" }, callback.Files);
        }

        [Fact]
        public void FileDialogIsLeftToEngineWithoutInterceptorDialog()
        {
            var callback = new FakeFileDialogCallback();
            // Files is left null, so the interceptor returns no dialog. The handler must then
            // return false, leaving the dialog to the engine, and never call Continue.
            _behavior.SetFileDialogInterceptor(new FakeInterceptor());

            Assert.False(_browser.DialogHandler.OnFileDialog(_browser, null, CefFileDialogMode.Open, CefFileDialogFlags.None,
                "title", "default", new List<string>(), 0, callback));
            Assert.Null(callback.Files);
        }

        [Fact]
        public void DisposedBrowserGetsNoFileDialogHandler()
        {
            // The fake starts with no dialog handler. Marking it disposed first shows that setting
            // an interceptor installs none on a disposed browser.
            _browser.IsDisposed = true;

            _behavior.SetFileDialogInterceptor(new FakeInterceptor());

            Assert.Null(_browser.DialogHandler);
        }

        [Fact]
        public void RegisteredScriptObjectIsBound()
        {
            var scriptObject = new object();

            _behavior.JavascriptObjectBinder.Register("host", scriptObject);

            Assert.True(_behavior.JavascriptObjectBinder.IsBound("host"));
            // The binder must pass the same instance through to the engine repository under the
            // same name.
            Assert.Same(scriptObject, _browser.Repository.Bound["host"]);
        }

        [Fact]
        public void DeveloperToolsShowOnlyOnInitializedBrowserAndLeaveDisposedOne()
        {
            var tools = _behavior.DeveloperToolsManager;

            // The fake starts uninitialised, so this first call must not reach the engine.
            tools.ShowDeveloperTools();
            Assert.Equal(0, _browser.DevToolsShown);

            _browser.IsBrowserInitialized = true;
            tools.ShowDeveloperTools();
            tools.CloseDeveloperTools();
            Assert.Equal(1, _browser.DevToolsShown);
            Assert.Equal(1, _browser.DevToolsClosed);

            // Once the browser is disposed, neither call reaches the engine, so both counters stay
            // at 1.
            _browser.IsDisposed = true;
            tools.ShowDeveloperTools();
            tools.CloseDeveloperTools();
            Assert.Equal(1, _browser.DevToolsShown);
            Assert.Equal(1, _browser.DevToolsClosed);
        }

        /// <summary>
        /// Records the mode it was asked for. It returns itself as the dialog only when Files is
        /// set, which lets a test choose between a shown dialog and no dialog.
        /// </summary>
        private sealed class FakeInterceptor : IFileDialogInterceptor, IFileSelectionDialog
        {
            public string[] Files;
            public FileDialogMode? Mode;

            public IFileSelectionDialog GetFileSelectionDialog(FileDialogMode mode, string title, string defaultFilePath,
                List<string> acceptFilters, int selectedAcceptFilter)
            {
                Mode = mode;
                return Files == null ? null : this;
            }

            public IEnumerable<string> Show() => Files;
        }

        /// <summary>
        /// Files stays null unless Continue is called, which the tests use to see that the engine
        /// was never answered.
        /// </summary>
        private sealed class FakeFileDialogCallback : IFileDialogCallback
        {
            public int Filter;
            public List<string> Files;

            public void Continue(int selectedAcceptFilter, List<string> filePaths)
            {
                Filter = selectedAcceptFilter;
                Files = filePaths;
            }
        }
    }
}
