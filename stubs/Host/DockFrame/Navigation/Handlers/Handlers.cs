// Stand-in for the host application's dock frame API: the handlers a page carries; see README.
namespace LanlaZa.DentalDesktop.DockFrame.API.Navigation.Handlers
{
    public interface INavigationHandler
    {
        void HandlePageLeft(IDockPage oldPage, IDockPage newPage);

        void HandlePageEntered(IDockPage oldPage, IDockPage newPage);

        bool HandlePageLeaving(IDockPage oldPage, IDockPage newPage);

        bool HandlePageEntering(IDockPage oldPage, IDockPage newPage);
    }

    public interface IFrameHandler
    {
        void HandleClose(IDockFrame dockFrame, IDockPage currentPage);

        void HandleOpen(IDockFrame dockFrame, IDockPage currentPage);
    }
}
