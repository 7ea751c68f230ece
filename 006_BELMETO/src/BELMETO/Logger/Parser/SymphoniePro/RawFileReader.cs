using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Crypt;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    public partial class RawFileReader : IRawFileReader
    {
		/// <summary>
		/// Marks the absence of a configured key. DecryptBytes tests this by reference, so GS_KEY
		/// counts as unset only while it is this same array instance.
		/// </summary>
		internal static readonly uint[] BlankKey = new uint[] { 0, 0, 0, 0 };
		internal static uint[] GS_KEY = BlankKey;
        /// <summary>
        /// Highest package spec version this reader decodes. Newer files are flagged as needing a
        /// software update.
        /// </summary>
        public const int CURRENT_PACKAGE_SPEC = 5;

        /// <summary>
        /// Shared across all instances and reset whenever a root package read starts at offset 0,
        /// so concurrent reads mix their output.
        /// </summary>
        private static StringBuilder debug = new StringBuilder();

        public static string DebugLog
        {
            get
            {
                // Capped at 1000 characters so that logging does not grow without bound.
                return debug.Length < 1000 ? debug.ToString() : debug.ToString().Substring(0, 1000) + Environment.NewLine + @"Max length exceeded; truncating.";
            }
        }

	    /// <summary>
	    /// Added to the 6-bit type of an extended element to map it onto the daily data point type
	    /// range.
	    /// </summary>
	    internal const int DailyDataOffset = 100;

        /// <summary>
        /// Read a binary file at location specified by fileString and return an object with results and message
        /// </summary>
        /// <param name="fileString">path and filename of file to read</param>
        /// <param name="roundTimestamp">Timestamps in the logger file align with the sensor sampling interval, but
        /// these values when written to an elogg file are actually the time of the data post so they are later in
        /// the logger datafile than the end of the sensors statistical interval. This option will set them back to match with
        /// the beginning of the intervals.</param>
        /// <param name="removeDuplicates">Datalogger files can have duplicate data points for a given timestamp and rate.
        /// The only situation where a duplicate should be valid is in a geoprofile which logs every meter of known channels
        /// to a max of 30 channels. Even there a duplicate is sometimes recorded as 65535 NaN values in other geoprofile files.
        /// To avoid all other duplicates from being logged in a final database for historical or realtime you should always
        /// remove duplicates. For example the graphic logger sends every min data to the final elogg database.</param>
        /// <param name="key">key used to decrypt a custom encrypted file</param>
        public IFileReadResult ReadFile(string fileString, bool roundTimestamp, bool removeDuplicates, uint[] key)
        {
            var fs = new FileStream(fileString, FileMode.Open, FileAccess.Read);
            var reader = new BinaryReader(fs);
            // Convert.ToInt32 throws for files of 2 GB or more.
            var bytes = reader.ReadBytes(Convert.ToInt32(reader.BaseStream.Length));
            reader.Close();
            fs.Close();
            return ReadFile(bytes, roundTimestamp, removeDuplicates, key);
        }

        public IFileReadResult ReadFile(byte[] bytes, bool roundTimestamp, bool removeDuplicates, uint[] key)
        {
            var result = new FileReadResult { RawBytes = bytes };
            IFileHeader header = null;
            try
            {
                header = new FileHeader(bytes);
            }
            catch
            {
                result.CorruptOrInvalidRld = true;
                if (bytes == null || bytes.Length == 0)
                    result.Errors.Add(@"File has no contents");
                else
                {
                    result.Errors.Add(@"The file is corrupt. It doesn't begin with a valid header.");
                }
            }

            result.Header = header;

            if (header != null && header.CrcPassed)
            {
                // Holds only the payload after the file header, so package offsets in the
                // decrypted bytes start at zero.
                var workingBytes = new byte[bytes.Length - header.FileHeaderLength];

                DecryptBytes(bytes, key, header, workingBytes, result);
                // Starts at offset 0 because the working bytes no longer include the file header.
                // A null result here means the payload did not begin with a valid package.
                result.RootPackage = ReadPackage(workingBytes, 0, result);  // Package type
            }

            // A root spec above CURRENT_PACKAGE_SPEC or a header StructRevision above 2 is treated
            // as a newer format, so no further validation or processing is attempted.
            if (result.RootPackageSpec > CURRENT_PACKAGE_SPEC ||
                result.Header != null && result.Header.StructRevision > 2)
            {
                result.UnableToParseFileUpdateSw = true;
                result.Errors.Add($@"File contains data format which can't be decoded. Please update software write date later than 06/30/2020 to load recent data files. PackageSpec = {result.RootPackageSpec}");
            }
            else
            {
                // Decryption ran but no package was found. For a blank-key file, or a custom file
                // whose key validated, this means the structure is bad rather than that the key is
                // wrong.
                if ((result.DecryptedBytes != null) && (result.RootPackage == null))
                {
                    if (IsEncryptedRld(result) || IsEmptyKeyRld(result))
                    {
                        // in a normal rld, this should NOT cause messages below to be printed.
                        if (Conversion.FourByteToUInt(result.DecryptedBytes, 3) > result.DecryptedBytes.Length)
                        {
                            result.Errors.Add(@"Invalid File Structure: indicated file length greater than decoded byte length");
                            result.ByteMismatchError = true;
                        }

                        result.CorruptOrInvalidRld = true;
                        result.Errors.Add(@"Invalid File Structure: invalid package");
                    }

                }
                //  Otherwise proceed as normal
                if (result.Errors.Count == 0)
                {
                    //  Do some optional processing as long as there are no errors
                    ValidateSensorHistoryExistsForAllDataPointChannels(result);
                    ValidateAllDataPointTimestampsAreInRangeForHeader(result);

                    if (result.RootPackage == null)
                        return result;

                    // Rounding needs a statistical interval for every channel, so it is skipped
                    // when sensor history is missing.
                    if (roundTimestamp && !result.MissingSensorHistory)
                        RoundDownTimestampsToPreviousInterval(GetStatisticalIntervalsForChannels(result.RootPackage), result.RootPackage);

                    if (removeDuplicates)
                        result.DuplicateTimeStampMessages = RemoveDuplicateDataPoints(result.RootPackage);

                }
            }
            return result;
        }

        internal static void ValidateAllDataPointTimestampsAreInRangeForHeader(IFileReadResult result)
        {
            if (result.RootPackage == null || !result.RootPackage.DataPoints.Any())
                return;

            if (AllDataPointTimestampsInRangeForHeader(result))
                return;

            debug.AppendLine(@"Found Data out of Range");
            result.DataPointsOutOfRange = true;
            result.Errors.Add(@"Found data out of range. Please contact manufacturer for assistance reading data from this file.");
        }

        /// <summary>
        /// Require sensor history be recorded for all data point. File can't be properly interpetted if missing
        /// </summary>
        internal static void ValidateSensorHistoryExistsForAllDataPointChannels(IFileReadResult result)
        {
            if (result.RootPackage == null) return;
            var sensorHistoryChannels = new List<byte>();
            var dataPointChannels = new List<byte>();
            foreach (var dp in result.RootPackage.DataPoints)
            {
                RegisterChannel(dp, sensorHistoryChannels, dataPointChannels);
            }
            foreach (var channel in dataPointChannels)
            {
                if (!sensorHistoryChannels.Contains(channel))
                {
                    debug.AppendLine($@"Package does not contain sensor history for data points on channel ""{channel}"". This file cannot be read.");
                    result.MissingSensorHistory = true;
                    result.Errors.Add($@"Package does not contain sensor history for data points on channel ""{channel}"". This file cannot be read.");
                }
            }
        }

        private static bool IsEmptyKeyRld(IFileReadResult result)
        {
            return result.Header.Format == FileHeader.PackageFileFormat.ENCRYPTED_BLANK;
        }

        private static bool IsEncryptedRld(IFileReadResult result)
        {
            return result.Header.Format == FileHeader.PackageFileFormat.ENCRYPTED_CUSTOM && result.CorrectKey;
        }

        private void DecryptBytes(byte[] bytes, uint[] key, IFileHeader header, byte[] workingBytes, IFileReadResult result)
        {
            Array.Copy(bytes, header.FileHeaderLength, workingBytes, 0, workingBytes.Length);

            if (header.Format == FileHeader.PackageFileFormat.ENCRYPTED)
            {
                // Compares references, not contents.
                if (GS_KEY != BlankKey)
                {
                    XTEA.DecryptTea(workingBytes, GS_KEY);
                }
                else
                {
                    throw new Exception("A valid private key is required");
                }
            }
            else if (header.Format == FileHeader.PackageFileFormat.ENCRYPTED_BLANK || (header.Format == FileHeader.PackageFileFormat.ENCRYPTED_CUSTOM && key == null))
            {
                XTEA.DecryptTea(workingBytes, BlankKey);
            }
            else if (header.Format == FileHeader.PackageFileFormat.ENCRYPTED_CUSTOM)
            {
                XTEA.DecryptTea(workingBytes, key);
            }

            result.DecryptedBytes = workingBytes;
            // The key is taken as correct only if the decrypted payload starts with a package
            // whose header CRC matches.
            if (ValidateElement(workingBytes, null, 0) == RawFileReader.ElementClass.PackageElement)
            {
                result.CorrectKey = true;
                // The low 6 bits of the third byte hold the spec version, and the top 2 bits hold
                // the element class.
                result.RootPackageSpec = (byte)(workingBytes[2] % 64);
            }
        }

        /// <summary>
        /// Read only first 48 bytes into a header
        /// </summary>
        public IFileHeader ReadFileHeaderOnly(string fileString)
        {
            var fs = new FileStream(fileString, FileMode.Open, FileAccess.Read);
            var reader = new BinaryReader(fs);
			byte[] bytes;
			// 48 bytes is the most a file header needs. Shorter files are read whole and left for
			// FileHeader to reject.
			if (reader.BaseStream.Length > 48)
			{
				bytes = reader.ReadBytes(48);
			}
			else
			{
				bytes = reader.ReadBytes(Convert.ToInt32(reader.BaseStream.Length));
			}

            reader.Close();
            fs.Close();

            IFileHeader header = null;
            try
            {
                header = new FileHeader(bytes);
            }
            catch { }//eat the exception here and just return null.
            return header;
        }

        /// <summary>
        /// Read a package from where the start of the binary data is located
        /// </summary>
        public IPackage ReadPackage(byte[] bytes, int start)
        {
            return ReadPackage(bytes, start, null);
        }

        /// <summary>
        /// Read a package from where the start of the binary data is located
        /// </summary>
        public IPackage ReadPackage(byte[] bytes, int start, IFileReadResult result)
        {
            // Check byte at start point is a valid class. If not return null;
            if (start == 0) debug = new StringBuilder();
            if (ValidateElement(bytes, null, start, null) != ElementClass.PackageElement)
            {
                debug.Append(@"Invalid Element as start: " + start + Environment.NewLine);
                return null;
            }
            // The spec version decides the header size, so it is read before the size is taken.
            var package = new Package { SpecVersion = (byte)(bytes[start + 2] % 64) };
            var headerSize = (int)package.GetHeaderSize();
            // Spec versions 1 through CURRENT_PACKAGE_SPEC are accepted. Zero or newer specs give
            // null.
            if (!IsValidPackageSpec(package.SpecVersion)) return null;
            package.CRC = Conversion.TwoByteToUShort(bytes, start);
            var length = Conversion.FourByteToUInt(bytes, start + 3);  // starts 3 bytes later
            // The declared length counts from the package start, including its header.
            if (start + length > bytes.Length)
            {
                debug.Append(@"Invalid Element as start: " + start + Environment.NewLine);
                return null;
            }
            package.Header = new PackageHeader(package.SpecVersion, bytes, start);
            package.ParentOrder = null;
            package.RawStart = (uint)start;
            package.RawLength = length;
            // This can never be true because the same check above already returned, so
            // ContainsErrors is set only by the CRC branches.
            if (start + length > bytes.Length)
            {
                debug.Append(@"Failed ZMODEM Check (S4): " + start + Environment.NewLine);
                package.ContainsErrors = true;
            }
            else if (CyclicRedundancyChecker.CalculateCrc(bytes, start + headerSize, start + (int)length - 1) == package.Header.BigCrc)
            {
                package.PassedCRC = true;
            }
            else
            {
                debug.Append(@"Failed ZMODEM Check : " + start + Environment.NewLine);
                package.ContainsErrors = true;
            }

            var pntr = start + headerSize;  // start reading children after header
            ushort parentOrder = 0;
            // parentOrder counts every element attempt, including skipped bad bytes, so it records
            // position among siblings.
            for (; pntr < start + length; parentOrder++)
            {
                var elementClass = ValidateElement(bytes, package, pntr, result);
                switch (elementClass)
                {
                    case ElementClass.PackageElement:
                        var childPackage = ReadPackage(bytes, pntr, result);  // Package type
                        if (childPackage != null)
                        {
                            pntr += (int)Conversion.FourByteToUInt(bytes, pntr + 3);
                            childPackage.ParentOrder = parentOrder;
                            package.Children.Add(childPackage);
                            if (childPackage.ContainsErrors)
                                package.ContainsErrors = true;
                        }
                        else
                        {
                            debug.Append(@"(11)" + pntr + Environment.NewLine);
                            package.ContainsErrors = true;
                            package.BadBytes.Add(pntr);   // invalid package, so skip this one byte and keep going
                            pntr++;
                        }
                        continue;
                    case ElementClass.DataPointElement:
                    case ElementClass.ExtendedElement:
                    case ElementClass.ExtendedChannelElement:
                        var dataPoint = DataPoint.DecodeBytes(bytes, package, pntr, elementClass == ElementClass.ExtendedChannelElement);
                        if (dataPoint != null)
                        {
                            pntr += (int)dataPoint.RawLength;
                            dataPoint.ParentOrder = parentOrder;
                            package.DataPoints.Add(dataPoint);
                            if (result != null)
                                result.Logs.Add($@"Found {dataPoint.DataPointType} data at {dataPoint.RawStart}");
                        }
                        else
                        {
                            debug.Append(@"(22)" + pntr + Environment.NewLine);
                            package.ContainsErrors = true;
                            package.BadBytes.Add(pntr);   // no data points optional so skip this one byte and keep going
                            pntr++;
                        }
                        continue;
                    case ElementClass.EventElement:
                        var ei = EventItem.DecodeBytes(bytes, pntr);
                        if (ei != null)
                        {
                            // The event length comes from its type byte, the same value
                            // ValidateElement used.
                            pntr += EventItem.ByteLength(bytes[pntr + 2]);
                            ei.ParentOrder = parentOrder;
                            package.Events.Add(ei);
                        }
                        else
                        {
                            debug.Append(@"(33)" + pntr + Environment.NewLine);
                            package.ContainsErrors = true;
                            package.BadBytes.Add(pntr);   // no events, so skip this one byte and keep going
                            pntr++;
                        }
                        continue;
                    default:
                        debug.Append(@"(44)" + pntr + Environment.NewLine);
                        package.ContainsErrors = true;
                        package.BadBytes.Add(pntr);   // no events, so skip this one byte and keep going
                        pntr++;
                        continue;
                }

            }
            return package;
        }

        /// <summary>
        /// Holds the same +18 and +1 rules as ValidateElement's long-length check, and both must be
        /// kept in step.
        /// </summary>
        private static void AddExtraBytesForType(DataPoint dataPoint, ElementClass classType)
        {
            // Handle an exception where the size of the element could be at least two different values
            // In this case the length of datapoint object returned is the short length
            // We need to check here to see if it was the longer length .
            if (dataPoint.DataPointType == DataPoint.DATAPOINTTYPES.DailySVAnalogChannel && classType == ElementClass.ExtendedChannelElement)
            {
                dataPoint.RawLength += 18;   // this one has a longer length by 18
            }

            if (dataPoint.DataPointType == DataPoint.DATAPOINTTYPES.DailySVDigitalChannel && classType == ElementClass.ExtendedChannelElement)
            {
                dataPoint.RawLength += 1;   // this one has a longer length by 1
            }
        }

        /// <summary>
        /// Records the channels that have sensor history (daily channel records) separately from
        /// the channels that have SV data points. Each list holds every channel once.
        /// </summary>
        internal static void RegisterChannel(DataPoint dataPoint, ICollection<byte> sensorHistoryChannels, ICollection<byte> dataPointChannels)
        {
            // all data points that correspond to a differnet type of channel will have a channel field, and all combined are listed in SVCHannel

            if (dataPoint is DailyAnalogChannel daCh && !sensorHistoryChannels.Contains(daCh.Channel))
                sensorHistoryChannels.Add(daCh.Channel);
            if (dataPoint is DailyDigitalChannel ddCh && !sensorHistoryChannels.Contains(ddCh.Channel))
                sensorHistoryChannels.Add(ddCh.Channel);
            if (dataPoint is DailySerialChannel dsCh && !sensorHistoryChannels.Contains(dsCh.Channel))
                sensorHistoryChannels.Add(dsCh.Channel);
            if (dataPoint is DailyCalculatedChannel dcCh && !sensorHistoryChannels.Contains(dcCh.Channel))
                sensorHistoryChannels.Add(dcCh.Channel);
            if (!(dataPoint is SVChannel channel))
                return;
            if (!dataPointChannels.Contains(channel.Channel))
                dataPointChannels.Add(channel.Channel);
        }

        private static bool IsValidPackageSpec(byte specVersion)
        {
            return specVersion >= 1 && specVersion <= CURRENT_PACKAGE_SPEC;
        }

        private static int[] GetStatisticalIntervalsForChannels(IPackage package)
        {
            // Indexed directly by channel number, so channels must be below 111. A channel with no
            // daily record keeps an interval of zero.
            var intervals = new int[111];
            if (package.DataPoints != null)
            {
                foreach (var dataPoint in package.DataPoints)
                {
                    if (dataPoint is DailyDigitalChannel digitalChannel)
                        intervals[digitalChannel.Channel] = digitalChannel.Rate.DataPointPeriodSec;
                    if (dataPoint is DailyAnalogChannel analogChannel)
                        intervals[analogChannel.Channel] = analogChannel.Rate.DataPointPeriodSec;
                    if (dataPoint is DailySerialChannel serialChannel)
                        intervals[serialChannel.Channel] = serialChannel.Rate.DataPointPeriodSec;
                    if (dataPoint is DailyCalculatedChannel calculatedChannel)
                        intervals[calculatedChannel.Channel] = calculatedChannel.Rate.DataPointPeriodSec;
                }
            }
            return intervals;
        }

        internal static void RoundDownTimestampsToPreviousInterval(int[] channelStatIntervals, IPackage pkg)
        {
            if (pkg.DataPoints == null)
                return;

            foreach (var dataPoint in pkg.DataPoints)
            {
                if (dataPoint is SVChannel svChannel)
                {
                    // A channel beyond the array falls back to channel 1's interval. A channel
                    // equal to Length still indexes directly, and an interval of zero leaves the
                    // time stamp as it is.
                    var interval = svChannel.Channel > channelStatIntervals.Length ? channelStatIntervals[1] : channelStatIntervals[svChannel.Channel];
                    var intervalSpan = new TimeSpan(0, 0, 0, interval);
                    // A time stamp off the interval leaves a remainder against the whole interval
                    // in ticks. For a 600 s interval 10:23:00 is off it; for a 7200 s interval
                    // 11:00:00 is too.
                    if (interval > 0 && svChannel.TimeStamp.Ticks % intervalSpan.Ticks > 0)
                    {
                        // Rounds down by that remainder. With a 600 s interval, 10:23:40 becomes
                        // 10:20:00; with 7200 s, 11:00:00 becomes 10:00:00.
                        var offset = svChannel.TimeStamp.Ticks % intervalSpan.Ticks;
                        svChannel.TimeStamp = new DateTime(svChannel.TimeStamp.Ticks - offset, svChannel.TimeStamp.Kind);
                    }
                }

                if (dataPoint is DiagnosticDataPoint diagnostic)
                {
                    // Diagnostic points are always rounded to a fixed 600 s (10 minute) interval,
                    // whatever the channel settings.
                    var diagnosticSpan = new TimeSpan(0, 0, 0, 600);
                    if (diagnostic.TimeStamp.Minute % diagnosticSpan.Minutes > 0 || diagnostic.TimeStamp.Second > 0)
                    {
                        var offset = diagnostic.TimeStamp.Ticks % new TimeSpan(0, 0, 0, 600).Ticks;
                        diagnostic.TimeStamp = new DateTime(diagnostic.TimeStamp.Ticks - offset, diagnostic.TimeStamp.Kind);
                    }
                }
            }
        }

        internal static short GetDataPointChannel(DataPoint dp)
        {
            switch (dp.DataPointType)
            {
                case DataPoint.DATAPOINTTYPES.DailySVAnalogChannel:
                    return ((DailyAnalogChannel)dp).Channel;
                case DataPoint.DATAPOINTTYPES.DailySVDigitalChannel:
                    return ((DailyDigitalChannel)dp).Channel;
                case DataPoint.DATAPOINTTYPES.DailySerialChannel:
                    return ((DailySerialChannel)dp).Channel;
                case DataPoint.DATAPOINTTYPES.SVAnemometer:
                    return ((AnemometerDataPoint)dp).Channel;
                case DataPoint.DATAPOINTTYPES.SVGeneric:
                    return ((GenericDataPoint)dp).Channel;
                case DataPoint.DATAPOINTTYPES.SVSimple:
                    return ((SimpleDataPoint)dp).Channel;
                case DataPoint.DATAPOINTTYPES.SVTotalizer:
                    return ((TotalizerDataPoint)dp).Channel;
                case DataPoint.DATAPOINTTYPES.SVSerialTotalizer:
                    return ((SerialTotalizerDataPoint)dp).Channel;
                case DataPoint.DATAPOINTTYPES.SVVane:
                    return ((VaneDataPoint)dp).Channel;
                default:
                    // Zero means there is no channel, and duplicate messages then use the type
                    // name instead.
                    return 0;
            }
        }

        internal ElementClass ValidateElement(byte[] bytes, IPackage package, int start, IFileReadResult result = null)
        {
            try
            {
                // Eight bytes is the smallest prefix checked before any element decoding.
                if (start + 8 > bytes.Length)
                {
                    return ElementClass.InvalidElement;
                }

                var crc = Conversion.TwoByteToUShort(bytes, start);
                // The top 2 bits give the class (0 to 3), and the low 6 bits give the type or
                // spec.
                var type = (ElementClass)(bytes[start + 2] / 64);
                switch (type)
                {
                    case ElementClass.PackageElement:
                        // Check for length
                        var headerLength = (bytes[start + 2] % 64) == 1 ? 28 : 30;  // from start
                        if (start + headerLength > bytes.Length)
                        {
                            return ElementClass.InvalidElement;
                        }
                        // The element CRC covers everything after the two CRC bytes, through the
                        // element's last byte.
                        var checkCrc = CyclicRedundancyChecker.CalculateCrc(bytes, start + 2, start + headerLength - 1);
                        if (checkCrc != crc)
                        {
                            if (result != null)
                                result.Logs.Add($@"Possible data start a byte {start} but ZMODEM check failed for length {headerLength} of bytes");
                            return ElementClass.InvalidElement;
                        }
                        return ElementClass.PackageElement;
                    case ElementClass.DataPointElement:
                        // Data points and events need an enclosing package to know their length.
                        if (package == null) return ElementClass.InvalidElement;  // program error
                        var length = DataPoint.ByteLength((DataPoint.DATAPOINTTYPES)(byte)(bytes[start + 2] % 64), package);
                        if (start + length > bytes.Length || length == 0) return ElementClass.InvalidElement;  // can't have zero length
                        checkCrc = CyclicRedundancyChecker.CalculateCrc(bytes, start + 2, start + length - 1);
                        if (checkCrc != crc)
                        {
                            if (result != null)
                                result.Logs.Add($@"Possible data point start a byte {start} but ZMODEM check failed for length {length} of bytes");
                            return ElementClass.InvalidElement;
                        }
                        return ElementClass.DataPointElement;
                    case ElementClass.EventElement:
                        if (package == null) return ElementClass.InvalidElement;  // program error
                        length = EventItem.ByteLength(bytes[start + 2]);
                        if (start + length > bytes.Length || length == 0) return ElementClass.InvalidElement;  // can't have zero length
                        checkCrc = CyclicRedundancyChecker.CalculateCrc(bytes, start + 2, start + length - 1);
                        if (checkCrc != crc)
                        {
                            if (result != null)
                                result.Logs.Add($@"Possible event item start at byte {start} but ZMODEM check failed for length {length} of bytes");
                            return ElementClass.InvalidElement;
                        }
                        return ElementClass.EventElement;
                    case ElementClass.ExtendedElement:
                        if (package == null) return ElementClass.InvalidElement;  // program error
                        var dataPointType = (DataPoint.DATAPOINTTYPES)(byte)((bytes[start + 2] % 64) + DailyDataOffset);
                        length = DataPoint.ByteLength(dataPointType, package);
                        if (start + length > bytes.Length || length == 0) return ElementClass.InvalidElement;  // can't have zero length

                        // These two daily types come in two sizes. The long form is tried first
                        // and gives ExtendedChannelElement, and then the short form is tried.
                        if (dataPointType == DataPoint.DATAPOINTTYPES.DailySVAnalogChannel ||
                            dataPointType == DataPoint.DATAPOINTTYPES.DailySVDigitalChannel)
                        {
                            // Could be one of two values. Check for both
                            var length2 = length;
                            if (dataPointType == DataPoint.DATAPOINTTYPES.DailySVAnalogChannel)
                            {
                                length2 += 18;
                            }
                            else
                            {
                                length2 += 1;
                            }
                            if (start + length2 <= bytes.Length && CyclicRedundancyChecker.CalculateCrc(bytes, start + 2, start + length2 - 1) == crc)
                            {
                                return ElementClass.ExtendedChannelElement;
                            }

                            if (result != null)
                            {
                                result.Logs.Add($@"Possible Extended data point (4A) start a byte {start} but ZMODEM check failed for length {length} or {length2} of bytes");
                            }

                            // Try short length
                            if (CyclicRedundancyChecker.CalculateCrc(bytes, start + 2, start + length - 1) == crc)
                            {
                                if (result != null)
                                {
                                    result.Logs.Add("(Recovered from this error condition)");
                                }
                                return ElementClass.ExtendedElement;
                            }
                            return ElementClass.InvalidElement;
                        }

                        checkCrc = CyclicRedundancyChecker.CalculateCrc(bytes, start + 2, start + length - 1);
                        if (checkCrc != crc)
                        {
                            if (result != null)
                                result.Logs.Add($@"Possible Extended data point (4B) start a byte {start} but ZMODEM check failed for length {length} of bytes");
                            return ElementClass.InvalidElement;
                        }
                        return ElementClass.ExtendedElement;
                    default:
                        return ElementClass.InvalidElement;
                }
            }
            catch
            {
                return ElementClass.InvalidElement;
            }
        }

        private static bool TryAlternativeLength(byte[] bytes, int start, ushort crc, int length, DataPoint.DATAPOINTTYPES dataPointType)
        {
            var color = false;
            if (dataPointType == DataPoint.DATAPOINTTYPES.DailySVAnalogChannel || dataPointType == DataPoint.DATAPOINTTYPES.DailySVDigitalChannel)
            {
                // Could be one of two values. Check for both
                var length2 = length;
                if (dataPointType == DataPoint.DATAPOINTTYPES.DailySVAnalogChannel)
                {
                    length2 += 18;
                }
                else
                {
                    length2 += 1;
                }
                if (CyclicRedundancyChecker.CalculateCrc(bytes, start + 2, start + length2 - 1) == crc)
                {
                    color = true;
                }

            }
            return color;
        }
        //An RLD Package is Unique due to the crc/datalength, type, and spec# combination
        //CRC Type Spec DataLength DataLength DataLength DataLength

        internal static List<DuplicateDataPointMessage> RemoveDuplicateDataPoints(IPackage package)
        {
            var messages = new List<DuplicateDataPointMessage>();
            // The list is built twice, once for the messages and once for removal, so it must give
            // the same points both times.
            var duplicatePoints = BuildDuplicatePointList(package);
            foreach (var dataPoint in BuildDuplicatePointList(package))
            {
                // Points without a channel are labelled by their type name.
                if (GetDataPointChannel(dataPoint) <= 0)
                    messages.Add(new DuplicateDataPointMessage(dataPoint.TimeStamp, dataPoint.DataPointType.ToString().Replace(@"DailyChannel", string.Empty)));
                else
                    messages.Add(new DuplicateDataPointMessage(dataPoint.TimeStamp, @"Channel " + GetDataPointChannel(dataPoint)));
            }

            if (duplicatePoints.Count > 0)
            {
                foreach (var badPoint in duplicatePoints)
                {
                    package.DataPoints.Remove(badPoint);
                }
            }

            return messages;
        }

        /// <summary>
        /// The points that repeat an earlier point of the same type, channel and time stamp; the
        /// first of each stays in the package.
        /// </summary>
        internal static List<DataPoint> BuildDuplicatePointList(IPackage package)
        {
            var seen = new HashSet<Tuple<DataPoint.DATAPOINTTYPES, short, DateTime>>();
            var duplicates = new List<DataPoint>();
            foreach (var dataPoint in package.DataPoints)
            {
                if (!seen.Add(Tuple.Create(dataPoint.DataPointType, GetDataPointChannel(dataPoint), dataPoint.TimeStamp)))
                    duplicates.Add(dataPoint);
            }
            return duplicates;
        }

        internal static bool AllDataPointTimestampsInRangeForHeader(IFileReadResult fileReadResult)
        {
            return fileReadResult.RootPackage.DataPoints
                .Where(dp => IsDataPointTypeValidatedForTime(dp.GetType()))
                .All(dp => dp.TimeStamp <= fileReadResult.Header.LoggerTime);
        }

        internal static bool IsDataPointTypeValidatedForTime(Type type)
        {
            // Remote communication points are left out of the timestamp range check.
            return type != typeof(RemoteCommunicationDataPoint); // date time portion is likely corrupt in this case
        }

    }
}
