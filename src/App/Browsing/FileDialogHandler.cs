/*
 * Sends Chromium file dialog requests to an interceptor. The CEF mode is mapped to the
 * application's own mode, the interceptor supplies a dialog, and the chosen paths are passed back
 * through the callback. Each path that returns false leaves the dialog to CEF's default handling.
 */
using System;
using System.Linq;
using CefSharp;
using LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior;

namespace App.Browsing
{
    internal class FileDialogHandler : IDialogHandler
    {
        private readonly IFileDialogInterceptor _interceptor;

        public FileDialogHandler(IFileDialogInterceptor fileDialogInterceptor)
        {
            // A null interceptor is rejected here, so OnFileDialog never has to check it.
            _interceptor = fileDialogInterceptor ?? throw new ArgumentNullException(nameof(fileDialogInterceptor));
        }

        public bool OnFileDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFileDialogMode mode,
                                    CefFileDialogFlags flags, string title, string defaultFilePath,
                                    System.Collections.Generic.List<string> acceptFilters,
                                    int selectedAcceptFilter, IFileDialogCallback callback)
        {
            var fileDialogMode = Convert(mode);
            // Modes with no mapping stop here and are left to default handling.
            if (fileDialogMode == FileDialogMode.Cancel)
            {
                return false;
            }

            var dialog = _interceptor.GetFileSelectionDialog(fileDialogMode, title, defaultFilePath, acceptFilters,
                selectedAcceptFilter);
            // A null dialog means the interceptor declines this request.
            if (dialog == null)
            {
                return false;
            }

            // The selected paths are gathered into a list and handed back with the filter index
            // unchanged. Returning true tells CEF that the callback has been given the result.
            callback.Continue(selectedAcceptFilter, dialog.Show().ToList());

            return true;
        }

        private FileDialogMode Convert(CefFileDialogMode cef)
        {
            switch (cef)
            {
                case CefFileDialogMode.Open:
                    return FileDialogMode.OpenFile;
                case CefFileDialogMode.OpenMultiple:
                    return FileDialogMode.OpenMultipleFiles;
                case CefFileDialogMode.Save:
                    return FileDialogMode.SaveFile;
                case CefFileDialogMode.OpenFolder:
                    return FileDialogMode.OpenFolder;
                // Any other mode value maps to Cancel, which OnFileDialog treats as not handled.
                default:
                    return FileDialogMode.Cancel;
            }
        }
    }
}
