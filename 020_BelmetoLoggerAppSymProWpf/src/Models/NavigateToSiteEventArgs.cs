/*
 * Event data pairing a site view model with a site; both are set by the constructor and have
 * private setters, so other classes can only read them.
 */
using System;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    class NavigateToSiteEventArgs : System.EventArgs
    {
        public NavigateToSiteEventArgs(SiteViewModel vm, ISymPROSite site)
        {
            SiteVM = vm;
            Site = site;
        }

        public SiteViewModel SiteVM { get; private set; }
        public ISymPROSite Site { get; private set; }
    }
}
