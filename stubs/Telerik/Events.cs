// Stands in for Telerik's routed event arguments (Telerik.Windows.RadRoutedEventArgs) and their
// handler type, which the Telerik menu events of this stand-in raise.
using System;
using System.Windows;

namespace Telerik.Windows
{
    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);

    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs()
        {
        }

        public RadRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
        {
        }

        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            if (genericHandler is RadRoutedEventHandler handler)
                handler(genericTarget, this);
            else
                base.InvokeEventHandler(genericHandler, genericTarget);
        }
    }
}
