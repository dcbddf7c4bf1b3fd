// Stand-in for the host application's dock frame API: the fluent dock page; see README.
using System.Collections.Generic;
using System.ComponentModel;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Fluent;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Handlers;

namespace LanlaZa.DentalDesktop.DockFrame.API.Navigation.Fluent
{
    public interface IFluentDockPage : IDockPage
    {
        IFluentDockPage WithContent(object content);

        IFluentDockPage WithTitle(string title);

        IFluentDockPage WithNavigationService(INavigationService navigationService);

        IFluentDockPage WithNavigationHandler(INavigationHandler navigationHandler);

        IFluentDockPage WithFrameHandler(IFrameHandler frameHandler);

        IFluentDockPage AddToolBarButtons(params IButtonInfo[] buttons);
    }
}

namespace LanlaZa.DentalDesktop.DockFrame.API.Navigation
{
    internal sealed class DockPage : IFluentDockPage, INotifyPropertyChanged
    {
        private string _title;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        public object Content { get; private set; }

        public INavigationService NavigationService { get; private set; }

        public INavigationHandler NavigationHandler { get; private set; }

        public IFrameHandler FrameHandler { get; private set; }

        public List<IButtonInfo> ToolBarButtons { get; } = new List<IButtonInfo>();

        public IFluentDockPage WithContent(object content)
        {
            Content = content;
            return this;
        }

        public IFluentDockPage WithTitle(string title)
        {
            Title = title;
            return this;
        }

        public IFluentDockPage WithNavigationService(INavigationService navigationService)
        {
            NavigationService = navigationService;
            return this;
        }

        public IFluentDockPage WithNavigationHandler(INavigationHandler navigationHandler)
        {
            NavigationHandler = navigationHandler;
            return this;
        }

        public IFluentDockPage WithFrameHandler(IFrameHandler frameHandler)
        {
            FrameHandler = frameHandler;
            return this;
        }

        public IFluentDockPage AddToolBarButtons(params IButtonInfo[] buttons)
        {
            ToolBarButtons.AddRange(buttons);
            return this;
        }
    }
}
