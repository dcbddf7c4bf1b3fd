// Stand-in for the browser engine (CefSharp): the handler contracts that classes in src/
// implement, with their argument types. The stand-in keeps the handlers it is given but never
// calls them, since no engine runs here to raise popups, menus, dialogs or requests; see README.
using System;
using System.Collections.Generic;
using System.IO;

namespace CefSharp
{
    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType,
            string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);

        bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback);

        void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser);

        void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public enum CefJsDialogType
    {
        Alert,
        Confirm,
        Prompt
    }

    public interface IJsDialogCallback
    {
        void Continue(bool success);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);

        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);

        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);

        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public interface IContextMenuParams
    {
    }

    public interface IMenuModel
    {
        /// <summary>
        /// Only Clear is declared, whereas CefSharp's menu model also has members to add, remove
        /// and count items.
        /// </summary>
        void Clear();
    }

    public interface IRunContextMenuCallback
    {
    }

    /// <summary>
    /// Declares no commands, unlike CefSharp's enum, which names menu commands such as Back and
    /// Copy.
    /// </summary>
    public enum CefMenuCommand
    {
    }

    [Flags]
    public enum CefEventFlags
    {
        /// <summary>
        /// Only None is declared, whereas CefSharp's flags also mark modifier keys and mouse
        /// buttons held down.
        /// </summary>
        None = 0
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
            ref bool noJavascriptAccess, out IWebBrowser newBrowser);

        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);

        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);

        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    /// <summary>
    /// Declares no values, unlike CefSharp's enum, which says where a new window should open, such
    /// as a new tab or a popup.
    /// </summary>
    public enum WindowOpenDisposition
    {
    }

    public interface IPopupFeatures
    {
    }

    public interface IWindowInfo
    {
    }

    public interface IBrowserSettings
    {
    }

    public interface IDialogHandler
    {
        bool OnFileDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFileDialogMode mode, CefFileDialogFlags flags,
            string title, string defaultFilePath, List<string> acceptFilters, int selectedAcceptFilter, IFileDialogCallback callback);
    }

    public enum CefFileDialogMode
    {
        Open,
        OpenMultiple,
        OpenFolder,
        Save
    }

    [Flags]
    public enum CefFileDialogFlags
    {
        None = 0
    }

    public interface IFileDialogCallback
    {
        void Continue(int selectedAcceptFilter, List<string> filePaths);
    }

    public interface IRequestHandler
    {
        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
    }

    public interface IResourceRequestHandler
    {
        IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response);
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IResponse
    {
    }

    public interface IResponseFilter : IDisposable
    {
        bool InitFilter();

        FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten);
    }

    public enum FilterStatus
    {
        NeedMoreData,
        Done,
        Error
    }
}
