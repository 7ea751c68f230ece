/*
 * Event data carrying a notify-popup view model, set by the constructor and readable or
 * replaceable only within the assembly.
 */
using System;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    class NewConnectionEventArgs : EventArgs
    {
        public NewConnectionEventArgs(NotifyPopupViewModel vm)
        {
            ViewModel = vm;
        }

        internal NotifyPopupViewModel ViewModel { get; set; }
    }
}
