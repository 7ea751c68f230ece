/*
 * Converts records from the SymphoniePro parser into repository entities, and checks parsed daily
 * channel configuration against stored rows. A caller maps a package header with
 * MapToSymphoniePackage. It then passes each parsed data point, with that package, to the general
 * MapDP. MapDP picks the typed overload that matches the point's runtime type and copies the
 * package's PackageID, or the Package itself, onto the result. The Compare methods return true
 * only when the listed fields of a parsed or stored daily record equal the stored one. The
 * MapToSymphonieSensorHistory overloads build history rows, taking per-channel logger settings
 * from a stored DailySVLogger; CompareDailyAnalogs and the analog history mapper share one vane
 * rule built on GetVaneOffsetFromString.
 */
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using System;
using Package = Belmeto.Logger.Repository.SymphoniePro.Types.Package;

namespace Belmeto.Logger.Export.SymphoniePro
{
    /// <summary>
    /// All members are static and the only shared state is a read-only scale factor, so no method
    /// depends on an earlier call having been made.
    /// </summary>
    public static class Mapper
    {
        /// <summary>
        /// Divisor for the fixed-point vane offset. Math.Pow returns the double 10000.0 and the
        /// cast turns it into the int 10000, so a raw value of 12345 becomes 1.2345 in
        /// GetVaneOffsetFromString.
        /// </summary>
        static readonly int VaneWithOffsetFixedPlaceDecimalFactor = (int)Math.Pow(10, 4);

        /// <summary>
        /// Copies header and trailer fields of a parsed package into a new repository Package.
        /// Source becomes SerialNumber and SequenceNumber becomes Number. PackageID is not assigned
        /// here, so the result carries the default value for that property. The casts narrow each
        /// value to its column type with no range check in this method.
        /// </summary>
        public static Repository.SymphoniePro.Types.Package MapToSymphoniePackage(IPackage package)
        {
            var toReturn = new Repository.SymphoniePro.Types.Package
            {
                TimeStamp = package.TimeStamp,
                SerialNumber = (int)package.Header.Source,
                ParentOrder = (short?)package.ParentOrder,
                Spec = (short)package.SpecVersion,
                Number = (int)package.Header.SequenceNumber,
                Address = (int)package.Header.Address,
                ComponentType = package.Header.ComponentType,
                Revision = (short)package.Header.Revision,
                CRC = (short)package.CRC
            };
            return toReturn;
        }

        /// <summary>
        /// Routes a parsed data point to the typed overload that matches its runtime type and
        /// returns the result as the common repository DataPoint base. It returns null when
        /// dataPoint is null or of a type not listed, so callers must handle a null result. The
        /// cast in each branch makes the compiler bind to the specific overload; without it, the
        /// call would bind to this method again.
        /// </summary>
        public static Repository.SymphoniePro.DataPoint MapDP(Parser.SymphoniePro.DataPoint dataPoint, Repository.SymphoniePro.Types.Package package)
        {
            // Stays null unless one of the branches below matches.
            Repository.SymphoniePro.DataPoint toReturn = null;

            // A missing package is replaced by a throwaway Package with PackageID 0. Overloads
            // that read package.PackageID without a null check therefore do not throw when reached
            // from here. DailyDiagnostic receives this placeholder object itself as its Package.
            if (package == null)
            {
                package = new Repository.SymphoniePro.Types.Package { PackageID = 0 };
            }

            // Branches are tested top to bottom and the first match wins. If one parser type
            // derives from another listed later, the derived type must stay above its base, or it
            // would be mapped by the base's overload.
            if (dataPoint is AnemometerDataPoint)
            {
                toReturn = MapDP((AnemometerDataPoint)dataPoint, package);
            }
            else if (dataPoint is Parser.SymphoniePro.SymProDataPoints.GenericDataPoint)
            {
                toReturn = MapDP((Parser.SymphoniePro.SymProDataPoints.GenericDataPoint)dataPoint, package);
            }
            else if (dataPoint is SimpleDataPoint)
            {
                toReturn = MapDP((SimpleDataPoint)dataPoint, package);
            }
            else if (dataPoint is TotalizerDataPoint)
            {
                toReturn = MapDP((TotalizerDataPoint)dataPoint, package);
            }
            else if (dataPoint is SerialTotalizerDataPoint)
            {
                toReturn = MapDP((SerialTotalizerDataPoint)dataPoint, package);
            }
            else if (dataPoint is VaneDataPoint)
            {
                toReturn = MapDP((VaneDataPoint)dataPoint, package);
            }
            else if (dataPoint is Parser.SymphoniePro.SymProDataPoints.DailySVLogger)
            {
                // This is the only branch that passes the bare PackageID instead of the package,
                // matching the int parameter of the logger overload.
                toReturn = MapDP((Parser.SymphoniePro.SymProDataPoints.DailySVLogger)dataPoint, package.PackageID);
            }
            else if (dataPoint is DailyDigitalChannel)
            {
                // The DailyDigitalChannel overload is private, so this branch is its only entry
                // point.
                toReturn = MapDP((DailyDigitalChannel)dataPoint, package);
            }
            else if (dataPoint is DailyAnalogChannel)
            {
                toReturn = MapDP((DailyAnalogChannel)dataPoint, package);
            }
            else if (dataPoint is Parser.SymphoniePro.SymProDataPoints.DailySerialChannel)
            {
                toReturn = MapDP((Parser.SymphoniePro.SymProDataPoints.DailySerialChannel)dataPoint, package);
            }
            else if (dataPoint is Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel)
            {
                toReturn = MapDP((Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel)dataPoint, package);
            }
            else if (dataPoint is DailyDiagnostic)
            {
                // The daily diagnostic mapping attaches the Package object rather than copying an
                // ID.
                toReturn = MapDP((DailyDiagnostic)dataPoint, package);
            }
            else if (dataPoint is RemoteCommunicationDataPoint)
            {
                toReturn = MapDP((RemoteCommunicationDataPoint)dataPoint, package);
            }
            else if (dataPoint is DiagnosticDataPoint)
            {
                toReturn = MapDP((DiagnosticDataPoint)dataPoint, package);
            }


            // A null here means no branch matched.
            return toReturn;
        }

        /// <summary>
        /// Copies one anemometer statistics record, including Gust. A null package gives PackageID
        /// 0. Quality is fixed at 0, as in the other statistics mappers, and Channel is narrowed to
        /// short.
        /// </summary>
        public static DataPointsSVAnemometer MapDP(AnemometerDataPoint anemometerChannel, Package package)
        {
            var toReturn = new DataPointsSVAnemometer
            {
                PackageID = package?.PackageID ?? 0,
                TimeStamp = anemometerChannel.TimeStamp,
                Quality = 0,
                Channel = (short)anemometerChannel.Channel,
                Average = anemometerChannel.Average,
                Minimum = anemometerChannel.Minimum,
                Maximum = anemometerChannel.Maximum,
                SD = anemometerChannel.SD,
                Gust = anemometerChannel.Gust
            };
            return toReturn;
        }

        /// <summary>
        /// Same shape as the anemometer mapping but without a gust value. A null package gives
        /// PackageID 0.
        /// </summary>
        public static DataPointsSVGeneric MapDP(Parser.SymphoniePro.SymProDataPoints.GenericDataPoint genericChannel, Package package)
        {
            var toReturn = new DataPointsSVGeneric
            {
                PackageID = package?.PackageID ?? 0,
                TimeStamp = genericChannel.TimeStamp,
                Quality = 0,
                Channel = (short)genericChannel.Channel,
                Average = genericChannel.Average,
                Minimum = genericChannel.Minimum,
                Maximum = genericChannel.Maximum,
                SD = genericChannel.SD,
            };
            return toReturn;
        }

        /// <summary>
        /// Keeps only the average. Unlike the anemometer and generic overloads, this reads
        /// package.PackageID directly, so a null package throws NullReferenceException when called
        /// directly. The dispatcher avoids that by substituting its placeholder.
        /// </summary>
        public static DataPointsSVSimple MapDP(SimpleDataPoint simpleAnalogChannel, Package package)
        {
            var toReturn = new DataPointsSVSimple
            {
                PackageID = package.PackageID,
                TimeStamp = simpleAnalogChannel.TimeStamp,
                Quality = 0,
                Channel = (short)simpleAnalogChannel.Channel,
                Average = simpleAnalogChannel.Average
            };
            return toReturn;
        }

        /// <summary>
        /// The parser's Counts becomes Total. Like the simple overload, this needs a non-null
        /// package.
        /// </summary>
        public static DataPointsSVTotalizer MapDP(TotalizerDataPoint totalizerChannel, Package package)
        {
            var toReturn = new DataPointsSVTotalizer
            {
                PackageID = package.PackageID,
                TimeStamp = totalizerChannel.TimeStamp,
                Quality = 0,
                Channel = (short)totalizerChannel.Channel,
                Total = totalizerChannel.Counts
            };
            return toReturn;
        }

        /// <summary>
        /// Uses the same DataPointsSVTotalizer entity and the same field mapping as
        /// TotalizerDataPoint, so Counts again becomes Total. It needs a non-null package.
        /// </summary>
        public static DataPointsSVTotalizer MapDP(SerialTotalizerDataPoint totalizerChannel, Package package)
        {
            var toReturn = new DataPointsSVTotalizer
            {
                PackageID = package.PackageID,
                TimeStamp = totalizerChannel.TimeStamp,
                Quality = 0,
                Channel = (short)totalizerChannel.Channel,
                Total = totalizerChannel.Counts
            };
            return toReturn;
        }

        /// <summary>
        /// Stores the average, the standard deviation and the gust direction taken from GustDir; no
        /// minimum or maximum is copied. It needs a non-null package.
        /// </summary>
        public static DataPointsSVVane MapDP(VaneDataPoint vaneChannel, Package package)
        {
            var toReturn = new DataPointsSVVane
            {
                PackageID = package.PackageID,
                TimeStamp = vaneChannel.TimeStamp,
                Quality = 0,
                Channel = (short)vaneChannel.Channel,
                GustDirection = vaneChannel.GustDir,
                Average = vaneChannel.Average,
                SD = vaneChannel.SD
            };
            return toReturn;
        }


        /// <summary>
        /// Flattens the logger's per-channel arrays into numbered columns. Digital settings use
        /// indices 0 to 11 for channels 1 to 12. Built-in analog excitation uses indices 0 to 6 for
        /// channels 13 to 19. Analog modes use indices 0 to 13 for channels 13 to 26, and SCM
        /// status uses indices 0 to 6 for channels 20 to 26; for example, AnalogModes[4] lands in
        /// AnalogMode17. Any array shorter than these ranges makes the indexing throw.
        /// </summary>
        public static Repository.SymphoniePro.Types.DailySVLogger MapDP(Parser.SymphoniePro.SymProDataPoints.DailySVLogger dataPoint, int packageId)
        {
            // ChannelConfig, SiteDesc, Logger, IPack and SCMStatus must all be present, since each
            // is dereferenced without a check. The time zone column holds the result of
            // SiteDesc.ConvertHourToQuarterHour cast to int, not the raw TimeZoneOffset. Enum and
            // numeric settings are narrowed to byte or int with no range check.
            var toReturn = new Repository.SymphoniePro.Types.DailySVLogger
            {
                PackageID = packageId,
                TimeStamp = dataPoint.TimeStamp,
                Mode = (int)dataPoint.Mode,
                ADCMaxValue = (int)dataPoint.ADCMaxValue,
                ADCRefVoltage = dataPoint.ADCRefVoltage,
                ExcPulseDurationMs = (int)dataPoint.ChannelConfig.ExcPulseDurationMs,
                PullUp1 = dataPoint.ChannelConfig.Digital.PullUpEnabled[0],
                SineNotSquare1 = dataPoint.ChannelConfig.Digital.SineNotSquare[0],
                FastFilter1 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[0],
                PullUp2 = dataPoint.ChannelConfig.Digital.PullUpEnabled[1],
                SineNotSquare2 = dataPoint.ChannelConfig.Digital.SineNotSquare[1],
                FastFilter2 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[1],
                PullUp3 = dataPoint.ChannelConfig.Digital.PullUpEnabled[2],
                SineNotSquare3 = dataPoint.ChannelConfig.Digital.SineNotSquare[2],
                FastFilter3 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[2],
                PullUp4 = dataPoint.ChannelConfig.Digital.PullUpEnabled[3],
                SineNotSquare4 = dataPoint.ChannelConfig.Digital.SineNotSquare[3],
                FastFilter4 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[3],
                PullUp5 = dataPoint.ChannelConfig.Digital.PullUpEnabled[4],
                SineNotSquare5 = dataPoint.ChannelConfig.Digital.SineNotSquare[4],
                FastFilter5 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[4],
                PullUp6 = dataPoint.ChannelConfig.Digital.PullUpEnabled[5],
                SineNotSquare6 = dataPoint.ChannelConfig.Digital.SineNotSquare[5],
                FastFilter6 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[5],
                PullUp7 = dataPoint.ChannelConfig.Digital.PullUpEnabled[6],
                SineNotSquare7 = dataPoint.ChannelConfig.Digital.SineNotSquare[6],
                FastFilter7 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[6],
                PullUp8 = dataPoint.ChannelConfig.Digital.PullUpEnabled[7],
                SineNotSquare8 = dataPoint.ChannelConfig.Digital.SineNotSquare[7],
                FastFilter8 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[7],
                PullUp9 = dataPoint.ChannelConfig.Digital.PullUpEnabled[8],
                SineNotSquare9 = dataPoint.ChannelConfig.Digital.SineNotSquare[8],
                FastFilter9 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[8],
                PullUp10 = dataPoint.ChannelConfig.Digital.PullUpEnabled[9],
                SineNotSquare10 = dataPoint.ChannelConfig.Digital.SineNotSquare[9],
                FastFilter10 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[9],
                PullUp11 = dataPoint.ChannelConfig.Digital.PullUpEnabled[10],
                SineNotSquare11 = dataPoint.ChannelConfig.Digital.SineNotSquare[10],
                FastFilter11 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[10],
                PullUp12 = dataPoint.ChannelConfig.Digital.PullUpEnabled[11],
                SineNotSquare12 = dataPoint.ChannelConfig.Digital.SineNotSquare[11],
                FastFilter12 = dataPoint.ChannelConfig.Digital.FastFilterEnabled[11],
                ExcMode13 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[0].ExcMode,
                ExcValue13 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[0].ExcValue,
                ExcMode14 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[1].ExcMode,
                ExcValue14 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[1].ExcValue,
                ExcMode15 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[2].ExcMode,
                ExcValue15 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[2].ExcValue,
                ExcMode16 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[3].ExcMode,
                ExcValue16 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[3].ExcValue,
                ExcMode17 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[4].ExcMode,
                ExcValue17 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[4].ExcValue,
                ExcMode18 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[5].ExcMode,
                ExcValue18 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[5].ExcValue,
                ExcMode19 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[6].ExcMode,
                ExcValue19 = (byte)dataPoint.ChannelConfig.AnalogBuiltIn[6].ExcValue,
                AnalogMode13 = (byte)dataPoint.ChannelConfig.AnalogModes[0],
                AnalogMode14 = (byte)dataPoint.ChannelConfig.AnalogModes[1],
                AnalogMode15 = (byte)dataPoint.ChannelConfig.AnalogModes[2],
                AnalogMode16 = (byte)dataPoint.ChannelConfig.AnalogModes[3],
                AnalogMode17 = (byte)dataPoint.ChannelConfig.AnalogModes[4],
                AnalogMode18 = (byte)dataPoint.ChannelConfig.AnalogModes[5],
                AnalogMode19 = (byte)dataPoint.ChannelConfig.AnalogModes[6],
                AnalogMode20 = (byte)dataPoint.ChannelConfig.AnalogModes[7],
                AnalogMode21 = (byte)dataPoint.ChannelConfig.AnalogModes[8],
                AnalogMode22 = (byte)dataPoint.ChannelConfig.AnalogModes[9],
                AnalogMode23 = (byte)dataPoint.ChannelConfig.AnalogModes[10],
                AnalogMode24 = (byte)dataPoint.ChannelConfig.AnalogModes[11],
                AnalogMode25 = (byte)dataPoint.ChannelConfig.AnalogModes[12],
                AnalogMode26 = (byte)dataPoint.ChannelConfig.AnalogModes[13],
                SCMStatus20 = (byte)dataPoint.SCMStatus.MChannelStatus[0],
                SCMStatus21 = (byte)dataPoint.SCMStatus.MChannelStatus[1],
                SCMStatus22 = (byte)dataPoint.SCMStatus.MChannelStatus[2],
                SCMStatus23 = (byte)dataPoint.SCMStatus.MChannelStatus[3],
                SCMStatus24 = (byte)dataPoint.SCMStatus.MChannelStatus[4],
                SCMStatus25 = (byte)dataPoint.SCMStatus.MChannelStatus[5],
                SCMStatus26 = (byte)dataPoint.SCMStatus.MChannelStatus[6],
                WiringPanelType = dataPoint.WiringPanelType,
                SiteNumber = (int)dataPoint.SiteDesc.SiteNumber,
                SiteDescription = dataPoint.SiteDesc.SiteDescription,
                Location = dataPoint.SiteDesc.Location,
                Project = dataPoint.SiteDesc.Project,
                DegLat = dataPoint.SiteDesc.DegLat,
                DegLon = dataPoint.SiteDesc.DegLon,
                AltInMeters = (int)dataPoint.SiteDesc.AltInMeters,
                TimeZoneQuarterHour = (int)dataPoint.SiteDesc.ConvertHourToQuarterHour(dataPoint.SiteDesc.TimeZoneOffset),
                Units = (byte)dataPoint.SiteDesc.Units,
                LoggerPCB = (int)dataPoint.Logger.PCBVersionNumber,
                LoggerFG = (int)dataPoint.Logger.FGVersionNumber,
                IPackType = (int)dataPoint.IPack.IPackType,
                IPackFW = (int)dataPoint.IPack.FWVersion,
                IPackSerial = (int)dataPoint.IPack.SerialNumber,
                IPackPCB = (int)dataPoint.IPack.PCBVersionNumber,
                IPackFG = (int)dataPoint.IPack.FGVersionNumber
            };
            return toReturn;
        }

        /// <summary>
        /// Reached only through the dispatcher, which guarantees a non-null package. Copies the
        /// sensor description and rate settings; Channel is assigned without a cast.
        /// DataPointPeriodSec and SampleRateMs are stored here even though CompareDailyDigitals
        /// does not compare them.
        /// </summary>
        private static DailySVDigitalChannel MapDP(DailyDigitalChannel dataPoint, Package package)
        {
            var toReturn = new DailySVDigitalChannel
            {
                PackageID = package.PackageID,
                TimeStamp = dataPoint.TimeStamp,
                Channel = dataPoint.Channel,
                Height = dataPoint.Desc.Sensor.Height,
                Bearing = dataPoint.Desc.Sensor.Bearing,
                Slope = dataPoint.Desc.Sensor.Slope,
                Offset = dataPoint.Desc.Sensor.Offset,
                Description = dataPoint.Desc.Sensor.Description,
                SerialNum = dataPoint.Desc.Sensor.SerialNum,
                DataPointPeriodSec = (int)dataPoint.Rate.DataPointPeriodSec,
                SampleRateMs = (int)dataPoint.Rate.SampleRateMs,
                StatDataEnable = dataPoint.Rate.StatisticalDataEnabled,
                RawSampleEnable = dataPoint.Rate.RawSamplesEnabled,
                Mode = (byte)dataPoint.Rate.DataType
            };
            return toReturn;
        }

        /// <summary>
        /// Offset, VaneMountingAngle and Units are copied as parsed, with no vane-specific
        /// rewriting in this overload. The dead-band sides map to EastSide and WestSide. Reference
        /// voltage, MathType and the three thermistor coefficients are copied whatever the data
        /// type. A null package gives PackageID 0.
        /// </summary>
        public static DailySVAnalogChannel MapDP(DailyAnalogChannel dataPoint, Package package)
        {
            var toReturn = new DailySVAnalogChannel
            {
                PackageID = package?.PackageID ?? 0,
                TimeStamp = dataPoint.TimeStamp,
                Channel = dataPoint.Channel,
                Height = dataPoint.Desc.Sensor.Height,
                Bearing = dataPoint.Desc.Sensor.Bearing,
                Slope = dataPoint.Desc.Sensor.Slope,
                Offset = dataPoint.Desc.Sensor.Offset,
                Description = dataPoint.Desc.Sensor.Description,
                SerialNum = dataPoint.Desc.Sensor.SerialNum,
                SCMType = (byte)dataPoint.Desc.SCMType,
                Units = dataPoint.Desc.Units,
                EastSide = dataPoint.Desc.DeadBandEastSide,
                WestSide = dataPoint.Desc.DeadBandWestSide,
                DataPointPeriodSec = (int)dataPoint.Rate.DataPointPeriodSec,
                SampleRateMs = (int)dataPoint.Rate.SampleRateMs,
                StatDataEnable = dataPoint.Rate.StatisticalDataEnabled,
                RawSampleEnable = dataPoint.Rate.RawSamplesEnabled,
                Mode = (byte)dataPoint.Rate.DataType,
                Voltage = (byte)dataPoint.ReferenceVoltage,
                VaneMountingAngle = dataPoint.VaneMountingAngle,
                MathType = (byte)dataPoint.MathType,
                ThermistorA = dataPoint.ThermistorA,
                ThermistorB = dataPoint.ThermistorB,
                ThermistorC = dataPoint.ThermistorC
            };
            return toReturn;
        }

        /// <summary>
        /// StartingRegister maps to RegisterAddress and Rate.DataType to DataType. Descriptor and
        /// Rate must be present. A null package gives PackageID 0.
        /// </summary>
        public static Repository.SymphoniePro.Types.DailySerialChannel MapDP(Parser.SymphoniePro.SymProDataPoints.DailySerialChannel dataPoint, Package package)
        {
            var toReturn = new Repository.SymphoniePro.Types.DailySerialChannel
            {
                PackageID = package?.PackageID ?? 0,
                TimeStamp = dataPoint.TimeStamp,
                Channel = dataPoint.Channel,
                Height = dataPoint.Descriptor.Sensor.Height,
                Bearing = dataPoint.Descriptor.Sensor.Bearing,
                Slope = dataPoint.Descriptor.Sensor.Slope,
                Offset = dataPoint.Descriptor.Sensor.Offset,
                Description = dataPoint.Descriptor.Sensor.Description,
                SerialNum = dataPoint.Descriptor.Sensor.SerialNum,
                Units = dataPoint.Descriptor.Units,
                DeviceId = (int)dataPoint.Descriptor.DeviceId,
                CommPort = (byte)dataPoint.Descriptor.CommPort,
                SlaveAddress = dataPoint.Descriptor.SlaveAddress,
                RegisterAddress = (int)dataPoint.Descriptor.StartingRegister,
                DataPointPeriodSec = (int)dataPoint.Rate.DataPointPeriodSec,
                SampleRateMs = (int)dataPoint.Rate.SampleRateMs,
                StatDataEnable = dataPoint.Rate.StatisticalDataEnabled,
                RawSampleEnable = dataPoint.Rate.RawSamplesEnabled,
                DataType = (byte)dataPoint.Rate.DataType
            };
            return toReturn;
        }

        /// <summary>
        /// Two data types are kept apart: the channel's own DataType becomes CalculatedType, while
        /// Rate.DataType becomes DataType. The GHI, DIF, numerator, denominator and input channel
        /// references are copied unchanged.
        /// </summary>
        public static Repository.SymphoniePro.Types.DailyCalculatedChannel MapDP(Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel dataPoint, Package package)
        {
            var toReturn = new Repository.SymphoniePro.Types.DailyCalculatedChannel
            {
                PackageID = package?.PackageID ?? 0,
                TimeStamp = dataPoint.TimeStamp,
                Channel = dataPoint.Channel,
                Description = dataPoint.Description,
                Units = dataPoint.Units,
                CalculatedFunction = (byte)dataPoint.Function,
                CalculatedType = (byte)dataPoint.DataType,
                GHIChannel = dataPoint.GHIChannel,
                DIFChannel = dataPoint.DIFChannel,
                NumeratorChannel = dataPoint.NumeratorChannel,
                DenominatorChannel = dataPoint.DenominatorChannel,
                InputChannel = dataPoint.InputChannel,
                DataPointPeriodSec = (int)dataPoint.Rate.DataPointPeriodSec,
                SampleRateMs = (int)dataPoint.Rate.SampleRateMs,
                StatDataEnable = dataPoint.Rate.StatisticalDataEnabled,
                RawSampleEnable = dataPoint.Rate.RawSamplesEnabled,
                DataType = (byte)dataPoint.Rate.DataType
            };
            return toReturn;
        }

        /// <summary>
        /// Sets the Package property instead of PackageID, so the entity refers to the very object
        /// passed in, or to the dispatcher's placeholder when none was given. Rate fields are read
        /// from the data point itself, not from a Rate object, and no channel is recorded.
        /// </summary>
        public static DailySVDiagnostic MapDP(DailyDiagnostic dataPoint, Package package)
        {
            var toReturn = new DailySVDiagnostic
            {
                Package = package,
                TimeStamp = dataPoint.TimeStamp,
                DataPointPeriodSec = (int)dataPoint.DataPointPeriodSec,
                SampleRateMs = (int)dataPoint.SampleRateMs,
                StatDataEnable = dataPoint.StatisticalDataEnabled,
                RawSampleEnable = dataPoint.RawSamplesEnabled,
                Mode = (byte)dataPoint.DataType
            };
            return toReturn;
        }

        /// <summary>
        /// Operator is stored as Carrier. The address fields (IP, Gateway, Subnet, DNS1, DNS2 and
        /// both host IPs) and the byte counters are cast to int, and ErrorCode and iPackModel to
        /// short, with no range check. No Quality is set here.
        /// </summary>
        public static DataPointsSVRemoteComm MapDP(RemoteCommunicationDataPoint dataPoint, Package package)
        {
            var toReturn = new DataPointsSVRemoteComm
            {
                PackageID = package?.PackageID ?? 0,
                TimeStamp = dataPoint.TimeStamp,
                Band = dataPoint.Band,
                Carrier = dataPoint.Operator,
                Crossover = dataPoint.Crossover,
                CSD = dataPoint.CSD,
                DataRxInBytes = (int)dataPoint.DataRxInBytes,
                DataTxInBytes = (int)dataPoint.DataTxInBytes,
                DNS1 = (int)dataPoint.DNS1,
                DNS2 = (int)dataPoint.DNS2,
                DurationInSec = (int)dataPoint.DurationInSec,
                ErrorCode = (short)dataPoint.ErrorCode,
                FirstHostIP = (int)dataPoint.FirstHostIP,
                FramingErrRate = dataPoint.FramingErrRate,
                FTP = dataPoint.FTP,
                FullDuplex = dataPoint.FullDuplex,
                Gateway = (int)dataPoint.Gateway,
                IP = (int)dataPoint.IP,
                IPackModel = (short)dataPoint.iPackModel,
                IPackSN = (int)dataPoint.iPackSN,
                LinkPresent = dataPoint.LinkPresent,
                ModemIdent = dataPoint.ModemIdent,
                NumConnections = dataPoint.NumConnections,
                PhoneNum = dataPoint.PhoneNum,
                RCP = dataPoint.RCP,
                Reason = dataPoint.Reason,
                Roaming = dataPoint.Roaming,
                SecondHostIP = (int)dataPoint.SecondHostIP,
                SignalStrength = dataPoint.SignalStrength,
                SMTP = dataPoint.SMTP,
                SoftwareNotes = dataPoint.SoftwareNotes,
                Subnet = (int)dataPoint.Subnet
            };
            return toReturn;
        }

        /// <summary>
        /// Battery and sensor-current readings are copied as average, minimum and maximum triples;
        /// board temperature is a single value. A null package gives PackageID 0.
        /// </summary>
        public static DataPointsSVDiagnostic MapDP(DiagnosticDataPoint dataPoint, Package package)
        {
            var toReturn = new DataPointsSVDiagnostic
            {
                TimeStamp = dataPoint.TimeStamp,
                Quality = 0,
                PackageID = package?.PackageID ?? 0,
                Batt12VAvg = dataPoint.Batt12VAvg,
                Batt12VMin = dataPoint.Batt12VMin,
                Batt12VMax = dataPoint.Batt12VMax,
                Batt2VAvg = dataPoint.Batt2VAvg,
                Batt2VMin = dataPoint.Batt2VMin,
                Batt2VMax = dataPoint.Batt2VMax,
                BoardTemp = dataPoint.BoardTemp,
                SensorCurr12VAvg = dataPoint.SensorCurr12VAvg,
                SensorCurr12VMin = dataPoint.SensorCurr12VMin,
                SensorCurr12VMax = dataPoint.SensorCurr12VMax,
                SensorCurr5VAvg = dataPoint.SensorCurr5VAvg,
                SensorCurr5VMin = dataPoint.SensorCurr5VMin,
                SensorCurr5VMax = dataPoint.SensorCurr5VMax,
            };
            return toReturn;
        }

        /// <summary>
        /// Maps one logged event. Parameters must hold at least three entries, since indices 0 to 2
        /// are read unconditionally, and each is cast to int? for storage. ParentOrder is narrowed
        /// to short, and a null package gives PackageID 0.
        /// </summary>
        public static Repository.SymphoniePro.Types.EventItem MapToSymphonieEventItem(Belmeto.Logger.Parser.SymphoniePro.EventItem eventItem, Package package)
        {
            var toReturn = new Repository.SymphoniePro.Types.EventItem
            {
                PackageID = package?.PackageID ?? 0,
                ParentOrder = (short)eventItem.ParentOrder,
                TimeStamp = eventItem.TimeStamp,
                Class = eventItem.EventClass,
                Code = (short)eventItem.EventCode,
                Param1 = (int?)eventItem.Parameters[0],
                Param2 = (int?)eventItem.Parameters[1],
                Param3 = (int?)eventItem.Parameters[2]
            };
            return toReturn;
        }

        /// <summary>
        /// Compare a daily for digital channel export results with values currently in the database
        /// </summary>
        public static bool CompareDailyDigitals(Parser.SymphoniePro.SymProDataPoints.DailyDigitalChannel dataPoint, Repository.SymphoniePro.Types.DailySVDigitalChannel repositoryDataPoint)
        {
            // A missing record on either side returns false, the same result as a mismatch.
            if (dataPoint == null || repositoryDataPoint == null)
                return false;

            // Only the channel, sensor description, data type and the two enable flags are
            // compared. A difference in DataPointPeriodSec or SampleRateMs alone still returns
            // true.
            if (
                repositoryDataPoint.Channel == dataPoint.Channel &&
                repositoryDataPoint.Height == dataPoint.Desc.Sensor.Height &&
                repositoryDataPoint.Bearing == dataPoint.Desc.Sensor.Bearing &&
                repositoryDataPoint.Slope == dataPoint.Desc.Sensor.Slope &&
                repositoryDataPoint.Offset == dataPoint.Desc.Sensor.Offset &&
                repositoryDataPoint.Description == dataPoint.Desc.Sensor.Description &&
                repositoryDataPoint.SerialNum == dataPoint.Desc.Sensor.SerialNum &&
                repositoryDataPoint.Mode == (int)dataPoint.Rate.DataType &&
                repositoryDataPoint.RawSampleEnable == dataPoint.Rate.RawSamplesEnabled &&
                repositoryDataPoint.StatDataEnable == dataPoint.Rate.StatisticalDataEnabled
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compare a daily for analog channel export results with values currently in the database
        /// </summary>
        public static bool CompareDailyAnalogs(Parser.SymphoniePro.SymProDataPoints.DailyAnalogChannel dataPoint, Repository.SymphoniePro.Types.DailySVAnalogChannel repositoryDataPoint)
        {
            // A missing record on either side returns false, the same result as a mismatch.
            if (dataPoint == null || repositoryDataPoint == null)
                return false;

            // These three locals hold the values the stored row is expected to have. They start as
            // the parsed values and are replaced below for the two vane data types.
            var vaneOffsetVaneMountingAngle = dataPoint.VaneMountingAngle;
            var offset = dataPoint.Desc.Sensor.Offset;

            var units = dataPoint.Desc.Units;

            // For both vane types, the parsed Sensor.Offset is the value expected in the stored
            // VaneMountingAngle.
            if (dataPoint.Rate.DataType == Belmeto.SymProCommon.Enums.SVDataType.VaneWithOffset ||
                dataPoint.Rate.DataType == Belmeto.SymProCommon.Enums.SVDataType.VaneWithNoOffset)
            {
                //In the dat file the offset is read as vane mounting angle
                vaneOffsetVaneMountingAngle = dataPoint.Desc.Sensor.Offset;

                // Example: Units of eight characters followed by two characters with codes 0x10
                // and 0x27 give an expected offset of 10000 / 10000 = 1.0. A Units string longer
                // than ten characters gives an expected offset of 0.
                if (dataPoint.Rate.DataType == Belmeto.SymProCommon.Enums.SVDataType.VaneWithOffset)
                {
                    //Fixed place conversion for vane offset number
                    offset = GetVaneOffsetFromString(dataPoint.Desc.Units, 10, 8);
                    // The expected units are the first eight characters, trimmed. A Units string
                    // shorter than eight characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    units = dataPoint.Desc.Units.Substring(0, 8).Trim();
                }
                else
                {
                    // VaneWithNoOffset expects a stored offset of exactly 0.
                    offset = 0;
                }
            }

            // Despite its name, hasChanged is true while every field matches, so a true result
            // means the stored row equals the parsed one. Channel, sensor geometry, dead-band
            // sides, SCM type, data type and the enable flags are always compared. Period and
            // sample rate are not compared.
            bool hasChanged = repositoryDataPoint.Channel == dataPoint.Channel &&
                repositoryDataPoint.Height == dataPoint.Desc.Sensor.Height &&
                repositoryDataPoint.Bearing == dataPoint.Desc.Sensor.Bearing &&
                repositoryDataPoint.Slope == dataPoint.Desc.Sensor.Slope &&
                repositoryDataPoint.Offset == offset &&
                repositoryDataPoint.VaneMountingAngle == vaneOffsetVaneMountingAngle &&
                repositoryDataPoint.EastSide == dataPoint.Desc.DeadBandEastSide &&
                repositoryDataPoint.WestSide == dataPoint.Desc.DeadBandWestSide &&
                repositoryDataPoint.Description == dataPoint.Desc.Sensor.Description &&
                repositoryDataPoint.SerialNum == dataPoint.Desc.Sensor.SerialNum &&
                repositoryDataPoint.SCMType == (int)dataPoint.Desc.SCMType &&
                repositoryDataPoint.Mode == (int)dataPoint.Rate.DataType &&
                repositoryDataPoint.RawSampleEnable == dataPoint.Rate.RawSamplesEnabled &&
                repositoryDataPoint.StatDataEnable == dataPoint.Rate.StatisticalDataEnabled;

            // Reference voltage is part of the match only for ExtendedAnalog.
            if (dataPoint.Rate.DataType == Belmeto.SymProCommon.Enums.SVDataType.ExtendedAnalog)
            {
                hasChanged = hasChanged && repositoryDataPoint.Voltage == (int)dataPoint.ReferenceVoltage;
            }

            // For Thermistor, MathType must be equal. The coefficients are compared within an
            // absolute tolerance of 0.000001 rather than exactly, so 1.0000000 against 1.0000004
            // still matches but 1.0 against 1.00001 does not.
            if (dataPoint.Rate.DataType == Belmeto.SymProCommon.Enums.SVDataType.Thermistor)
            {
                hasChanged = hasChanged && repositoryDataPoint.MathType == (int)dataPoint.MathType;
                hasChanged = hasChanged && Math.Abs(repositoryDataPoint.ThermistorA - dataPoint.ThermistorA) < 0.000001;
                hasChanged = hasChanged && Math.Abs(repositoryDataPoint.ThermistorB - dataPoint.ThermistorB) < 0.000001;
                hasChanged = hasChanged && Math.Abs(repositoryDataPoint.ThermistorC - dataPoint.ThermistorC) < 0.000001;
            }

            // Units are skipped when the stored Mode is VaneWithOffset. Mode equality was already
            // required above, so reaching Equals means the parsed and stored modes agree. The &&
            // short-circuits, so Equals runs only when every earlier check passed; a null stored
            // Units reaching it throws NullReferenceException.
            if (repositoryDataPoint.Mode != (int)Belmeto.SymProCommon.Enums.SVDataType.VaneWithOffset)
            {
                hasChanged = hasChanged && repositoryDataPoint.Units.Equals(units);
            }

            return hasChanged;
        }

        /// <summary>
        /// Compare a daily for serial channel export results with values currently in the database
        /// </summary>
        public static bool CompareDailySerials(Parser.SymphoniePro.SymProDataPoints.DailySerialChannel dataPoint, Repository.SymphoniePro.Types.DailySerialChannel repositoryDataPoint)
        {
            // A missing record on either side returns false, the same result as a mismatch.
            if (dataPoint == null || repositoryDataPoint == null)
                return false;

            // Compares the descriptor's sensor fields, units and addressing, plus the data type
            // and both enable flags, stopping at the first mismatch. The descriptor's MathType,
            // DataPointPeriodSec and SampleRateMs do not take part.
            return repositoryDataPoint.Channel == dataPoint.Channel &&
                repositoryDataPoint.Height == dataPoint.Descriptor.Sensor.Height &&
                repositoryDataPoint.Bearing == dataPoint.Descriptor.Sensor.Bearing &&
                repositoryDataPoint.Slope == dataPoint.Descriptor.Sensor.Slope &&
                repositoryDataPoint.Offset == dataPoint.Descriptor.Sensor.Offset &&
                repositoryDataPoint.Description == dataPoint.Descriptor.Sensor.Description &&
                repositoryDataPoint.SerialNum == dataPoint.Descriptor.Sensor.SerialNum &&
                repositoryDataPoint.Units == dataPoint.Descriptor.Units &&
                repositoryDataPoint.DeviceId == dataPoint.Descriptor.DeviceId &&
                repositoryDataPoint.CommPort == (int)dataPoint.Descriptor.CommPort &&
                repositoryDataPoint.SlaveAddress == dataPoint.Descriptor.SlaveAddress &&
                repositoryDataPoint.RegisterAddress == dataPoint.Descriptor.StartingRegister &&
                repositoryDataPoint.DataType == (int)dataPoint.Rate.DataType &&
                repositoryDataPoint.RawSampleEnable == dataPoint.Rate.RawSamplesEnabled &&
                repositoryDataPoint.StatDataEnable == dataPoint.Rate.StatisticalDataEnabled;
        }

        /// <summary>
        /// Compare a daily for calculated channel export results with values currently in the database
        /// </summary>
        public static bool CompareDailyCalculated(Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel dataPoint, Repository.SymphoniePro.Types.DailyCalculatedChannel repositoryDataPoint)
        {
            // A missing record on either side returns false, the same result as a mismatch.
            if (dataPoint == null || repositoryDataPoint == null)
                return false;

            // The single & operators evaluate every comparison instead of stopping at the first
            // mismatch; with bool operands the result is the same as with &&. CalculatedType is
            // compared, but Rate.DataType, DataPointPeriodSec and SampleRateMs are not.
            return repositoryDataPoint.Channel == dataPoint.Channel &
                repositoryDataPoint.Description == dataPoint.Description &
                repositoryDataPoint.Units == dataPoint.Units &
                repositoryDataPoint.CalculatedFunction == (int)dataPoint.Function &
                repositoryDataPoint.CalculatedType == (int)dataPoint.DataType &
                repositoryDataPoint.GHIChannel == dataPoint.GHIChannel &
                repositoryDataPoint.DIFChannel == dataPoint.DIFChannel &
                repositoryDataPoint.NumeratorChannel == dataPoint.NumeratorChannel &
                repositoryDataPoint.DenominatorChannel == dataPoint.DenominatorChannel &
                repositoryDataPoint.InputChannel == dataPoint.InputChannel &
                repositoryDataPoint.RawSampleEnable == dataPoint.Rate.RawSamplesEnabled &
                repositoryDataPoint.StatDataEnable == dataPoint.Rate.StatisticalDataEnabled;
        }

        /// <summary>
        /// Compares a daily for logger export results with values currently in the database for a specific channel
        /// </summary>
        public static bool CompareDailyLoggers(byte channel, Repository.SymphoniePro.Types.DailySVLogger dataPoint, Repository.SymphoniePro.Types.DailySVLogger repositoryDataPoint)
        {
            // Compares the settings of one channel between two logger dailies. A null on either
            // side returns false.
            if (dataPoint == null || repositoryDataPoint == null)
                return false;

            //Analog channel setting type check. Outputs are only from channel 13 to 26
            if (channel <= 12)
            {
                // Any channel number up to 12, including 0, is treated as digital, so only its
                // signal type and pull-up are compared.
                return repositoryDataPoint.GetSignalType(channel) == dataPoint.GetSignalType(channel) &&
                        repositoryDataPoint.GetPullUp(channel) == dataPoint.GetPullUp(channel);
            }

            // Every channel above 12 takes this path and must match on analog mode, excitation
            // mode and excitation value.
            return repositoryDataPoint.GetAnalogMode(channel) == dataPoint.GetAnalogMode(channel) &&
                        repositoryDataPoint.GetExcitationMode(channel) == dataPoint.GetExcitationMode(channel) &&
                        repositoryDataPoint.GetExcitationValue(channel) == dataPoint.GetExcitationValue(channel);
        }

        /// <summary>
        /// Maps a daily result from SymPro export for an analog channel into a SensorHistory row
        /// </summary>
        public static Repository.SymphoniePro.Types.SensorHistory MapToSymphonieSensorHistory(DailyAnalogChannel dataPoint,
            Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger daily)
        {
            // Bearing is stored as BoomAngle and Slope as ScaleFactor. Height is converted to
            // decimal? and stays null when the sensor has none. Analog mode and excitation
            // settings come from the given logger daily for the same channel, so daily must not be
            // null.
            var toReturn = new Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory
            {
                TimeStamp = dataPoint.TimeStamp,
                BoomAngle = dataPoint.Desc.Sensor.Bearing,
                Channel = dataPoint.Channel,
                ExportChannel = dataPoint.Channel,
                Description = dataPoint.Desc.Sensor.Description,
                Height = dataPoint.Desc.Sensor.Height == null ? null : (decimal?)dataPoint.Desc.Sensor.Height,
                DataType = (short)dataPoint.Rate.DataType,
                Offset = dataPoint.Desc.Sensor.Offset,
                ScaleFactor = dataPoint.Desc.Sensor.Slope,
                SerialNumber = dataPoint.Desc.Sensor.SerialNum,
                SCMType = (byte)dataPoint.Desc.SCMType,
                Units = dataPoint.Desc.Units,
                VaneMountingAngle = dataPoint.VaneMountingAngle,
                MathType = (byte)dataPoint.MathType,
                Voltage = (byte)dataPoint.ReferenceVoltage,
                ThermistorA = dataPoint.ThermistorA,
                ThermistorB = dataPoint.ThermistorB,
                ThermistorC = dataPoint.ThermistorC,
                DeadBandEastSide = dataPoint.Desc.DeadBandEastSide,
                DeadBandWestSide = dataPoint.Desc.DeadBandWestSide,
                RawSampleEnable = dataPoint.Rate.RawSamplesEnabled,
                StatDataEnable = dataPoint.Rate.StatisticalDataEnabled,
                AnalogMode = daily.GetAnalogMode(dataPoint.Channel),
                ExcitationMode = daily.GetExcitationMode(dataPoint.Channel),
                ExcitationValue = daily.GetExcitationValue(dataPoint.Channel)

            };

            // The vane rule from CompareDailyAnalogs is applied to the fields already copied into
            // toReturn. For both vane types, the parsed Offset moves to VaneMountingAngle.
            if (dataPoint.Rate.DataType == Belmeto.SymProCommon.Enums.SVDataType.VaneWithOffset ||
                dataPoint.Rate.DataType == Belmeto.SymProCommon.Enums.SVDataType.VaneWithNoOffset)
            {
                //In the dat file the offset is read as vane mounting angle
                toReturn.VaneMountingAngle = toReturn.Offset;
                // Order matters here. The offset is decoded from toReturn.Units while it still
                // holds the full parsed text; truncating Units first would leave at most eight
                // characters, and the decode would then return 0.
                if (dataPoint.Rate.DataType == Belmeto.SymProCommon.Enums.SVDataType.VaneWithOffset)
                {
                    //Fixed place conversion for vane offset number
                    toReturn.Offset = GetVaneOffsetFromString(toReturn.Units, 10, 8);
                    // Stored units keep only the first eight characters, trimmed, and text shorter
                    // than eight characters makes Substring throw. This reads
                    // dataPoint.Desc.Units, which holds the same text toReturn.Units held before
                    // this line.
                    toReturn.Units = dataPoint.Desc.Units.Substring(0, 8).Trim();
                }
                else
                {
                    // VaneWithNoOffset stores an offset of 0 after the parsed value has moved to
                    // VaneMountingAngle.
                    toReturn.Offset = 0;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Converts a decoded string (UTF8 per documentation) into a double for Vane offset or others
        /// </summary>
        internal static double GetVaneOffsetFromString(string sourceString, int sourceLength, int unitsLength)
        {
            // Returns 0 for null or for text longer than sourceLength, which both callers set to
            // 10. A too-long units field is therefore treated as having no offset.
            if (sourceString == null || sourceString.Length > sourceLength)
            {
                return 0;
            }

            // Index 0 receives the low byte and index 1 the high byte. Both start at 0, so a
            // string of exactly nine characters supplies only the low byte, and a string of eight
            // or fewer gives 0.
            byte[] valueBytes = new byte[2];

            if (sourceString.Length >= 9)
            {
                // The cast keeps the low eight bits of the UTF-16 character code in the default
                // unchecked context, so a character above 0xFF loses its upper bits.
                valueBytes[0] = (byte)sourceString[8];
            }

            if (sourceString.Length >= 10)
            {
                valueBytes[1] = (byte)sourceString[9];
            }

            // BitConverter follows the machine's byte order. On little-endian hardware, codes 0x10
            // at index 8 and 0x27 at index 9 give 0x2710 = 10000. The result is signed, so 0xF0
            // and 0xD8 give 0xD8F0 = -10000, and the possible range is -32768 to 32767.
            int fixedPlaceConversion = System.BitConverter.ToInt16(valueBytes, 0);

            // Zero returns early; the division below would also have produced 0.
            if (fixedPlaceConversion == 0)
            {
                return 0;
            }

            // Dividing by 10000 leaves four decimal places: 10000 gives 1.0, -10000 gives -1.0 and
            // 12345 gives 1.2345. The extremes are -3.2768 and 3.2767.
            double fix_decimal_num =
                    Convert.ToDouble(fixedPlaceConversion) / Convert.ToDouble(VaneWithOffsetFixedPlaceDecimalFactor);

            return fix_decimal_num;
        }

        /// <summary>
        /// Maps a daily result from SymPro export for a digital channel into a SensorHistory row
        /// </summary>
        public static Repository.SymphoniePro.Types.SensorHistory MapToSymphonieSensorHistory(DailyDigitalChannel dataPoint,
            Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger daily)
        {
            // SCMType and Units are set to null for digital channels, and no vane handling
            // applies. Signal type and internal pull-up come from the logger daily for this
            // channel, so daily must not be null.
            var toReturn = new Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory
            {
                TimeStamp = dataPoint.TimeStamp,
                BoomAngle = dataPoint.Desc.Sensor.Bearing,
                Channel = dataPoint.Channel,
                ExportChannel = dataPoint.Channel,
                Description = dataPoint.Desc.Sensor.Description,
                Height = dataPoint.Desc.Sensor.Height == null ? null : (decimal?)dataPoint.Desc.Sensor.Height,
                DataType = (short)dataPoint.Rate.DataType,
                Offset = dataPoint.Desc.Sensor.Offset,
                ScaleFactor = dataPoint.Desc.Sensor.Slope,
                SerialNumber = dataPoint.Desc.Sensor.SerialNum,
                SCMType = null,
                Units = null,
                StatDataEnable = dataPoint.Rate.StatisticalDataEnabled,
                RawSampleEnable = dataPoint.Rate.RawSamplesEnabled,
                SignalType = daily.GetSignalType(dataPoint.Channel),
                EnabledInternalPullUp = daily.GetPullUp(dataPoint.Channel),

            };

            return toReturn;
        }

        /// <summary>
        /// Maps a daily result from SymPro export for a serial channel into a SensorHistory row
        /// </summary>
        public static Repository.SymphoniePro.Types.SensorHistory MapToSymphonieSensorHistory(Parser.SymphoniePro.SymProDataPoints.DailySerialChannel dataPoint,
            Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger daily)
        {
            // Besides the sensor description, the device id, comm port, slave address and starting
            // register are copied, with StartingRegister stored as RegisterAddress. MathType comes
            // from the descriptor, not from the data point.
            var toReturn = new Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory
            {
                TimeStamp = dataPoint.TimeStamp,
                BoomAngle = dataPoint.Descriptor.Sensor.Bearing,
                Channel = dataPoint.Channel,
                ExportChannel = dataPoint.Channel,
                Description = dataPoint.Descriptor.Sensor.Description,
                Height = dataPoint.Descriptor.Sensor.Height == null ? null : (decimal?)dataPoint.Descriptor.Sensor.Height,
                DataType = (short)dataPoint.Rate.DataType,
                Offset = dataPoint.Descriptor.Sensor.Offset,
                ScaleFactor = dataPoint.Descriptor.Sensor.Slope,
                SerialNumber = dataPoint.Descriptor.Sensor.SerialNum,
                Units = dataPoint.Descriptor.Units,

                DeviceId = (int)dataPoint.Descriptor.DeviceId,
                CommPort = (byte)dataPoint.Descriptor.CommPort,
                SlaveAddress = dataPoint.Descriptor.SlaveAddress,
                RegisterAddress = (int)dataPoint.Descriptor.StartingRegister,
                MathType = (byte)dataPoint.Descriptor.MathType,

                RawSampleEnable = dataPoint.Rate.RawSamplesEnabled,
                StatDataEnable = dataPoint.Rate.StatisticalDataEnabled

            };
            return toReturn;
        }

        /// <summary>
        /// Maps a daily result from SymPro export for a calculated channel into a SensorHistory row
        /// </summary>
        public static Repository.SymphoniePro.Types.SensorHistory MapToSymphonieSensorHistory(Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel dataPoint,
            Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger daily)
        {
            // No sensor geometry is set, and SerialNumber is an empty string rather than null. The
            // channel's own DataType becomes CalculatedType, while Rate.DataType becomes DataType.
            // Function and DataType are assigned without the byte casts used by the
            // calculated-channel MapDP.
            var toReturn = new Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory
            {
                SerialNumber = string.Empty,
                TimeStamp = dataPoint.TimeStamp,
                Channel = dataPoint.Channel,
                ExportChannel = dataPoint.Channel,
                Description = dataPoint.Description,
                DataType = (short)dataPoint.Rate.DataType,
                RawSampleEnable = dataPoint.Rate.RawSamplesEnabled,
                StatDataEnable = dataPoint.Rate.StatisticalDataEnabled,
                Units = dataPoint.Units,

                CalculatedFunction = dataPoint.Function,
                CalculatedType = dataPoint.DataType,
                CalculatedGHIChannel = dataPoint.GHIChannel,
                CalculatedDIFChannel = dataPoint.DIFChannel,
                NumeratorChannel = dataPoint.NumeratorChannel,
                DenominatorChannel = dataPoint.DenominatorChannel,
                InputChannel = dataPoint.InputChannel
            };
            return toReturn;
        }
    }
}
