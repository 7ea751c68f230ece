/*
 * Holds one RadContextMenu that XAML can set as element content, since ContentProperty maps that
 * content to ContextMenu. PropertyChanged is raised only when a different menu is assigned; an
 * equal one changes nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Markup;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    [ContentProperty("ContextMenu")]
    public class RadContextMenuXamlHolder : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private RadContextMenu contextMenu;
        public RadContextMenu ContextMenu
        {
            get { return contextMenu; }
            set
            {
                if (!Object.Equals(this.contextMenu, value))
                {
                    contextMenu = value;
                    this.RaisePropertyChanged("ContextMenu");
                }
            }
        }

        private void RaisePropertyChanged(String propertyName)
        {
            // With no subscribers the event is null, so the call is skipped.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
