/*
 * Obtains an access token by posting a client id and secret as JSON to an authority endpoint, and
 * caches it so repeated callers share one token. GetBearerTokenAsync is the entry point; it calls
 * RequestTokenAsync only when the cache is blank or older than an hour. The nested RequestBody and
 * ResponseBody types fix the JSON names client_id, client_secret and access_token.
 */
using RestSharp;
using System;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Belmeto.Common.Fusion
{
    public class DataServicesTokenManager
    {
        internal string _clientId;
        internal string _clientSecret;
        internal string _authority;
        internal string _resource;

        internal string _bearerToken;
        internal DateTime _bearerTokenDateRequested;

        public DataServicesTokenManager(string cliendId, string clientSecret, string authority, string resource)
        {
            _bearerToken = string.Empty;
            _bearerTokenDateRequested = DateTime.MinValue;
            _clientId = cliendId;
            _clientSecret = clientSecret;
            _authority = authority;
            _resource = resource;
        }

        /// <summary>
        /// Returns an empty string, without throwing, when the answer is anything but a successful
        /// 200. Any exception on the way, including a body that cannot be parsed, is rethrown as a
        /// plain Exception that carries only the original message.
        /// </summary>
        internal async Task<string> RequestTokenAsync()
        {
            try
            {
                var client = new RestClient(_authority);
                var request = new RestRequest(_resource, Method.POST) { RequestFormat = DataFormat.Json };

                // Header
                request.AddHeader("content-type", "application/json");

                // Content
                var jsonContent = JsonSerializer.Serialize(new RequestBody(_clientId, _clientSecret));
                request.AddParameter("application/json", jsonContent, ParameterType.RequestBody);

                // Call
                var response = await client.ExecuteAsync(request);

                // Check
                if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
                {
                    return JsonSerializer.Deserialize<ResponseBody>(response.Content).Token;
                }
            }
            catch (Exception e)
            {
                throw new Exception($"Request Authentication Error: {e.Message}");
            }

            return string.Empty;
        }

        /// <summary>
        /// Use this call to return the bearer token;
        /// </summary>
        public async Task<string> GetBearerTokenAsync()
        {
            // An empty result from RequestTokenAsync is cached too, but because blank tokens fail
            // this check the next call asks again. Age is measured in local time: a token fetched
            // 61 minutes ago is replaced, one fetched 60 minutes ago is reused.
            if(string.IsNullOrWhiteSpace(_bearerToken) ||
              (DateTime.Now.Subtract(_bearerTokenDateRequested).TotalMinutes > 60))
            {
                _bearerToken = await RequestTokenAsync();
                _bearerTokenDateRequested = DateTime.Now;
            }
            return _bearerToken;
        }

        public class ResponseBody
        {
            [JsonPropertyName("access_token")]
            public string Token { get; set; }

            [JsonPropertyName("error_message")]
            public string ErrorMessage { get; set; }
        }

        public class RequestBody
        {
            public RequestBody(string clientId, string clientSecret)
            {
                ClientId = clientId;
                ClientSecret = clientSecret;
            }

            [JsonPropertyName("client_id")]
            public string ClientId { get; set; }

            [JsonPropertyName("client_secret")]
            public string ClientSecret { get; set; }
        }
    }
}
