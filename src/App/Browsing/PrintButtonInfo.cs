using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using JetBrains.Annotations;
using LanlaZa.DentalDesktop.DockFrame.API;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;
using LanlaZa.DentalDesktop.DockFrame.API.Common;
using LanlaZa.DentalDesktop.DockFrame.API.Providers;
using LanlaZa.DentalDesktop.EmbeddedBrowser;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Wrappers;
using Log = LanlaZa.ErrorHandling.Log;

namespace App.Browsing
{
    /// <inheritdoc cref="IButtonInfo"/>
    /// <summary>
    /// The print button for the embedded browser.
    /// </summary>
    internal sealed class PrintButtonInfo : ViewModelBase, IButtonInfo, IIconInfo
    {
        private readonly IDevicesAndPrintersWrapper _devicesAndPrinters;
        private readonly Action _printerNotSetCallback;
        private readonly ImageSource _icon;
        private bool _isVisible = true;
        private bool _isImageWhite = true;
        private ICommand _actionCommand;
        private string _toolTip;
        private string _automationId = "EmbeddedBrowser.PrintButton";
        private string _text;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintButtonInfo" /> class.
        /// </summary>
        /// <param name="iconProvider">The icon provider.</param>
        /// <param name="devicesAndPrinters">The devices and printers wrapper.</param>
        /// <param name="url">The URL to print.</param>
        /// <param name="printerNotSetCallback">The printer not set callback.</param>
        public PrintButtonInfo(
            IIconProvider iconProvider,
            IDevicesAndPrintersWrapper devicesAndPrinters,
            Uri url,
            Action printerNotSetCallback)
        {
            // The printer wrapper is required, while the icon provider and the callback may be
            // null; a null callback makes printing without a default printer do nothing.
            _devicesAndPrinters = devicesAndPrinters ?? throw new ArgumentNullException(nameof(devicesAndPrinters));
            _printerNotSetCallback = printerNotSetCallback;
            _icon = iconProvider?.GetIcon(IconType.Alpha);
            // The URL is captured once, so this button always prints the page it was created for,
            // even after the browser moves on.
            ActionCommand = new DelegateCommand(() => PrintItem(url));
            // Text and tooltip share the same localized label.
            ToolTip = Text = Strings.Print;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the image source.
        /// </summary>
        public ImageSource Icon
        {
            get => _icon;
            // The value passed in is discarded; the icon stays fixed after construction and the
            // setter only raises a change notification.
            set => OnPropertyChanged();
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets a value indicating whether this instance is image white.
        /// </summary>
        public bool IsImageWhite
        {
            get => _isImageWhite;
            set
            {
                if(_isImageWhite == value)
                {
                    return;
                }

                _isImageWhite = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the action command.
        /// </summary>
        public ICommand ActionCommand
        {
            get => _actionCommand;
            set
            {
                _actionCommand = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if(_isVisible == value)
                {
                    return;
                }

                _isVisible = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        [CanBeNull]
        public string ToolTip
        {
            get => _toolTip;
            set
            {
                if(_toolTip == value)
                {
                    return;
                }

                _toolTip = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the automation ID.
        /// </summary>
        public string AutomationId
        {
            get => _automationId;
            set
            {
                if(_automationId == value)
                {
                    return;
                }

                _automationId = value;
                OnPropertyChanged(nameof(AutomationId));
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                if(_text == value)
                {
                    return;
                }

                _text = value;
                OnPropertyChanged();
            }
        }

        private void PrintItem(Uri url)
        {
            // Printing is attempted only when a default printer exists; otherwise the caller's
            // callback decides how to inform the user.
            if(_devicesAndPrinters.IsDefaultPrinterSet())
            {
                _devicesAndPrinters.PrintHtmlDocument(url);
            }
            else
            {
                _printerNotSetCallback?.Invoke();
            }
        }
    }
}
