/*
 * Rewrites the site number of a file result that has already been read. It changes the value in
 * place, in the file header and in the site description of the daily logger data point.
 */
using System.Linq;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    internal class ModifyRld
    {
        public ModifyRld()
        {
        }

        /// <summary>
        /// Mutates and returns the same instance, and Header and RootPackage must be non-null. Only
        /// the first DailySVLogger in the root package's own DataPoints is updated, not any in
        /// child packages.
        /// </summary>
        internal IFileReadResult ChangeSiteNumber(IFileReadResult source, uint newSiteNumber)
        {
            source.Header.SiteNumber = newSiteNumber;
            var byteCounter = source.RootPackage.DataPoints.FirstOrDefault(e => e.DataPointType == DataPoint.DATAPOINTTYPES.DailySVLogger);
            if (byteCounter != null)
            {
                var byteCounterResult = (DailySVLogger)byteCounter;
                if (byteCounterResult != null)
                {
                    byteCounterResult.SiteDesc.SiteNumber = newSiteNumber;
                }
            }

            return source;
        }
    }
}
