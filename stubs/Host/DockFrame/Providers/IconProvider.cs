// Stand-in for the host application's dock frame API: icons, here a blank placeholder image; see README.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LanlaZa.DentalDesktop.DockFrame.API.Providers
{
    public interface IIconProvider
    {
        ImageSource GetIcon(IconType iconType);
    }

    public enum IconType
    {
        Alpha
    }

    public class IconProvider : IIconProvider
    {
        public ImageSource GetIcon(IconType iconType)
        {
            var blank = BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[4], 4);
            blank.Freeze();
            return blank;
        }
    }
}
