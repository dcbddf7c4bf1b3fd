/*
 * Gives view models a property-change event; a setter calls OnPropertyChanged with no argument,
 * and the compiler supplies the calling property's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser
{
    /// <summary>
    /// Base for view models bound from XAML.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
