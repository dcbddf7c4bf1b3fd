// Stand-in for the host application's dock frame API: its factories; see README.
using LanlaZa.DentalDesktop.DockFrame.API.Actions.Fluent;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Fluent;

namespace LanlaZa.DentalDesktop.DockFrame.API.Factories
{
    public interface IFactory<out T>
    {
        T Create();
    }

    public class DockPageFactory : IFactory<IFluentDockPage>
    {
        public IFluentDockPage Create()
        {
            return new DockPage();
        }
    }

    public class ActionButtonFactory : IFactory<IFluentActionButtonInfo>
    {
        public IFluentActionButtonInfo Create()
        {
            return new ActionButtonInfo();
        }
    }

    public class DockFrameFactory
    {
        public IDockFrame Create()
        {
            return new DockFrame();
        }
    }
}
