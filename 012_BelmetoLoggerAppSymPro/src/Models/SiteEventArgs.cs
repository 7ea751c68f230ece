/*
 * Wraps one ISymPROSite in an EventArgs so event handlers receive the site involved.
 */
using System;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.Package.Import.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class SiteEventArgs : EventArgs
    {
        /// <summary>
        /// Public field rather than a property, so handlers can reassign it.
        /// </summary>
        public ISymPROSite Site;
        public SiteEventArgs(ISymPROSite site)
        {
            this.Site = site;
        }
    }
}
