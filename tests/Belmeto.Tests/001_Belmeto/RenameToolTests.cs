using System;
using System.IO;
using Belmeto.RldSiteSerialRename;
using Belmeto.Tests.Parser;
using Xunit;

namespace Belmeto.Tests.RldSiteSerialRename
{
    public class RenameToolTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("rename-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void RenamesTheFileBySiteAndSerial()
        {
            var path = RldBuilder.Write(Path.Combine(_dir, "download 1.rld"), 1234, 42);

            Program.Main(path.Split(' '));

            Assert.False(File.Exists(path));
            Assert.True(File.Exists(Path.Combine(_dir, "belmeto_siteid_000042_loggerid_820601234_download 1.rld")));
        }

        [Fact]
        public void AFileThatIsNoRldGetsAnErrorLogBesideIt()
        {
            var path = Path.Combine(_dir, "notes.rld");
            File.WriteAllText(path, "this is plain text, not a logger file");

            Program.Main(new[] { path });

            Assert.True(File.Exists(path));
            Assert.Contains("confirm " + path + " is a valid .RLD file", File.ReadAllText(path + "._rename.log"));
        }
    }
}
