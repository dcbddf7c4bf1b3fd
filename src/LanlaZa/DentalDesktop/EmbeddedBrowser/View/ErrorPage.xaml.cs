/*
 * Code-behind for the error page view; its constructor only loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.View
{
    /// <summary>
    /// Interaction logic for ErrorPage.xaml
    /// </summary>
    public partial class ErrorPage : UserControl
    {
        public ErrorPage()
        {
            InitializeComponent();
        }
    }
}
