// Stand-in for the host application's dock frame API: a plain WPF window with the current page's toolbar
// buttons, its content and the keyboard placeholder; see README.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;

namespace LanlaZa.DentalDesktop.DockFrame.API
{
    public interface IDockFrame
    {
        INavigator Navigator { get; }

        IDockPage HomePage { get; set; }

        UIElement KeyboardPlaceHolder { get; set; }

        DockType Dock { get; set; }

        void Show();

        void ShowDialog();

        void Close();
    }

    public enum DockType
    {
        Full
    }

    /// <summary>
    /// Opens a new window on each Show; closing it tells the current page's frame handler once.
    /// </summary>
    internal sealed class DockFrame : IDockFrame
    {
        private readonly StackPanel _toolBar = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly ContentControl _pageArea = new ContentControl();
        private readonly ContentControl _keyboardArea = new ContentControl();
        private readonly DockPanel _root = new DockPanel();
        private readonly Navigator _navigator;
        private Window _window;

        public DockFrame()
        {
            DockPanel.SetDock(_toolBar, System.Windows.Controls.Dock.Top);
            DockPanel.SetDock(_keyboardArea, System.Windows.Controls.Dock.Bottom);
            _root.Children.Add(_toolBar);
            _root.Children.Add(_keyboardArea);
            _root.Children.Add(_pageArea);
            _navigator = new Navigator(this);
        }

        public INavigator Navigator => _navigator;

        public IDockPage HomePage { get; set; }

        public UIElement KeyboardPlaceHolder
        {
            get => (UIElement)_keyboardArea.Content;
            set => _keyboardArea.Content = value;
        }

        public DockType Dock { get; set; }

        public void Show()
        {
            (_window ?? Open()).Show();
        }

        public void ShowDialog()
        {
            (_window ?? Open()).ShowDialog();
        }

        public void Close()
        {
            _root.Dispatcher.Invoke(() => _window?.Close());
        }

        internal void ShowPage(IDockPage page)
        {
            _root.Dispatcher.Invoke(() =>
            {
                if (_window != null)
                {
                    _window.DataContext = page;
                }

                _toolBar.Children.Clear();
                foreach (var button in (page as DockPage)?.ToolBarButtons ?? Enumerable.Empty<IButtonInfo>())
                {
                    _toolBar.Children.Add(CreateButton(button));
                }
            });
        }

        internal void ShowContent(object content)
        {
            _root.Dispatcher.Invoke(() => _pageArea.Content = content);
        }

        private Window Open()
        {
            var page = _navigator.CurrentPage;
            _window = new Window
            {
                Content = _root,
                DataContext = page,
                WindowState = Dock == DockType.Full ? WindowState.Maximized : WindowState.Normal
            };
            _window.SetBinding(Window.TitleProperty, nameof(IDockPage.Title));
            _window.Closed += OnClosed;
            (page as DockPage)?.FrameHandler?.HandleOpen(this, page);
            return _window;
        }

        private void OnClosed(object sender, EventArgs e)
        {
            ((Window)sender).Content = null;
            _window = null;
            var page = _navigator.CurrentPage;
            (page as DockPage)?.FrameHandler?.HandleClose(this, page);
        }

        private static Button CreateButton(IButtonInfo info)
        {
            var button = new Button { DataContext = info, Margin = new Thickness(2) };
            button.SetBinding(ContentControl.ContentProperty, "Text");
            button.SetBinding(FrameworkElement.ToolTipProperty, nameof(IButtonInfo.ToolTip));
            button.SetBinding(ButtonBase.CommandProperty, nameof(IButtonInfo.ActionCommand));
            button.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(IButtonInfo.IsVisible)) { Converter = new BooleanToVisibilityConverter() });
            return button;
        }
    }
}
