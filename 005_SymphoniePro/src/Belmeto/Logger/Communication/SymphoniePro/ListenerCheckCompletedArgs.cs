using System;
using System.Linq;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// Class that stores the returned data from a completed listener check 
    /// </summary>
    public class ListenerCheckCompletedArgs : EventArgs
    {
        /// <summary>
        /// Defaults to false, so an args object built without setting Success reports an inactive
        /// listener.
        /// </summary>
        private bool _Success = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public ListenerCheckCompletedArgs()
        {
        }

        /// <summary>
        /// Whether the listener was found active
        /// </summary>
        public bool Success {get => _Success; set => _Success = value;}
    }
}
