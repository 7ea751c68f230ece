/*
 * Adds an extension on a repository Package that finds its earliest timestamp across the package's
 * own stamp and its event and data-point lists.
 */
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public static class SymPRODataAccessExtensionMethods
    {
        /// <summary>
        /// Only item 0 of each list is compared, so the result follows list order; empty lists are
        /// skipped, and if all are empty the package TimeStamp is returned.
        /// </summary>
        public static System.DateTime FirstDate(this Belmeto.Logger.Repository.SymphoniePro.Types.Package p)
        {
            System.DateTime result = p.TimeStamp;
            // Example: TimeStamp 12:00, first event 11:50 and first vane point 11:55 give 11:50.
            if (p.EventItems.Count > 0 && result > p.EventItems[0].TimeStamp)
            {
                result = p.EventItems[0].TimeStamp;
            }
            if (p.DataPointsSVDiagnostics.Count > 0 && result > p.DataPointsSVDiagnostics[0].TimeStamp)
            {
                result = p.DataPointsSVDiagnostics[0].TimeStamp;
            }
            if (p.DataPointsSVAnemometers.Count > 0 && result > p.DataPointsSVAnemometers[0].TimeStamp)
            {
                result = p.DataPointsSVAnemometers[0].TimeStamp;
            }
            if (p.DataPointsSVVanes.Count > 0 && result > p.DataPointsSVVanes[0].TimeStamp)
            {
                result = p.DataPointsSVVanes[0].TimeStamp;
            }
            if (p.DataPointsSVSimples.Count > 0 && result > p.DataPointsSVSimples[0].TimeStamp)
            {
                result = p.DataPointsSVSimples[0].TimeStamp;
            }
            return result;
        }
    }
}
