// Stand-in for the host application's dock frame API: toolbar and action buttons; see README.
using System.Windows.Input;
using System.Windows.Media;

namespace LanlaZa.DentalDesktop.DockFrame.API.Actions
{
    public interface IActionButtonInfo
    {
        string Text { get; }

        ICommand ActionCommand { get; }
    }

    public interface IButtonInfo
    {
        ICommand ActionCommand { get; set; }

        bool IsVisible { get; set; }

        string ToolTip { get; set; }

        string AutomationId { get; set; }
    }

    public interface IIconInfo
    {
        ImageSource Icon { get; set; }

        bool IsImageWhite { get; set; }
    }
}
