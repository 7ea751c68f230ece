using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// Provides Easy Access to Monitor for changes in Internet Availability.
    /// </summary>
    public static class InternetAvailability
    {
        /// <summary>
        /// Provides a bool indicating if there is an internet connection or not.
        /// </summary>
        /// <param name="reservedValue"></param>
        /// <returns></returns>
        [DllImport("wininet.dll")]
        static extern Boolean InternetGetConnectedState(out Int32 description, Int32 reservedValue);
        /// <summary>
        /// Initializes static properties..
        /// </summary>
        static InternetAvailability()
        {
            // The handlers are attached in the static constructor, so they exist from the first
            // use of the class for the life of the process and are never removed.
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;
        }
        /// <summary>
        /// occurs when a change in the network's address is detected.
        /// </summary>
        /// <param name="sender">indicates who has sent the event.</param>
        /// <param name="e">
        /// provides additional data.
        /// </param>
        static void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            // The short wait runs only when a connection is reported, so subscribers that query
            // right after a connect see a settled state. The wait blocks the thread that raised
            // the network event.
            if (IsInternetAvailable())
            {
                // Delay after network connects, to give time to fully connect
                Thread.Sleep(500);
            }
            // Subscribers run on the thread that raised the network event, not the UI thread, and
            // are called once for each address change.
            AvailabilityChanged?.Invoke();
        }

        /// <summary>
        /// occurs when a change in the network's availability is detected.
        /// </summary>
        /// <param name="sender">indicates who has sent the event.</param>
        /// <param name="e">
        /// provides additional data.
        /// </param>
        static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            AvailabilityChanged?.Invoke();
        }
        /// <summary>
        /// returns a value to indicate if the 
        /// user has internet access at the moment.
        /// </summary>
        /// <returns>
        /// returns a value to indicate if the 
        /// user has internet access at the moment.
        /// </returns>
        public static Boolean IsInternetAvailable()
        {
            Int32 description;
            // The description flags are discarded; only the overall connected result is returned.
            // The second argument is reserved and has to be zero.
            return InternetGetConnectedState(out description, 0);
        }
        /// <summary>
        /// Indicates a method that is called
        /// when there is a change of internet
        /// availability.
        /// </summary>
        public delegate void AvailabilityChangedHandler();
        /// <summary>
        /// occurs when there is a change in 
        /// internet availability.
        /// </summary>
        public static event AvailabilityChangedHandler AvailabilityChanged;
    }
}
