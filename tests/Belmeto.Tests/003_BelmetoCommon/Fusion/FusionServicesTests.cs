using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Belmeto.Common.Fusion;
using FusionServices;
using Xunit;

namespace Belmeto.Tests.Fusion
{
    /// <summary>
    /// The HTTP stand-in of the cloud services, on 127.0.0.1 (port from FUSION_SERVICES_PORT, else
    /// a free one), holding one client and three files of logger 820001.
    /// </summary>
    public sealed class FusionServicesFixture : IDisposable
    {
        public const string ClientId = "belmeto-desktop";
        public const string ClientSecret = "s3cret";

        public FusionServicesFixture()
        {
            Server = new FusionServer();
            Server.AddClient(ClientId, ClientSecret);
            for (int package = 1; package <= 3; package++)
            {
                Server.AddFile(new HeldFile
                {
                    SiteNumber = 12,
                    LoggerSerialNumber = 820001,
                    PackageNumber = package,
                    PackageTimestamp = new DateTime(2024, 5, package, 0, 0, 0),
                    FileName = $"820001_2024-05-0{package}_00.00_00{package}.rld",
                    FileBytes = Encoding.ASCII.GetBytes("rld package " + package)
                });
            }

            string setting = Environment.GetEnvironmentVariable("FUSION_SERVICES_PORT");
            Server.Start(string.IsNullOrEmpty(setting) ? FreePort() : int.Parse(setting));
        }

        public FusionServer Server { get; }

        public DataServicesTokenManager TokenManager(string secret = ClientSecret)
        {
            return new DataServicesTokenManager(ClientId, secret, Server.BaseUri, "api/Token");
        }

        public void Dispose()
        {
            Server.Stop();
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    public class FusionServicesTests : IClassFixture<FusionServicesFixture>
    {
        private readonly FusionServicesFixture _services;

        public FusionServicesTests(FusionServicesFixture services)
        {
            _services = services;
        }

        [Fact]
        public async Task GetBearerTokenAsync_GoodCredentials_ReturnsTokenAndReusesIt()
        {
            var manager = _services.TokenManager();

            string token = await manager.GetBearerTokenAsync();

            Assert.False(string.IsNullOrWhiteSpace(token));
            Assert.Equal(token, await manager.GetBearerTokenAsync());
        }

        [Fact]
        public async Task GetBearerTokenAsync_RefusedCredentials_ReturnsEmpty()
        {
            var manager = _services.TokenManager("wrong");

            Assert.Equal(string.Empty, await manager.GetBearerTokenAsync());
        }

        [Fact]
        public async Task DataCatalogAsync_ListsPackagesOfLogger()
        {
            var data = new SymProData(_services.Server.BaseUri, _services.TokenManager());

            List<DataApiPackage> catalog = await data.DataCatalogAsync(820001);

            Assert.Equal(new[] { 1, 2, 3 }, catalog.Select(p => p.PackageNumber));
            Assert.All(catalog, p => Assert.Equal(12, p.SiteNumber));
            Assert.Equal(new DateTime(2024, 5, 2), catalog[1].PackageTimestamp);
        }

        [Fact]
        public async Task DataFileAsync_ReturnsFileOfPackage()
        {
            var data = new SymProData(_services.Server.BaseUri, _services.TokenManager());

            byte[] file = await data.DataFileAsync(820001, 2);

            Assert.Equal("rld package 2", Encoding.ASCII.GetString(file));
        }

        [Fact]
        public async Task DataFilesAsync_ReturnsFilesInDateRange()
        {
            var data = new SymProData(_services.Server.BaseUri, _services.TokenManager());

            List<RldFile> files = await data.DataFilesAsync(820001, new DateTime(2024, 5, 2), new DateTime(2024, 5, 3));

            Assert.Equal(new[] { "820001_2024-05-02_00.00_002.rld", "820001_2024-05-03_00.00_003.rld" }, files.Select(f => f.FileName));
            Assert.Equal("rld package 3", Encoding.ASCII.GetString(files[1].FileBytes));
        }

        [Fact]
        public async Task UploadFileAsync_StoresFile()
        {
            var upload = new FileUpload(_services.Server.BaseUri + "/api/Upload", _services.TokenManager());
            byte[] bytes = Encoding.ASCII.GetBytes("uploaded rld");

            Assert.True(await upload.UploadFileAsync(bytes));
            Assert.Contains(_services.Server.Uploads, u => u.SequenceEqual(bytes));
        }
    }
}
