/*
 * Tests the wrappers around engine frames and the error page texts. BrowserFrame must pass script
 * calls to the engine frame and copy the engine's answer into a ScriptEvaluationResult.
 * BrowserFrameHandler must run its close action, if it has one.
 * CefErrorPageProvider.GetErrorMessage must map an error code to a fixed header and message.
 */
using System;
using System.Threading.Tasks;
using App.Browsing;
using CefSharp;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;
using Xunit;

namespace EmbeddedBrowser.Tests
{
    public class FrameTests
    {
        [Fact]
        public async Task EvaluationHandsBackEngineAnswer()
        {
            // Success is false while Result and Message are set. This checks that all three are
            // copied through as they are, even for a failed evaluation.
            var cefFrame = new FakeFrame { Response = new JavascriptResponse { Success = false, Result = 42, Message = "ReferenceError" } };

            var result = await new BrowserFrame(cefFrame).EvaluateScriptAsync("6 * 7", "https://host/app.js", 3, TimeSpan.FromSeconds(1));

            Assert.False(result.Success);
            Assert.Equal(42, result.Result);
            Assert.Equal("ReferenceError", result.Message);
            // All four arguments must reach the engine frame as given, including the one-second
            // timeout.
            Assert.Equal(("6 * 7", "https://host/app.js", 3, (TimeSpan?)TimeSpan.FromSeconds(1)), cefFrame.Scripts[0]);
        }

        [Fact]
        public async Task ShortFormsRunAsAboutBlankLineOne()
        {
            var cefFrame = new FakeFrame { Response = new JavascriptResponse() };
            var frame = new BrowserFrame(cefFrame);

            frame.ExecuteJavaScriptAsync("run()");
            await frame.EvaluateScriptAsync("ask()");

            Assert.Equal(("run()", "about:blank", 1, (TimeSpan?)null), cefFrame.Scripts[0]);
            Assert.Equal(("ask()", "about:blank", 1, (TimeSpan?)null), cefFrame.Scripts[1]);
        }

        [Fact]
        public void ClosingFrameRunsHandlerAction()
        {
            var closed = 0;

            new BrowserFrameHandler(() => closed++).HandleClose(null, null);
            // A handler built with null must return from HandleClose without throwing. Only the
            // first handler counts, so closed ends at 1.
            new BrowserFrameHandler(null).HandleClose(null, null);

            Assert.Equal(1, closed);
        }

        [Theory]
        [InlineData(404, "This site can't be reached", "Please try again later.")]
        [InlineData(-106, "No network connection is available", "Please ensure that you have a working Internet connection or try again later.")]
        [InlineData(-6, "We are sorry", "We are unable to load the file. Please restart. If the problem persists, please contact support.")]
        [InlineData(418, "We are sorry", "Something unexpected happened. Please try again later. If the problem persists, please contact support.")]
        public void ErrorCodeGivesHeaderAndMessage(int errorCode, string header, string message)
        {
            // -6 and 418 share the header "We are sorry" and differ only in the message.
            Assert.Equal((header, message), CefErrorPageProvider.GetErrorMessage(errorCode));
        }
    }
}
