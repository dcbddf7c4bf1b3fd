/*
 * Tests three engine handlers directly with fakes. JsAlertHandler must dismiss only one exact
 * alert text. SameWindowPopupHandler must cancel a popup and load its address in the same browser.
 * NoContextMenuHandler must empty the context menu model. Each handler is built and called on its
 * own, with nulls for the arguments it does not use.
 */
using CefSharp;
using App.Browsing;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers;
using Xunit;

namespace EmbeddedBrowser.Tests
{
    public class EngineHandlerTests
    {
        /// <summary>
        /// The exact text JsAlertHandler must dismiss; the theory shows a different text is not
        /// dismissed.
        /// </summary>
        private const string ListedAlert =
            "WebHelp stellte fest, dass Ihre Anzeige auf 16 Farben eingestellt ist. Zur vollen WebHelp-Unterstützung stellen Sie bitte Ihre Anzeige auf mindestens 256 Farben ein.";

        [Theory]
        [InlineData(CefJsDialogType.Alert, ListedAlert, true)]
        [InlineData(CefJsDialogType.Alert, "Another alert", false)]
        [InlineData(CefJsDialogType.Confirm, ListedAlert, false)]
        public void OnlyListedAlertIsDismissed(CefJsDialogType type, string message, bool dismissed)
        {
            var callback = new FakeJsDialogCallback();
            var suppress = false;

            var handled = new JsAlertHandler().OnJSDialog(new FakeWebBrowser(), null, "https://help", type, message, null, callback, ref suppress);

            Assert.Equal(dismissed, handled);
            Assert.Equal(dismissed ? true : (bool?)null, callback.Success);
        }

        [Fact]
        public void PopupLoadsInSameBrowser()
        {
            var browser = new FakeWebBrowser();
            var noJavascriptAccess = false;

            var cancelled = new SameWindowPopupHandler().OnBeforePopup(browser, null, null, "https://host/popup", "_blank",
                default(WindowOpenDisposition), true, null, null, null, ref noJavascriptAccess, out var newBrowser);

            // True cancels the engine's own popup. The address must instead be loaded once in the
            // opening browser, and no new browser is handed back.
            Assert.True(cancelled);
            Assert.Null(newBrowser);
            Assert.Equal(new[] { "https://host/popup" }, browser.Loaded);
        }

        [Fact]
        public void ContextMenuIsEmptied()
        {
            var model = new FakeMenuModel();

            new NoContextMenuHandler().OnBeforeContextMenu(new FakeWebBrowser(), null, null, null, model);

            Assert.True(model.Cleared);
        }

        /// <summary>
        /// Success stays null until Continue is called, so a test can tell that the dialog was
        /// never answered.
        /// </summary>
        private sealed class FakeJsDialogCallback : IJsDialogCallback
        {
            public bool? Success;

            public void Continue(bool success) => Success = success;
        }

        private sealed class FakeMenuModel : IMenuModel
        {
            public bool Cleared;

            public void Clear() => Cleared = true;
        }
    }
}
