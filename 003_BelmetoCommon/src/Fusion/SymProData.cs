/*
 * Client for the data API that lists available packages and downloads package files,
 * authenticating each call with a token from the shared DataServicesTokenManager. Each call builds
 * a DataApiRequest, turns its non-blank fields into multipart form parameters on a POST and sends
 * it with a new RestClient. Downloads arrive as a zip archive, which ExtractFilesFromArchiveBytes
 * unpacks in memory into RldFile items. Every failure, including an unsuccessful status, reaches
 * the caller as a plain Exception with a fixed message prefix.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;

namespace Belmeto.Common.Fusion
{
    public class SymProData
    {
        internal DataServicesTokenManager _dataServicesTokenManager;
        internal string _baseSymProDataApiUri;

        public SymProData(string baseSymProDataApiUri, DataServicesTokenManager dataServiceTokenManager)
        {
            _baseSymProDataApiUri = baseSymProDataApiUri;
            _dataServicesTokenManager = dataServiceTokenManager;
        }

        /// <summary>
        /// Catalog of packages 
        /// </summary>
        /// <returns>List data packages</returns>
        public async Task<List<DataApiPackage>> DataCatalogAsync(int loggerSn = 0)
        {
            // Only a positive serial filters by logger; 0, the default, or a negative value such
            // as -5 asks for the whole catalog with no date limits.
            if (loggerSn > 0)
            {
                return await DataCatalogAsync(loggerSn, null, null);
            }
            else
            {
                return await DataCatalogAsync(null, null, null);
            }
        }

        /// <summary>
        /// Catalog of packets based on search parameters
        /// </summary>
        /// <param name="loggerSn">The logger serial number</param>
        /// <param name="startDate">Packages start date</param>
        /// <param name="endDate">Pakcages end date</param>
        /// <returns>List of data packages</returns>
        public async Task<List<DataApiPackage>> DataCatalogAsync(int? loggerSn, DateTime? startDate, DateTime? endDate)
        {
            try
            {
                // Request body
                var requestBody = new DataApiRequest(loggerSn, startDate, endDate);

                // Build call header and request
                var client = new RestClient(_baseSymProDataApiUri + "/api/DataCatalog");
                var request = new RestRequest(Method.POST);
                // The header value is the token string alone, with no Bearer scheme in front,
                // unlike the header FileUpload sends.
                request.AddHeader("Authorization", await _dataServicesTokenManager.GetBearerTokenAsync());
                // Forces multipart form encoding even when no parameters are added, as in a full
                // catalog request.
                request.AlwaysMultipartFormData = true;

                // Build api methods parameters.
                requestBody.AddParametersToRequest(request);

                // Hit api.
                var response = await client.ExecuteAsync<List<DataApiPackage>>(request);
                // Any successful status is accepted here, while the file downloads below require
                // exactly 200. The body is parsed with System.Text.Json and default options, so
                // JSON names must match property names including case.
                if (response.IsSuccessful)
                {
                    return JsonSerializer.Deserialize<List<DataApiPackage>>(response.Content);
                }
                else
                {
                    // Failed request.
                    throw new Exception("Failed request: " + response.StatusDescription);
                }
            }
            catch (Exception e)
            {
                // This also catches the failed-request exception above, so a 401 reaches the
                // caller as "Failed Call To Data File Catalog Failed request: Unauthorized"
                // followed by the full exception text.
                throw new Exception("Failed Call To Data File Catalog " + e.Message + Environment.NewLine + e.ToString() + Environment.NewLine + e.InnerException);
            }
        }

        /// <summary>
        /// Get the file for a specific package
        /// </summary>
        public async Task<byte[]> DataFileAsync(int loggerSerialNumber, int packageNumber)
        {
            try
            {
                // Build call
                var requestBody = new DataApiRequest(loggerSerialNumber, packageNumber);
                var client = new RestClient($"{_baseSymProDataApiUri}/api/DataFiles");
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", await _dataServicesTokenManager.GetBearerTokenAsync());
                request.AlwaysMultipartFormData = true;
                requestBody.AddParametersToRequest(request);

                // Process result
                var response = await client.ExecuteAsync<byte[]>(request);
                // The status must be exactly 200; 204 or any other code throws.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Extract file from Archive
                    var rldFiles = ExtractFilesFromArchiveBytes(response.RawBytes);
                    // Only the first archive entry is returned, and an empty archive yields null
                    // instead of an exception.
                    return rldFiles.FirstOrDefault()?.FileBytes;
                }
                else
                {
                    throw new Exception("Failed request: " + response.StatusDescription);
                }
            }
            catch (Exception e)
            {
                // Response bytes that are not a valid zip also end up here, wrapped with the same
                // catalog prefix as the other methods.
                throw new Exception("Failed Call To Data File Catalog " + e.Message + Environment.NewLine + e.ToString() + Environment.NewLine + e.InnerException);
            }
        }

        /// <summary>
        /// Downloads the files for a logger within an optional date range; a null date is simply
        /// not sent. Returns every archive entry in archive order, which can be an empty list.
        /// </summary>
        public async Task<List<RldFile>> DataFilesAsync(int loggerSerialNumber, DateTime? startDate, DateTime? endDate)
        {
            try
            {
                // Build call
                var requestBody = new DataApiRequest(loggerSerialNumber, startDate, endDate);
                var client = new RestClient($"{_baseSymProDataApiUri}/api/DataFiles");
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", await _dataServicesTokenManager.GetBearerTokenAsync());
                request.AlwaysMultipartFormData = true;
                requestBody.AddParametersToRequest(request);

                // Process result
                var response = await client.ExecuteAsync<byte[]>(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Extract file from Archive
                    return ExtractFilesFromArchiveBytes(response.RawBytes);
                }
                else
                {
                    throw new Exception("Failed request: " + response.StatusDescription);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Failed Call To Data File Catalog " + e.Message + Environment.NewLine + e.ToString() + Environment.NewLine + e.InnerException);
            }
        }

        /// <summary>
        /// Reads the whole archive from memory and copies each entry fully into its own byte array,
        /// keeping archive order. FileName is the entry's path inside the archive, so it may
        /// include folders. Bytes that are not a zip make ZipArchive throw.
        /// </summary>
        private static List<RldFile> ExtractFilesFromArchiveBytes(byte[] bytes)
        {
            var retVal = new List<RldFile>();

            using (var zipStream = new MemoryStream(bytes))
            using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Read))
            {
                foreach (var entry in archive.Entries)
                {
                    var rldFile = new RldFile() { FileName = entry.FullName };

                    using (var stream = entry.Open())
                    using (var memoryStream = new MemoryStream())
                    {
                        stream.CopyTo(memoryStream);
                        rldFile.FileBytes = memoryStream.ToArray();
                    }

                    retVal.Add(rldFile);
                }
            }

            return retVal;
        }
    }
}
