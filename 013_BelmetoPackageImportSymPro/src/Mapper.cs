/*
 * Turns objects produced by the SymphoniePro parser (package headers, data points, events and
 * daily channel descriptions) into repository record types. The untyped MapDP entry point checks
 * the runtime type of a data point and hands it to the matching typed overload, which copies
 * fields and links the record to a package that the caller passes in. The en overloads compare a
 * parsed channel description with a stored record field by field, returning true only when all
 * compared fields match. MapToSymphonieSensorHistory builds the sensor history records whose
 * fields those comparisons read. The class holds no state, so calls can come in any order.
 */
using System;
using System.Linq;

using SPackage = Belmeto.Logger.Parser.SymphoniePro.Package;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.DataPoints;

using Types = Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;
using DPBase = Belmeto.Logger.Parser.SymphoniePro.DataPoint;

namespace Belmeto.Package.Import.SymPro
{
    /// <summary>
    /// Has no fields: every method either builds new record objects from its arguments or compares
    /// two objects, so results depend only on the inputs.
    /// </summary>
    public static class Mapper
    {
        /// <summary>
        /// Copies the parsed header into a new record, narrowing most numeric values with casts.
        /// PackageID is never assigned here, so it keeps its default. The MapDP overloads copy
        /// package.PackageID at the moment they are called, so the ID must be set on this record
        /// before its data points are mapped; assigning it later does not reach records that were
        /// already built.
        /// </summary>
        public static Types.Package MapToSymphoniePackage(SPackage p)
        {
            // ParentOrder is cast to a nullable short, so a missing parent order stays null.
            // SerialNumber comes from the parsed Source value.
            var pkg = new Types.Package
            {
                TimeStamp = p.TimeStamp,
                SerialNumber = (int)p.Source,
                ParentOrder = (short?)p.ParentOrder,
                Spec = (short)p.SpecVersion,
                Number = (int)p.SequenceNumber,
                Address = (int)p.Address,
                ComponentType = p.ComponentType,
                Revision = (short)p.Revision,
                CRC = (short)p.CRC
            };

            return pkg;
        }

        /// <summary>
        /// Entry point for data points whose concrete type is known only at run time. It returns
        /// the record from the matching typed overload, or null when the type is none of the twelve
        /// listed.
        /// </summary>
        public static LoggerApp.Fleet.Repository.DataPoint MapDP(DPBase dp, Types.Package package)
        {
            // Stays null when no branch matches, so callers must handle a null result for data
            // point types that are not handled.
            LoggerApp.Fleet.Repository.DataPoint mdp = null;
            // A null package is replaced by a fresh Package whose PackageID is 0, so the typed
            // overloads can read package.PackageID without a null check. The DailySVDiagnostic
            // overload stores this substitute object itself rather than its ID.
            if (package == null)
            {
                package = new Types.Package();
                package.PackageID = 0;
            }

            // Each cast gives the argument a static type that selects the specific overload when
            // the code is compiled. Calling MapDP with dp still typed as DPBase would resolve back
            // to this method and recurse without end. If one listed type derives from another, an
            // object of the derived type is taken by whichever check comes first.
            if (dp is SVAnemometer)
                mdp = MapDP((SVAnemometer)dp, package);
            else if (dp is SVGeneric)
                mdp = MapDP((SVGeneric)dp, package);
            else if (dp is SVSimple)
                mdp = MapDP((SVSimple)dp, package);
            else if (dp is SVTotalizer)
                mdp = MapDP((SVTotalizer)dp, package);
            else if (dp is SVVane)
                mdp = MapDP((SVVane)dp, package);
            else if (dp is SVCalculated)
                mdp = MapDP((SVCalculated)dp, package);
            else if (dp is DailySVLogger)
                mdp = MapDP((DailySVLogger)dp, package);
            else if (dp is DailySVDigitalChannel)
                mdp = MapDP((DailySVDigitalChannel)dp, package);
            else if (dp is DailySVAnalogChannel)
                mdp = MapDP((DailySVAnalogChannel)dp, package);
            else if (dp is DailySVDiagnostic)
                mdp = MapDP((DailySVDiagnostic)dp, package);
            else if (dp is SVRemoteComm)
                mdp = MapDP((SVRemoteComm)dp, package);
            else if (dp is SVDiagnostic)
                mdp = MapDP((SVDiagnostic)dp, package);
            return mdp;
        }

        /// <summary>
        /// Quality is fixed at 0 for every measurement record built here. Of the data point
        /// records, only the anemometer record carries Gust.
        /// </summary>
        public static Types.DataPointsSVAnemometer MapDP(SVAnemometer dp, Types.Package package)
        {
            var mdp = new Types.DataPointsSVAnemometer()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,
                Quality = 0,

                Channel = (short)dp.Channel,
                Average = dp.Average,
                Minimum = dp.Minimum,
                Maximum = dp.Maximum,
                SD = dp.SD,
                Gust = dp.Gust,
            };

            return mdp;
        }

        /// <summary>
        /// Copies average, minimum, maximum and SD for one channel, with Quality set to 0.
        /// </summary>
        public static Types.DataPointsSVGeneric MapDP(SVGeneric dp, Types.Package package)
        {
            var mdp = new Types.DataPointsSVGeneric()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,
                Quality = 0,

                Channel = (short)dp.Channel,
                Average = dp.Average,
                Minimum = dp.Minimum,
                Maximum = dp.Maximum,
                SD = dp.SD,
            };

            return mdp;
        }

        /// <summary>
        /// SVCalculated values go into the same DataPointsSVGeneric record type with the same field
        /// set as SVGeneric. The record itself carries nothing to show which parser type it came
        /// from.
        /// </summary>
        public static Types.DataPointsSVGeneric MapDP(SVCalculated dp, Types.Package package)
        {
            var mdp = new Types.DataPointsSVGeneric()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,
                Quality = 0,

                Channel = (short)dp.Channel,
                Average = dp.Average,
                Minimum = dp.Minimum,
                Maximum = dp.Maximum,
                SD = dp.SD,
            };

            return mdp;
        }

        /// <summary>
        /// Keeps only the channel and an average, which is converted to double explicitly.
        /// </summary>
        public static Types.DataPointsSVSimple MapDP(SVSimple dp, Types.Package package)
        {
            var mdp = new Types.DataPointsSVSimple()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,
                Quality = 0,
                Channel = (short)dp.Channel,
                Average = (double)dp.Average,
            };

            return mdp;
        }

        /// <summary>
        /// The parser's Counts value is stored as Total after conversion to double.
        /// </summary>
        public static Types.DataPointsSVTotalizer MapDP(SVTotalizer dp, Types.Package package)
        {
            var mdp = new Types.DataPointsSVTotalizer()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,
                Quality = 0,

                Channel = (short)dp.Channel,
                Total = (double)dp.Counts
            };

            return mdp;
        }

        /// <summary>
        /// Carries GustDir as GustDirection along with average and SD. Unlike the generic records,
        /// it has no minimum or maximum.
        /// </summary>
        public static Types.DataPointsSVVane MapDP(SVVane dp, Types.Package package)
        {
            var mdp = new Types.DataPointsSVVane()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,
                Quality = 0,

                Channel = (short)dp.Channel,
                GustDirection = dp.GustDir,
                Average = dp.Average,
                SD = dp.SD
            };

            return mdp;
        }

        /// <summary>
        /// Flattens the daily logger configuration into numbered columns. The digital flag arrays
        /// use indexes 0 to 11 for columns 1 to 12 (column = index + 1). AnalogBuiltIn uses indexes
        /// 0 to 6 and AnalogModes uses indexes 0 to 13, both for columns starting at 13 (column =
        /// index + 13). MChannelStatus uses indexes 0 to 6 for columns 20 to 26 (column = index +
        /// 20). The source collections must therefore hold at least 12, 7, 14 and 7 entries. No
        /// Quality is set on this record.
        /// </summary>
        public static Types.DailySVLogger MapDP(DailySVLogger dp, Types.Package package)
        {
            // For example, AnalogModes[9] becomes AnalogMode22 (9 + 13) and MChannelStatus[2]
            // becomes SCMStatus22 (2 + 20). TimeZoneQuarterHour is not the raw offset: it is the
            // result of the site description's own ConvertHourToQuarterHour applied to
            // TimeZoneOffset.
            var mdp = new Types.DailySVLogger()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,

                Mode = (int)dp.Mode,
                ADCMaxValue = (int)dp.ADCMaxValue,
                ADCRefVoltage = dp.ADCRefVoltage,
                ExcPulseDurationMs = (int)dp.ChannelConfig.ExcPulseDurationMs,

                //digital1
                PullUp1 = dp.ChannelConfig.Digital.PullUpEnabled[0],
                SineNotSquare1 = dp.ChannelConfig.Digital.SineNotSquare[0],
                FastFilter1 = dp.ChannelConfig.Digital.FastFilterEnabled[0],
                //digital2
                PullUp2 = dp.ChannelConfig.Digital.PullUpEnabled[1],
                SineNotSquare2 = dp.ChannelConfig.Digital.SineNotSquare[1],
                FastFilter2 = dp.ChannelConfig.Digital.FastFilterEnabled[1],
                //digital3
                PullUp3 = dp.ChannelConfig.Digital.PullUpEnabled[2],
                SineNotSquare3 = dp.ChannelConfig.Digital.SineNotSquare[2],
                FastFilter3 = dp.ChannelConfig.Digital.FastFilterEnabled[2],
                //digital4
                PullUp4 = dp.ChannelConfig.Digital.PullUpEnabled[3],
                SineNotSquare4 = dp.ChannelConfig.Digital.SineNotSquare[3],
                FastFilter4 = dp.ChannelConfig.Digital.FastFilterEnabled[3],
                //digital5
                PullUp5 = dp.ChannelConfig.Digital.PullUpEnabled[4],
                SineNotSquare5 = dp.ChannelConfig.Digital.SineNotSquare[4],
                FastFilter5 = dp.ChannelConfig.Digital.FastFilterEnabled[4],
                //digital6
                PullUp6 = dp.ChannelConfig.Digital.PullUpEnabled[5],
                SineNotSquare6 = dp.ChannelConfig.Digital.SineNotSquare[5],
                FastFilter6 = dp.ChannelConfig.Digital.FastFilterEnabled[5],
                //digital7
                PullUp7 = dp.ChannelConfig.Digital.PullUpEnabled[6],
                SineNotSquare7 = dp.ChannelConfig.Digital.SineNotSquare[6],
                FastFilter7 = dp.ChannelConfig.Digital.FastFilterEnabled[6],
                //digital8
                PullUp8 = dp.ChannelConfig.Digital.PullUpEnabled[7],
                SineNotSquare8 = dp.ChannelConfig.Digital.SineNotSquare[7],
                FastFilter8 = dp.ChannelConfig.Digital.FastFilterEnabled[7],
                //digital9
                PullUp9 = dp.ChannelConfig.Digital.PullUpEnabled[8],
                SineNotSquare9 = dp.ChannelConfig.Digital.SineNotSquare[8],
                FastFilter9 = dp.ChannelConfig.Digital.FastFilterEnabled[8],
                //digital10
                PullUp10 = dp.ChannelConfig.Digital.PullUpEnabled[9],
                SineNotSquare10 = dp.ChannelConfig.Digital.SineNotSquare[9],
                FastFilter10 = dp.ChannelConfig.Digital.FastFilterEnabled[9],
                //digital11
                PullUp11 = dp.ChannelConfig.Digital.PullUpEnabled[10],
                SineNotSquare11 = dp.ChannelConfig.Digital.SineNotSquare[10],
                FastFilter11 = dp.ChannelConfig.Digital.FastFilterEnabled[10],
                //digital12
                PullUp12 = dp.ChannelConfig.Digital.PullUpEnabled[11],
                SineNotSquare12 = dp.ChannelConfig.Digital.SineNotSquare[11],
                FastFilter12 = dp.ChannelConfig.Digital.FastFilterEnabled[11],

                //Analog Built-in
                //13
                ExcMode13 = (byte)dp.ChannelConfig.AnalogBuiltIn[0].ExcMode,
                ExcValue13 = (byte)dp.ChannelConfig.AnalogBuiltIn[0].ExcValue,
                //14
                ExcMode14 = (byte)dp.ChannelConfig.AnalogBuiltIn[1].ExcMode,
                ExcValue14 = (byte)dp.ChannelConfig.AnalogBuiltIn[1].ExcValue,
                //15
                ExcMode15 = (byte)dp.ChannelConfig.AnalogBuiltIn[2].ExcMode,
                ExcValue15 = (byte)dp.ChannelConfig.AnalogBuiltIn[2].ExcValue,
                //16
                ExcMode16 = (byte)dp.ChannelConfig.AnalogBuiltIn[3].ExcMode,
                ExcValue16 = (byte)dp.ChannelConfig.AnalogBuiltIn[3].ExcValue,
                //17
                ExcMode17 = (byte)dp.ChannelConfig.AnalogBuiltIn[4].ExcMode,
                ExcValue17 = (byte)dp.ChannelConfig.AnalogBuiltIn[4].ExcValue,
                //18
                ExcMode18 = (byte)dp.ChannelConfig.AnalogBuiltIn[5].ExcMode,
                ExcValue18 = (byte)dp.ChannelConfig.AnalogBuiltIn[5].ExcValue,
                //19
                ExcMode19 = (byte)dp.ChannelConfig.AnalogBuiltIn[6].ExcMode,
                ExcValue19 = (byte)dp.ChannelConfig.AnalogBuiltIn[6].ExcValue,

                AnalogMode13 = (byte)dp.ChannelConfig.AnalogModes[0],
                AnalogMode14 = (byte)dp.ChannelConfig.AnalogModes[1],
                AnalogMode15 = (byte)dp.ChannelConfig.AnalogModes[2],
                AnalogMode16 = (byte)dp.ChannelConfig.AnalogModes[3],
                AnalogMode17 = (byte)dp.ChannelConfig.AnalogModes[4],
                AnalogMode18 = (byte)dp.ChannelConfig.AnalogModes[5],
                AnalogMode19 = (byte)dp.ChannelConfig.AnalogModes[6],
                AnalogMode20 = (byte)dp.ChannelConfig.AnalogModes[7],
                AnalogMode21 = (byte)dp.ChannelConfig.AnalogModes[8],
                AnalogMode22 = (byte)dp.ChannelConfig.AnalogModes[9],
                AnalogMode23 = (byte)dp.ChannelConfig.AnalogModes[10],
                AnalogMode24 = (byte)dp.ChannelConfig.AnalogModes[11],
                AnalogMode25 = (byte)dp.ChannelConfig.AnalogModes[12],
                AnalogMode26 = (byte)dp.ChannelConfig.AnalogModes[13],

                SCMStatus20 = (byte)dp.SCMStatus.MChannelStatus[0],
                SCMStatus21 = (byte)dp.SCMStatus.MChannelStatus[1],
                SCMStatus22 = (byte)dp.SCMStatus.MChannelStatus[2],
                SCMStatus23 = (byte)dp.SCMStatus.MChannelStatus[3],
                SCMStatus24 = (byte)dp.SCMStatus.MChannelStatus[4],
                SCMStatus25 = (byte)dp.SCMStatus.MChannelStatus[5],
                SCMStatus26 = (byte)dp.SCMStatus.MChannelStatus[6],

                WiringPanelType = dp.WiringPanelType,

                SiteNumber = (int)dp.SiteDesc.SiteNumber,
                SiteDescription = dp.SiteDesc.SiteDescription,
                Location = dp.SiteDesc.Location,
                Project = dp.SiteDesc.Project,
                DegLat = dp.SiteDesc.DegLat,
                DegLon = dp.SiteDesc.DegLon,
                AltInMeters = (int)dp.SiteDesc.AltInMeters,
                TimeZoneQuarterHour = (int)dp.SiteDesc.ConvertHourToQuarterHour(dp.SiteDesc.TimeZoneOffset),

                Units = (byte)dp.SiteDesc.Units,

                LoggerPCB = (int)dp.Logger.PCBVersionNumber,
                LoggerFG = (int)dp.Logger.FGVersionNumber,

                //IPack
                IPackType = (int)dp.IPack.IPackType,
                IPackFW = (int)dp.IPack.FWVersion,
                IPackSerial = (int)dp.IPack.SerialNumber,
                IPackPCB = (int)dp.IPack.PCBVersionNumber,
                IPackFG = (int)dp.IPack.FGVersionNumber
                
            };

            return mdp;
        }

        /// <summary>
        /// Records the sensor description and sampling setup of one digital channel. Channel is
        /// copied without a cast, and Mode holds the data type narrowed to a byte, which is the
        /// value the en overloads later compare.
        /// </summary>
        public static Types.DailySVDigitalChannel MapDP(DailySVDigitalChannel dp, Types.Package package)
        {
            var mdp = new Types.DailySVDigitalChannel()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,

                Channel = dp.Channel,
                Height = dp.Desc.Sensor.Height,
                Bearing = dp.Desc.Sensor.Bearing,
                Slope = dp.Desc.Sensor.Slope,
                Offset = dp.Desc.Sensor.Offset,
                Description = dp.Desc.Sensor.Description,
                SerialNum = dp.Desc.Sensor.SerialNum,

                DataPointPeriodSec = (int)dp.Rate.DataPointPeriodSec,
                SampleRateMs = (int)dp.Rate.SampleRateMs,
                StatDataEnable = dp.Rate.Config.StatDataEnable,
                RawSampleEnable = dp.Rate.Config.RawSampleEnable,
                Mode = (byte)dp.Rate.Config.DataType
            };

            return mdp;
        }

        /// <summary>
        /// Adds to the digital field set the SCM type, the units and the vane dead band limits
        /// EastSide and WestSide, which come from Desc.VaneDeadBand.
        /// </summary>
        public static Types.DailySVAnalogChannel MapDP(DailySVAnalogChannel dp, Types.Package package)
        {
            var mdp = new Types.DailySVAnalogChannel()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,
                Channel = dp.Channel,

                //Sensor
                Height = dp.Desc.Sensor.Height,
                Bearing = dp.Desc.Sensor.Bearing,
                Slope = dp.Desc.Sensor.Slope,
                Offset = dp.Desc.Sensor.Offset,
                Description = dp.Desc.Sensor.Description,
                SerialNum = dp.Desc.Sensor.SerialNum,

                SCMType = (byte)dp.Desc.SCMType,

                //Analog Type Desc
                //Wind Speed
                Units = dp.Desc.Units,
                //Wind Direction
                EastSide = dp.Desc.VaneDeadBand.EastSide,
                WestSide = dp.Desc.VaneDeadBand.WestSide,
                // Analog Rate
                DataPointPeriodSec = (int)dp.Rate.DataPointPeriodSec,
                SampleRateMs = (int)dp.Rate.SampleRateMs,
                StatDataEnable = dp.Rate.Config.StatDataEnable,
                RawSampleEnable = dp.Rate.Config.RawSampleEnable,
                Mode = (byte)dp.Rate.Config.DataType
            };

            return mdp;
        }

        /// <summary>
        /// Unlike the other MapDP overloads, this one assigns the package object to Package instead
        /// of copying PackageID. The link therefore follows the object, not an ID value read at
        /// call time, and the substitute package created in the untyped MapDP is attached as is.
        /// </summary>
        public static Types.DailySVDiagnostic MapDP(DailySVDiagnostic dp, Types.Package package)
        {
            var mdp = new Types.DailySVDiagnostic()
            {
                Package = package,
                TimeStamp = dp.TimeStamp,

                DataPointPeriodSec = (int)dp.Rate.DataPointPeriodSec,
                SampleRateMs = (int)dp.Rate.SampleRateMs,
                StatDataEnable = dp.Rate.Config.StatDataEnable,
                RawSampleEnable = dp.Rate.Config.RawSampleEnable,
                Mode = (byte)dp.Rate.Config.DataType
            };

            return mdp;
        }

        /// <summary>
        /// Copies the communication session details, with addresses such as IP, Gateway, Subnet,
        /// DNS and host IPs stored as int casts. The parser's Operator is stored as Carrier.
        /// </summary>
        public static Types.DataPointsSVRemoteComm MapDP(SVRemoteComm dp, Types.Package package)
        {
            var mdp = new Types.DataPointsSVRemoteComm()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,

                Band = dp.Band,
                Carrier = dp.Operator,
                Crossover = dp.Crossover,
                CSD = dp.CSD,
                DataRxInBytes = (int)dp.DataRxInBytes,
                DataTxInBytes = (int)dp.DataTxInBytes,
                DNS1 = (int)dp.DNS1,
                DNS2 = (int)dp.DNS2,
                DurationInSec = (int)dp.DurationInSec,
                ErrorCode = (short)dp.ErrorCode,
                FirstHostIP = (int)dp.FirstHostIP,
                FramingErrRate = dp.FramingErrRate,
                FTP = dp.FTP,
                FullDuplex = dp.FullDuplex,
                Gateway = (int)dp.Gateway,
                IP = (int)dp.IP,
                IPackModel = (short)dp.iPackModel,
                IPackSN = (int)dp.iPackSN,
                LinkPresent = dp.LinkPresent,
                ModemIdent = dp.ModemIdent,
                NumConnections = dp.NumConnections,
                PhoneNum = dp.PhoneNum,
                RCP = dp.RCP,
                Reason = dp.Reason,
                Roaming = dp.Roaming,
                SecondHostIP = (int)dp.SecondHostIP,
                SignalStrength = dp.SignalStrength,
                SMTP = dp.SNTP,
                SoftwareNotes = dp.SoftwareNotes,
                Subnet = (int)dp.Subnet
            };

            return mdp;
        }

        /// <summary>
        /// Copies the minimum, average and maximum voltage and current readings plus the board
        /// temperature, with Quality set to 0 as in the other measurement records.
        /// </summary>
        public static Types.DataPointsSVDiagnostic MapDP(SVDiagnostic dp, Types.Package package)
        {
            var mdp = new Types.DataPointsSVDiagnostic()
            {
                PackageID = package.PackageID,
                TimeStamp = dp.TimeStamp,
                Quality = 0,

                //Tower voltage
                Batt12VAvg = dp.Batt12VAvg,
                Batt12VMin = dp.Batt12VMin,
                Batt12VMax = dp.Batt12VMax,

                //Power supply voltage
                Batt2VAvg = dp.Batt2VAvg,
                Batt2VMin = dp.Batt2VMin,
                Batt2VMax = dp.Batt2VMax,

                //PCB Temp
                BoardTemp = dp.BoardTemp,

                //Sensor supply current
                SensorCurr12VAvg = dp.SensorCurr12VAvg,
                SensorCurr12VMin = dp.SensorCurr12VMin,
                SensorCurr12VMax = dp.SensorCurr12VMax,

                //current from power supplies
                SensorCurr5VAvg = dp.SensorCurr5VAvg,
                SensorCurr5VMin = dp.SensorCurr5VMin,
                SensorCurr5VMax = dp.SensorCurr5VMax
            };

            return mdp;
        }


        /// <summary>
        /// Builds an event record linked by PackageID. Parameters is read at indexes 0, 1 and 2, so
        /// it must hold at least three entries, and each one is cast to a nullable int. Unlike the
        /// package header, ParentOrder is cast to a non-nullable short here.
        /// </summary>
        public static Types.EventItem MapToSymphonieEventItem(Logger.Parser.SymphoniePro.EventItem e, Types.Package package)
        {
            return new Types.EventItem
            {
                PackageID = package.PackageID,
                ParentOrder = (short)e.ParentOrder,
                TimeStamp = e.TimeStamp,
                Class = e.EventClass,
                Code = (short)e.EventCode,
                Param1 = (int?)e.Parameters[0],
                Param2 = (int?)e.Parameters[1],
                Param3 = (int?)e.Parameters[2]
            };
        }

        /// <summary>
        /// Returns false when either argument is null. Otherwise it returns true only when channel,
        /// the six sensor description fields and the mode all match. Rate period, sample rate, the
        /// enable flags and the timestamp are not compared, so a change only in those still counts
        /// as a match.
        /// </summary>
        internal static bool en(DailySVDigitalChannel dp, Types.DailySVDigitalChannel item)
        {
            if (dp == null || item == null)
                return false;

            // All checks are evaluated before the final combination, so every field of dp.Desc and
            // dp.Rate is read even when the channel already differs.
            var isValidChannel = item.Channel == dp.Channel;
            var isValidHeight = item.Height == dp.Desc.Sensor.Height;
            var isValidBearing = item.Bearing == dp.Desc.Sensor.Bearing;
            var isValidSlope = item.Slope == dp.Desc.Sensor.Slope;
            var isValidOffset = item.Offset == dp.Desc.Sensor.Offset;
            var isValidDescription = item.Description == dp.Desc.Sensor.Description;
            var isValidSerialNum = item.SerialNum == dp.Desc.Sensor.SerialNum;
            // The stored Mode is a byte and is promoted to int for the comparison. For example, a
            // DataType of 3 is stored as 3 by MapDP and compares equal to (int)3.
            var isValidMode = item.Mode == (int)dp.Rate.Config.DataType;

            return isValidChannel && isValidHeight && isValidBearing && isValidSlope && isValidOffset && isValidDescription && isValidSerialNum && isValidMode;
        }

        /// <summary>
        /// Same rule as the digital version, plus SCMType and Units. The vane dead band limits and
        /// the rate settings written by MapDP are not compared.
        /// </summary>
        internal static bool en(DailySVAnalogChannel dp, Types.DailySVAnalogChannel item)
        {
            if (dp == null || item == null)
                return false;

            var isValidChannel = item.Channel == dp.Channel;
            var isValidHeight = item.Height == dp.Desc.Sensor.Height;
            var isValidBearing = item.Bearing == dp.Desc.Sensor.Bearing;
            var isValidSlope = item.Slope == dp.Desc.Sensor.Slope;
            var isValidOffset = item.Offset == dp.Desc.Sensor.Offset;
            var isValidDescription = item.Description == dp.Desc.Sensor.Description;
            var isValidSerialNum = item.SerialNum == dp.Desc.Sensor.SerialNum;
            // SCMType was stored narrowed to a byte, so it is compared against the int form of the
            // parsed value.
            var isValidSCMType = item.SCMType == (int)dp.Desc.SCMType;
            var isValidUnits = item.Units == dp.Desc.Units;
            var isValidMode = item.Mode == (int)dp.Rate.Config.DataType;

            return isValidChannel && isValidHeight && isValidBearing && isValidSlope && isValidOffset && isValidDescription && isValidSerialNum && isValidSCMType && isValidUnits && isValidMode;
        }

        /// <summary>
        /// Compares a parsed digital channel with a sensor history record, matching the record's
        /// column names to the parser's fields: BoomAngle against Bearing and ScaleFactor against
        /// Slope. These comparisons mirror the fields that MapToSymphonieSensorHistory writes for a
        /// digital channel. SCMType and Units are not checked, because that mapper stores them as
        /// null.
        /// </summary>
        internal static bool en(DailySVDigitalChannel dp, Types.SensorHistory item)
        {
            if (dp == null || item == null)
                return false;

            // The variable named isValidHeight holds the BoomAngle versus Bearing check. The
            // actual height check is isValidHeight1.
            var isValidHeight = item.BoomAngle == dp.Desc.Sensor.Bearing;
            var isValidChannel = item.Channel == dp.Channel;
            var isValidDescription = item.Description == dp.Desc.Sensor.Description;
            // Height is converted to decimal? in the same way MapToSymphonieSensorHistory converts
            // it when storing, so the values are compared in the record's own type.
            var isValidHeight1 = item.Height == (decimal?)dp.Desc.Sensor.Height;
            var isValidDataType = item.DataType == (int)dp.Rate.Config.DataType;
            var isValidOffset = item.Offset == dp.Desc.Sensor.Offset;
            var isValidScaleFactor = item.ScaleFactor == dp.Desc.Sensor.Slope;
            var isValidSerialNum = item.SerialNumber == dp.Desc.Sensor.SerialNum;

            return isValidHeight && isValidHeight1 && isValidChannel && isValidDescription && isValidDataType && isValidOffset && isValidScaleFactor && isValidSerialNum;
        }

        /// <summary>
        /// Analog counterpart of the check above. It adds SCMType (compared through its int form)
        /// and Units, both of which the analog history mapper fills in.
        /// </summary>
        internal static bool en(DailySVAnalogChannel dp, Types.SensorHistory item)
        {
            if (dp == null || item == null)
                return false;

            var isValidHeight = item.BoomAngle == dp.Desc.Sensor.Bearing;
            var isValidChannel = item.Channel == dp.Channel;
            var isValidDescription = item.Description == dp.Desc.Sensor.Description;
            var isValidHeight1 = item.Height == (decimal?)dp.Desc.Sensor.Height;
            var isValidDataType = item.DataType == (int)dp.Rate.Config.DataType;
            var isValidOffset = item.Offset == dp.Desc.Sensor.Offset;
            var isValidScaleFactor = item.ScaleFactor == dp.Desc.Sensor.Slope;
            var isValidSCMType = item.SCMType == (int)dp.Desc.SCMType;
            var isValidUnits = item.Units == dp.Desc.Units;
            var isValidSerialNum = item.SerialNumber == dp.Desc.Sensor.SerialNum;

            return isValidHeight && isValidHeight1 && isValidChannel && isValidDescription && isValidDataType && isValidOffset && isValidScaleFactor && isValidSerialNum && isValidSCMType && isValidUnits;
        }
        
        /// <summary>
        /// Builds a sensor history snapshot from a parsed analog channel. It sets no package link
        /// or ID, only the timestamp and the sensor description. DataType is narrowed to short and
        /// SCMType to a nullable byte.
        /// </summary>
        public static Types.SensorHistory MapToSymphonieSensorHistory(DailySVAnalogChannel dp)
        {
            return new Types.SensorHistory()
            {
                TimeStamp = dp.TimeStamp,

                BoomAngle = dp.Desc.Sensor.Bearing,
                Channel = dp.Channel,
                Description = dp.Desc.Sensor.Description,
                Height = (decimal?)dp.Desc.Sensor.Height,
                DataType = (short)dp.Rate.Config.DataType,
                Offset = dp.Desc.Sensor.Offset,
                ScaleFactor = dp.Desc.Sensor.Slope,
                SerialNumber = dp.Desc.Sensor.SerialNum,
                SCMType = (byte?)dp.Desc.SCMType,
                Units = dp.Desc.Units
            };
        }

        /// <summary>
        /// Digital counterpart: it writes the same fields but sets SCMType and Units to null,
        /// because a digital channel description carries neither.
        /// </summary>
        public static Types.SensorHistory MapToSymphonieSensorHistory(DailySVDigitalChannel dp)
        {
            return new Types.SensorHistory()
            {
                TimeStamp = dp.TimeStamp,

                BoomAngle = dp.Desc.Sensor.Bearing,
                Channel = dp.Channel,
                Description = dp.Desc.Sensor.Description,
                Height = (decimal?)dp.Desc.Sensor.Height,
                DataType = (short)dp.Rate.Config.DataType,
                Offset = dp.Desc.Sensor.Offset,
                ScaleFactor = dp.Desc.Sensor.Slope,
                SerialNumber = dp.Desc.Sensor.SerialNum,
                SCMType = null,
                Units = null
            };
        }
    }
}
