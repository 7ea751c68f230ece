/*
 * Holds what a message dialog displays: a title, a message and optional details with copy-button
 * and app-log-link options, plus the window and content sizes the view binds to. The full
 * constructor picks a large window when details are present and a small one otherwise. It then
 * derives the content size from the window size by subtracting fixed margins.
 */
using System.Runtime.CompilerServices;
using Belmeto.LoggerApp.SymPro.Wpf;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class DialogViewModel : BaseViewModel
    {
        private string _Details;
        private bool _DetailsVisable;
        private bool _ShowCopyToClipboard;
        private bool _ShowAppLogLink;
        /// <summary>
        /// These placeholder sizes of 10 remain only with the parameterless constructor, which sets
        /// nothing else.
        /// </summary>
        private double _Height = 10;
        private double _Width = 10;
        private double _WinHeight = 10;
        private double _WinWidth = 10;
        private string _Title = string.Empty;
        private string _Message = string.Empty;

        public DialogViewModel()
        {
        }

        /// <summary>
        /// Passes null details, so this form always gets the small 300 by 135 window without the
        /// copy button or log link.
        /// </summary>
        public DialogViewModel(string title, string message) : this(title, message, null)
        {
        }

        /// <summary>
        /// Details count as present only when they hold non-whitespace text. Only then are the copy
        /// button and app-log link applied, so without details both flags stay false whatever the
        /// arguments say, including the default showAppLogLink of true.
        /// </summary>
        public DialogViewModel(string title, string message, string details, bool showCopyButton = false, bool showAppLogLink = true)
        {
            if (!string.IsNullOrWhiteSpace(details))
            {
                DetailsVisable = true;
                WindowHeight = 360;
                WindowWidth = 600;
                ShowCopyToClipboard = showCopyButton;
                ShowAppLogLink = showAppLogLink;
            }
            else
            {
                WindowHeight = 135;
                WindowWidth = 300;
            }

            // Whitespace-only details are still stored in Details, even though DetailsVisable
            // stays false.
            Title = title;
            Message = message;
            Details = details;

            // The content size is the window size minus fixed margins: 600 by 360 gives 590 by
            // 319, and 300 by 135 gives 290 by 94.
            Height = WindowHeight - 41;
            Width = WindowWidth - 10;
        }


        public double Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
                RaisePropertyChanged(nameof(Height));
            }
        }
        public double Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        public double WindowHeight
        {
            get
            {
                return _WinHeight;
            }
            set
            {
                _WinHeight = value;
                RaisePropertyChanged(nameof(WindowHeight));
            }
        }
        public double WindowWidth
        {
            get
            {
                return _WinWidth;
            }
            set
            {
                _WinWidth = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }
        public string Details
        {
            get { return _Details; }
            set
            {
                // This is the only text property that skips the notification when the value is
                // unchanged.
                if (value != _Details)
                {
                    _Details = value;
                    RaisePropertyChanged(nameof(Details));
                }
            }
        }

        public bool DetailsVisable
        {
            get { return _DetailsVisable; }
            set
            {
                _DetailsVisable = value;
                RaisePropertyChanged(nameof(DetailsVisable));
            }
        }

        public bool ShowCopyToClipboard
        {
            get { return _ShowCopyToClipboard; }
            set
            {
                _ShowCopyToClipboard = value;
                RaisePropertyChanged(nameof(ShowCopyToClipboard));
            }
        }

        public bool ShowAppLogLink
        {
            get { return _ShowAppLogLink; }
            set
            {
                _ShowAppLogLink = value;
                RaisePropertyChanged(nameof(ShowAppLogLink));
            }
        }
    }
}
