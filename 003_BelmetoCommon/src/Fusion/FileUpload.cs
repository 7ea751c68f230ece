/*
 * Uploads a file to an upload endpoint, authenticating with a token from the shared
 * DataServicesTokenManager. UploadFilePostAsync performs the post and returns the raw response;
 * UploadFileAsync reduces that response to a success flag.
 */
using RestSharp;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Belmeto.Common.Fusion
{
    public class FileUpload
    {
        internal DataServicesTokenManager _dataServicesTokenManager;
        internal string _uploadApiUri;

        public FileUpload(string uploadApiUri, DataServicesTokenManager dataServiceTokenManager)
        {
            _uploadApiUri = uploadApiUri;
            _dataServicesTokenManager = dataServiceTokenManager;
        }

        public async Task<HttpResponseMessage> UploadFilePostAsync(byte[] fileBytes)
        {
            try
            {
                // A new HttpClient is created on every call and is disposed when the call completes.
                using (var httpClient = new HttpClient())
                {
                    var token = await _dataServicesTokenManager.GetBearerTokenAsync();
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    // The bytes are sent Base64-encoded as a text field named filebytes in a
                    // multipart form, not as binary file content.
                    using (var bytesContent = new MultipartFormDataContent
                    {
                        { new StringContent(Convert.ToBase64String(fileBytes)), "filebytes" }
                    })
                    {
                        // Send file to api upload
                        return await httpClient.PostAsync(_uploadApiUri, bytesContent);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures such as a null byte array or a network error are wrapped with the
                // message, full text and inner exception joined by newlines; an HTTP error status
                // does not reach this block.
                throw new Exception("Failed Upload! " + e.Message + Environment.NewLine + e.ToString() + Environment.NewLine + e.InnerException);
            }
        }

        public async Task<bool> UploadFileAsync(byte[] fileBytes)
        {
            var response = await UploadFilePostAsync(fileBytes);

            // Any 2xx code counts as success: 204 gives true, while 302 or 404 give false.
            var statusCode = (int)response.StatusCode;
            return (statusCode >= 200 && statusCode <= 299);
        }
    }
}
