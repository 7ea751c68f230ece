/*
 * Sends a usage-analytics record as one HTTP POST: the source is added as an integer parameter
 * named Source, then every key/value pair of the caller's dictionary is added as a further
 * parameter.
 */
using RestSharp;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belmeto.Common.Fusion
{
    public class Analytics
    {
        public enum Source
        {
            Unknown = 0,
            SymphonieProDesktop
        }

        private static string _AnalyticsUrl = "https://api.vendor.example/api/Analytics";

        /// <summary>
        /// A null dictionary throws at the loop before anything is sent. The response is discarded,
        /// so a completed task says nothing about the HTTP status.
        /// </summary>
        public static async Task PostAnalytics(Source source, Dictionary<string, string> data)
        {
            var client = new RestClient(_AnalyticsUrl);
            var request = new RestRequest(Method.POST);

            // Add analytics source
            request.AddParameter("Source", (int)source);

            // Build content of POST call
            foreach (var item in data)
            {
                request.AddParameter(item.Key, item.Value);
            }

            await client.ExecuteAsync(request);
        }
    }
}
