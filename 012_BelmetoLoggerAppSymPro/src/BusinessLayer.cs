/*
 * Stores the given site manager on one static App shared by all instances.
 */
using Belmeto.LoggerApp.SymPro.Interfaces;

namespace Belmeto.LoggerApp.SymPro
{
    public class BusinessLayer
    {
        public BusinessLayer(ISymPROSiteManager siteManager)
        {
            // Each construction overwrites the shared static Context.
            Context.SymProSiteManager = siteManager;
            
        }

        public static App Context = new App();

    }
}
