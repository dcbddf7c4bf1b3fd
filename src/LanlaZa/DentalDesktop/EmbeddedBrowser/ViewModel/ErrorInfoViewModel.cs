/*
 * Holds the header, user message, error code and action buttons shown on an error page. Each text
 * setter raises change notification so that bindings refresh.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using JetBrains.Annotations;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.ViewModel
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class ErrorInfoViewModel : ViewModelBase
    {
        private readonly object _syncObject = new object();
        private string _header;
        private string _userMessage;
        private string _errorCode;
        private IList<IActionButtonInfo> _buttons;

        public ErrorInfoViewModel(string header, string userMessage)
        {
            _header = header;
            _userMessage = userMessage;
            // Called through the UI dispatcher, so the button collection is built on the UI
            // thread.
            UiDispatcher.Invoke(InitializeObservableCollections, false);
        }

        public ErrorInfoViewModel()
            : this(null, null)
        {
        }

        public string Header
        {
            get => _header;
            set
            {
                // This setter, like the other two text setters, notifies even when the value is
                // unchanged.
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        public string UserMessage
        {
            get => _userMessage;
            set
            {
                _userMessage = value;
                OnPropertyChanged(nameof(UserMessage));
            }
        }

        public string ErrorCode
        {
            get => _errorCode;
            set
            {
                _errorCode = value;
                OnPropertyChanged(nameof(ErrorCode));
            }
        }

        public IList<IActionButtonInfo> Buttons
        {
            get => _buttons;
            private set => _buttons = value;
        }

        private void InitializeObservableCollections()
        {
            Buttons = new ObservableCollection<IActionButtonInfo>();

            // After this call, WPF takes _syncObject's lock while it reads the collection, so code
            // that adds buttons off the UI thread must lock the same object.
            BindingOperations.EnableCollectionSynchronization(Buttons, _syncObject);
        }
    }
}
