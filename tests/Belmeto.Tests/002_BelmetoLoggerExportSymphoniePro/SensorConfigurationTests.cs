using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.SymProCommon;
using Xunit;

namespace Belmeto.Tests.Export
{
    public class SensorConfigurationTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("sensorcfg-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void LoadsSerialConfigurationAndReportsMalformedFile()
        {
            File.WriteAllText(Path.Combine(_dir, "windsensor.config.json"),
                "{ \"ConfigurationType\": \"Serial\", \"Revision\": 2, \"Device\": \"Wind sensor\", \"DeviceShort\": \"WS\", \"DeviceId\": 7," +
                "  \"SensorChannels\": [ { \"DescriptionMfr\": \"Wind speed\", \"StartingRegister\": 100, \"Units\": \"m/s\" }," +
                "                        { \"DescriptionMfr\": \"Direction\", \"StartingRegister\": 102, \"Units\": \"deg\" } ] }");
            var bad = Path.Combine(_dir, "broken.config.json");
            File.WriteAllText(bad, "{ \"ConfigurationType\": \"Serial\", ");
            var failures = new List<SensorConfigurationLoadFailureEventArgs>();
            var factory = new SensorConfigurationFactory();
            factory.SensorDefinitionLoadFailed += (sender, args) => failures.Add(args);

            factory.LoadConfigurations(string.Empty, _dir);

            var config = factory.ExistingSerialConfigurations.Single(c => c.DeviceId == 7);
            Assert.Equal("Wind sensor", config.Device);
            Assert.Equal(ConfigurationType.Serial, config.ConfigurationType);
            Assert.Equal("Direction", factory.GetSerialChannelDefinition(7, 102).DescriptionMfr);
            var failure = Assert.Single(failures);
            Assert.Equal(bad, failure.FilePath);
            Assert.Single(factory.LoadExceptionMessages);
        }

        [Fact]
        public void DuplicateStartingRegisterFailsTheFile()
        {
            var path = Path.Combine(_dir, "dup.config.json");
            File.WriteAllText(path, "{ \"ConfigurationType\": \"Serial\", \"Device\": \"Dup\", \"DeviceId\": 8," +
                " \"SensorChannels\": [ { \"StartingRegister\": 5 }, { \"StartingRegister\": 5 } ] }");
            var factory = new SensorConfigurationFactory();

            Assert.False(factory.LoadConfiguration(path, false));
            Assert.DoesNotContain(factory.ExistingSerialConfigurations, c => c.DeviceId == 8);
            Assert.Contains("same starting register", factory.LoadExceptionMessages.Single());
        }
    }
}
