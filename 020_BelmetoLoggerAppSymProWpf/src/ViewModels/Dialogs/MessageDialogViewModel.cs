using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using System;
using System.Windows;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// ViewModel to display a message box to the user
    /// </summary>
    public class MessageDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// The Message dialog callback method
        /// </summary>
        private readonly Action _CloseCallback;

        /// <summary>
        /// Default link target used until a non-blank URL is supplied.
        /// </summary>
        private string _MoreInfoURL = string.Empty;
        private Uri _MoreInfoURI = new Uri("https://www.loggervendor.example");

        /// <summary>
        /// The message help box mode, to display the wide message box with scrolled content
        /// </summary>
        private bool _MessageBoxHelpDialogMode;

        /// <summary>
        /// Additional content object which will be displayed inside the window
        /// </summary>
        private object _ContentObject;

        public MessageDialogViewModel(string message, string caption, MessageBoxButton buttons, Action closeCallback, string moreInfoURL, bool showLogo)
        {
            // Both constructors set the same control name.
            ModalControl = "MessageDialog";
            Title = caption;
            MessageText = message;
            Buttons = buttons;
            _CloseCallback = closeCallback;
            MoreInfoURL = moreInfoURL;
            ShowLogoIcon = showLogo;
            MessageBoxHelpDialogMode = false;
        }

        /// <summary>
        /// Help mode: OK only, no message text, logo or link, and the supplied content object is
        /// shown instead.
        /// </summary>
        public MessageDialogViewModel(string title, object helpContentObject, Action closeCallback)
        {
            ModalControl = "MessageDialog";
            Title = title;
            MessageText = string.Empty;
            Buttons = MessageBoxButton.OK;
            _CloseCallback = closeCallback;
            MoreInfoURL = string.Empty;
            ShowLogoIcon = false;
            ContentObject = helpContentObject;
            MessageBoxHelpDialogMode = true;
        }
        /// <summary>
        /// Gets the control name
        /// </summary>
        public string ModalControl
        {
            get; private set;
        }

        /// <summary>
        /// Gets The Dialog Title
        /// </summary>
        public string Title
        {
            get; private set;
        }

        /// <summary>
        /// Gets or sets the message display
        /// </summary>
        public string MessageText
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets The MessageBoxButtons
        /// </summary>
        public MessageBoxButton Buttons { get; set; }

        /// <summary>
        /// Gets Or sets the MessageBox Result
        /// </summary>
        public MessageBoxResult Result { get; set; }

        /// <summary>
        /// Gets or sets More Information URL
        /// </summary>
        public string MoreInfoURL
        {
            get
            {
                return (_MoreInfoURL);
            }
            private set
            {
                _MoreInfoURL = value;
                // A null or blank URL leaves MoreInfoURI at its previous value, the default one on
                // construction. A non-blank string that is not an absolute URI makes new Uri
                // throw, and that throw happens inside the constructor.
                if (!string.IsNullOrWhiteSpace(_MoreInfoURL))
                {
                    MoreInfoURI = new Uri(_MoreInfoURL);
                }
                // Only MoreInfoURL is raised here; MoreInfoURI raises its own notification through
                // its setter.
                RaisePropertyChanged("MoreInfoURL");

            }
        }

        /// <summary>
        /// Gets or sets More Information URL
        /// </summary>
        public Uri MoreInfoURI
        {
            get
            {
                return (_MoreInfoURI);
            }
            set
            {
                _MoreInfoURI = value;
                RaisePropertyChanged("MoreInfoURI");
            }
        }

        public bool ShowLogoIcon { get; private set; }

        public void Close(MessageBoxResult result)
        {
            // Result is set before the callback runs, so the callback can read which button was
            // pressed.
            Result = result;
            // A null callback is allowed; Result is still recorded.
            if (_CloseCallback != null)
            {
                _CloseCallback();
            }
        }

        /// <summary>
        /// Gets or sets The message displayed in wide format with scrolling capabilities 
        /// </summary>
        public bool MessageBoxHelpDialogMode
        {
            get
            {
                return _MessageBoxHelpDialogMode;
            }
            set
            {
                _MessageBoxHelpDialogMode = value;
                RaisePropertyChanged("MessageBoxHelpDialogMode");
            }
        }

        public Visibility OKButtonVisibility
        {
            get
            {
                // These visibility getters read Buttons but raise no change notification, so later
                // changes to Buttons only show when the view reads them again.
                if (Buttons == MessageBoxButton.OK ||
                    MessageBoxButton.OKCancel == Buttons)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        public Visibility CancelButtonVisibility
        {
            get
            {
                if (MessageBoxButton.OKCancel == Buttons ||
                    MessageBoxButton.YesNoCancel == Buttons)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        public Visibility YesButtonVisibility
        {

            get
            {
                if (MessageBoxButton.YesNo == Buttons ||
                    MessageBoxButton.YesNoCancel == Buttons)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        public Visibility NoButtonVisibility
        {

            get
            {
                if (MessageBoxButton.YesNo == Buttons ||
                    MessageBoxButton.YesNoCancel == Buttons)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Exactly one escape target per button set: OK for OK, Cancel for OKCancel and
        /// YesNoCancel, No for YesNo. Yes is never the escape action.
        /// </summary>
        public bool IsOKButtonOnEscapeKey
        {
            get
            {
                return Buttons == MessageBoxButton.OK;
            }
        }

        public bool IsCancelButtonOnEscapeKey
        {
            get
            {
                return MessageBoxButton.OKCancel == Buttons ||
                        MessageBoxButton.YesNoCancel == Buttons;
            }
        }

        public bool IsYesButtonOnEscapeKey
        {
            get
            {
                return false;
            }
        }

        public bool IsNoButtonOnEscapeKey
        {
            get
            {
                return MessageBoxButton.YesNo == Buttons;
            }
        }

        /// <summary>
        /// Gets or sets the additional content object which will be displayed in the window
        /// </summary>
        public object ContentObject
        {
            get
            {
                return _ContentObject;
            }
            set
            {
                _ContentObject = value;
                RaisePropertyChanged("ContentObject");
            }
        }

        private RelayCommand _OKButtonClick;
        /// <summary>
        /// Call OK Button Clicked event handler
        /// </summary>
        public ICommand OKButtonClickCommand
        {
            // Commands are created lazily and cached so the same instance is always returned.
            get { return _OKButtonClick ?? (_OKButtonClick = new RelayCommand(OnOKButtonClick)); }
        }


        private void OnOKButtonClick()
        {
            // Each button handler routes through Close so Result is set and the callback runs.
            Close(MessageBoxResult.OK);
        }

        private RelayCommand _CancelButtonClick;
        /// <summary>
        /// Call Cancel Button Clicked event handler
        /// </summary>
        public ICommand CancelButtonClickCommand
        {
            get { return _CancelButtonClick ?? (_CancelButtonClick = new RelayCommand(OnCancelButtonClick)); }
        }


        private void OnCancelButtonClick()
        {
            Close(MessageBoxResult.Cancel);
        }

        private RelayCommand _YesButtonClick;
        /// <summary>
        /// Call Yes Button Clicked event handler
        /// </summary>
        public ICommand YesButtonClickCommand
        {
            get { return _YesButtonClick ?? (_YesButtonClick = new RelayCommand(OnYesButtonClick)); }
        }


        private void OnYesButtonClick()
        {
            Close(MessageBoxResult.Yes);
        }

        private RelayCommand _NoButtonClick;

        /// <summary>
        /// Call No Button Clicked event handler
        /// </summary>
        public ICommand NoButtonClickCommand
        {
            get { return _NoButtonClick ?? (_NoButtonClick = new RelayCommand(OnNoButtonClick)); }
        }


        private void OnNoButtonClick()
        {
            Close(MessageBoxResult.No);
        }
    }
}
