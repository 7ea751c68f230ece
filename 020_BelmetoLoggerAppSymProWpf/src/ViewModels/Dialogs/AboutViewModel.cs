/*
 * Supplies the About dialog's data: a localized title, the software and communication versions
 * read from the shared app context, and the EULA text from resources. The View EULA command flips
 * EULAVisible, whose setter raises a change notification so the view can show or hide the EULA.
 */
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using System;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class AboutViewModel : BaseViewModel
    {
        /// <summary>
        /// The View EULA Command
        /// </summary>
        private RelayCommand _ViewEULACommand;

        /// <summary>
        /// If the EULA should be visible or not
        /// </summary>
        private bool _EULAVisible;

        /// <summary>
        /// Gets the control name
        /// </summary>
        public string ModalControl
        {
            get; private set;
        }

        public string Title
        {
            get; private set;
        }

        public AboutViewModel()
        {
            ModalControl = "About";
            // The title is read once here and has no change notification, so it keeps this value
            // for the dialog's lifetime.
            Title = App.GetUIString("AboutDesktopApp", false);
        }

        /// <summary>
        /// Call function when View EULA is pressed
        /// </summary>
        public ICommand ViewEULACommand
        {
            get
            {
                if (_ViewEULACommand != null)
                {
                    return _ViewEULACommand;
                }
                else
                {
                    // The command is created on first access and reused, so every binding gets the
                    // same instance.
                    _ViewEULACommand = new RelayCommand(OnViewEULA);
                }
                return _ViewEULACommand;
            }
        }
        private void OnViewEULA()
        {
            // Each press flips visibility, so the same button both shows and hides the EULA.
            EULAVisible = !EULAVisible;
        }

        public string Version
        {
            get
            {
                // Read fresh on each get, but no notification is raised, so the view keeps
                // whatever value it first read.
                return SymProAppContext.Instance.SoftwareVersion;
            }
        }

        public string CommVersion
        {
            get
            {
                return SymProAppContext.Instance.CommVersion;
            }
        }


        public string EULA
        {
            get
            {
                return Resources.EULA;
            }
        }

        public bool EULAVisible
        {
            get
            {
                return _EULAVisible;
            }
            set
            {
                _EULAVisible = value;
                // The string must match the property name exactly, or the bound view will not
                // refresh.
                RaisePropertyChanged("EULAVisible");
            }
        }
    }
}
