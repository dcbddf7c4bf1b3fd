/*
 * Hosts a ChromiumWebBrowser supplied through the WebBrowserControl dependency property and wires
 * it up whenever that property changes. The change callback subscribes to the new browser's back
 * and forward command changes and its mouse-down events, and exposes the browser through
 * WebBrowser. It then unsubscribes the previous browser and disposes that browser's request
 * context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CefSharp;
using CefSharp.Wpf;
using JetBrains.Annotations;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.View
{
    /// <summary>
    /// Interaction logic for BrowserView.xaml
    /// </summary>
    public partial class BrowserView : UserControl
    {
        public static readonly DependencyProperty WebBrowserControlProperty = DependencyProperty.Register(
            nameof(WebBrowserControl),
            typeof(ChromiumWebBrowser),
            typeof(BrowserView),
            new PropertyMetadata(null, WebBrowserControlChanged));

        private ChromiumWebBrowser _webBrowser;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserView" /> class.
        /// </summary>
        public BrowserView()
        {
            InitializeComponent();
        }

        public ChromiumWebBrowser WebBrowserControl
        {
            get => (ChromiumWebBrowser) GetValue(WebBrowserControlProperty);
            set => SetValue(WebBrowserControlProperty, value);
        }

        private static void WebBrowserControlChanged([NotNull] DependencyObject d, [NotNull] DependencyPropertyChangedEventArgs e)
        {
            if(!(e.NewValue is ChromiumWebBrowser browser))
            {
                return;
            }

            // When back or forward availability changes, WPF is told to re-query CanExecute so
            // that bound navigation buttons update.
            browser.ForwardCommand.CanExecuteChanged += OnNavigationCommandCanExecuteChanged;
            browser.BackCommand.CanExecuteChanged += OnNavigationCommandCanExecuteChanged;
            browser.MouseDown += BrowserMouseDown;
            browser.EnableResizeHackForIssue2779 = true;

            if(d is BrowserView view)
            {
                view.WebBrowser = browser;
            }

            // Reached only when the new value is a ChromiumWebBrowser; on a first assignment there
            // is no old browser, so the callback stops here.
            if(!(e.OldValue is ChromiumWebBrowser oldBrowser))
            {
                return;
            }

            oldBrowser.ForwardCommand.CanExecuteChanged -= OnNavigationCommandCanExecuteChanged;
            oldBrowser.BackCommand.CanExecuteChanged -= OnNavigationCommandCanExecuteChanged;
            oldBrowser.MouseDown -= BrowserMouseDown;
            // The old browser's request context is disposed; the null-conditional call covers a
            // browser that has none.
            oldBrowser.RequestContext?.Dispose();
        }

        private static void BrowserMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse-down events from the browser are marked handled, so they stop bubbling to
            // parent elements.
            e.Handled = true;
        }

        private static void OnNavigationCommandCanExecuteChanged(object sender, EventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        public ChromiumWebBrowser WebBrowser
        {
            get => _webBrowser;
            private set => _webBrowser = value;
        }
    }
}
