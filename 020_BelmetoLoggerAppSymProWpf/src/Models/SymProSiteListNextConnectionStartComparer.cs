/*
 * Orders sites for a non-generic sort by the next-connection text that a multi-value converter
 * produces for each site, compared in the current culture. Each comparison builds the converter
 * input from the site's connected devices, its next expected connection, the logger-time flag and
 * its location's time-zone offset. Both public constructors use a NextConnectionConverter; the
 * internal one accepts any converter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.Converters;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    class SymProSiteListNextConnectionStartComparer : IComparer
    {
        readonly ListSortDirection? _sortDirection;
        readonly bool _showLoggerTime;
        readonly IMultiValueConverter _converter;
        
        /// <summary>
        /// Defaults to ascending order with logger time shown.
        /// </summary>
        public SymProSiteListNextConnectionStartComparer()
            : this(ListSortDirection.Ascending, true, new NextConnectionConverter())
        { }

        public SymProSiteListNextConnectionStartComparer(ListSortDirection? sortDirection, bool showLoggerTime)
            : this(sortDirection, showLoggerTime, new NextConnectionConverter())
        { }

        internal SymProSiteListNextConnectionStartComparer(ListSortDirection? sortDirection, bool showLoggerTime,
                                              IMultiValueConverter converter)
        {
            _sortDirection = sortDirection;
            _showLoggerTime = showLoggerTime;
            _converter = converter;
        }

        #region IComparer Members

        public int Compare(object x, object y)
        {

            // Anything that is not an ISymPROSite, null included, throws ArgumentException naming
            // the offending parameter.
            ISymPROSite siteX = x as ISymPROSite;
            if (siteX == null)
                throw new ArgumentException("Could not cast to ISymPROSite", "x");

            ISymPROSite siteY = y as ISymPROSite;
            if (siteY == null)
                throw new ArgumentException("Could not cast to ISymPROSite", "y");

            string nextConnectionX = GenerateNextConnectionText(siteX);
            string nextConnectionY = GenerateNextConnectionText(siteY);

            // Equals is false for a null direction as well as for Descending, so both swap the
            // operands and sort in reverse.
            if (_sortDirection.Equals(ListSortDirection.Ascending))
                return string.Compare(nextConnectionX, nextConnectionY, StringComparison.CurrentCulture);
            else
                return string.Compare(nextConnectionY, nextConnectionX, StringComparison.CurrentCulture);
        }

        private string GenerateNextConnectionText(ISymPROSite site)
        {
          
            // A missing descriptor or location passes a null time-zone offset rather than
            // throwing.
            var valuesX = new object[] { site.ConnectedDevices, 
                                  site.NextExpectedConnection, 
                                  _showLoggerTime, 
                                  site.CommonDescriptor?.Location?.TimeZoneOffset };

            // A converter result of another type throws InvalidCastException; a null result sorts
            // before any text.
            return (string) _converter.Convert(valuesX, null, null, System.Globalization.CultureInfo.CurrentCulture);
        }

        #endregion

    }
}
