using System;
using System.Net.Http;
using System.Text;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// Client of the maker's iPack conversion service: asks for the TDD serial number of an iPack
    /// and reports the outcome of a conversion. The service address comes from the environment
    /// variable BELMETO_TDD_SERVICE_URL.
    /// </summary>
    internal sealed class TddConversionClient
    {
        internal const string ServiceUrlVariable = "BELMETO_TDD_SERVICE_URL";

        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string _serviceUrl = Environment.GetEnvironmentVariable(ServiceUrlVariable);

        /// <summary>GET {service}/tdd-serial/{serial}: the new serial number as text.</summary>
        internal uint GetTddSerial(uint serialNumber)
        {
            if (string.IsNullOrWhiteSpace(_serviceUrl))
                throw new InvalidOperationException(ServiceUrlVariable + " is not set.");

            var text = Http.GetStringAsync(_serviceUrl.TrimEnd('/') + "/tdd-serial/" + serialNumber).GetAwaiter().GetResult();
            return uint.Parse(text.Trim());
        }

        /// <summary>POST {service}/conversion: old serial, new serial and error text, one per line.</summary>
        internal void ReportConversion(uint oldSerialNumber, uint newSerialNumber, string error)
        {
            if (string.IsNullOrWhiteSpace(_serviceUrl))
                return;

            var body = new StringContent(oldSerialNumber + "\n" + newSerialNumber + "\n" + error, Encoding.UTF8, "text/plain");
            Http.PostAsync(_serviceUrl.TrimEnd('/') + "/conversion", body).GetAwaiter().GetResult();
        }
    }
}
