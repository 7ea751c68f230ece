/*
 * Sends commands to a logger and its iPack modem, and turns the replies into domain objects. Each
 * request becomes a command number, route and byte payload, which goes to a send delegate given at
 * construction; the delegate returns the reply flit. Most public members follow one pattern: build
 * a request object, send it, decode the reply into that object's payload, then map the payload to
 * a result type. Decode failures are reported through GeneralErrorEvent before a
 * BadPayloadException is thrown. On top of this sit package download under a renewable lock,
 * resumable firmware file upload with status polling, event log readout, channel rate
 * normalization and a challenge-response session handshake. A single lock object serializes sends,
 * and a volatile cancel flag lets another thread stop the long-running loops.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.Connecting;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Crypt;
using Belmeto.PortalStrings;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    internal partial class GPPITransport : IPackCommands
    {
        /// <summary>
        /// Raised by RaiseStatusMessage. It carries decode-failure notices and also the warnings
        /// ApplyDataLoggingDefaults raises when it rewrites a rate, so subscribers see more than
        /// hard errors.
        /// </summary>
        public event EventHandler<string> GeneralErrorEvent;
        /// <summary>
        /// Raised by ReadPreparedFile after each block it copies and once more at the end. Each
        /// event carries the package index, total length, bytes so far and elapsed milliseconds.
        /// </summary>
        public event EventHandler<FileDownloadProgressEventArgs> FileDownloadProgressChanged;
        /// <summary>
        /// Percentage progress shared by package reads, firmware uploads and file system
        /// formatting; it is raised through OnPercentChanged.
        /// </summary>
        public event EventHandler<byte> FirmwareUpdateProgressUpdated;
        /// <summary>
        /// Set by Cancel from any thread. The loops in ReadPreparedFile, CreateFirmwareFile and
        /// FormatFwFileSystem check it, clear it and throw UserCancelledException, so one Cancel
        /// stops one operation. volatile makes each check see the latest write without taking a
        /// lock.
        /// </summary>
        private volatile bool _cancel;
        /// <summary>
        /// Largest transfer unit per request. ReadPreparedFile rounds it down to a multiple of 8,
        /// and CreateFirmwareFile grows its chunk size up to it.
        /// </summary>
        private readonly ushort _blockSize;
        /// <summary>
        /// Performs the actual exchange: it takes command, route and payload and returns the flit
        /// that callers decode as the reply. It is invoked only while _tunnelClientLock is held.
        /// </summary>
        private readonly Func<ushort, RouteFlag, byte[], GPPIFlit> _sendFlitDelegate;
        /// <summary>
        /// The same exchange, aimed at a given site connector; only SendCommandToSite calls it.
        /// </summary>
        private readonly Func<ushort, RouteFlag, byte[], ISiteConnector, GPPIFlit> _sendFlitDelegateWithSiteConnector;

        /// <summary>
        /// Read by SetSiteDescriptor after ResetSiteConnector has run. In this class that reset
        /// clears it, so a non-null value only matters when a derived class overrides the reset.
        /// </summary>
        public ISiteConnector SiteConnector { get; set; }

        /// <summary>
        /// Passed by GetEquipmentInfo to XTEA.DecryptTea, which decrypts the equipment info reply
        /// in place before it is decoded.
        /// </summary>
        internal static readonly uint[] Key = { 0x00000000u, 0x00000000u, 0x00000000u, 0x00000000u };
        /// <summary>
        /// Held for the whole of each delegate call. Commands sent from different threads therefore
        /// go out and return one exchange at a time, such as lock renewals from
        /// DownloadPackageAsync while block reads run on the thread pool.
        /// </summary>
        private readonly object _tunnelClientLock = new object();

        /// <summary>
        /// Leaves the block size at 0 and both send delegates null. Any member that sends a command
        /// needs an instance built with the other constructor.
        /// </summary>
        public GPPITransport()
        {
        }

        public GPPITransport(ushort blockSize, Func<ushort, RouteFlag, byte[], GPPIFlit> sendFlitMethod, Func<ushort, RouteFlag, byte[], ISiteConnector, GPPIFlit> sendFlitMethodWithSiteConnector)
        {
            _blockSize = blockSize;
            _sendFlitDelegate = sendFlitMethod;
            _sendFlitDelegateWithSiteConnector = sendFlitMethodWithSiteConnector;
        }

        protected ushort GetBlockSize()
        {
            return _blockSize;
        }

        /// <summary>
        /// Sends a payload-less command and returns the flit the send delegate hands back, which
        /// callers treat as the device's reply.
        /// </summary>
        public GPPIFlit BuildFlit(ushort command, RouteFlag route)
        {
            return BuildFlitWithPayload(command, route, null);
        }

        /// <summary>
        /// Legacy-command overload of the same payload-less send; it casts the enum to its ushort
        /// command number.
        /// </summary>
        internal GPPIFlit SendCommand(Constants.FlitCommands.LegacyCommand command, RouteFlag route)
        {
            return BuildFlitWithPayload((ushort)command, route, null);
        }

        public GPPIFlit SendCommandWithPayload(Constants.FlitCommands.LegacyCommand command, RouteFlag route, byte[] payload)
        {
            return BuildFlitWithPayload((ushort)command, route, payload);
        }

        /// <summary>
        /// The common send path: every send in this class ends here, except SendCommandToSite. The
        /// lock keeps one exchange from overlapping another on the shared link.
        /// </summary>
        public GPPIFlit BuildFlitWithPayload(ushort command, RouteFlag route, byte[] payload)
        {
            lock (_tunnelClientLock)
            {
                return _sendFlitDelegate(command, route, payload);
            }
        }

        /// <summary>
        /// Works like BuildFlitWithPayload but uses the site-connector delegate. It takes the same
        /// lock, so site sends and ordinary sends never overlap.
        /// </summary>
        internal GPPIFlit SendCommandToSite(Constants.FlitCommands.LegacyCommand command, RouteFlag route, byte[] payload, ISiteConnector siteConnector)
        {
            lock (_tunnelClientLock)
            {
                return _sendFlitDelegateWithSiteConnector((ushort)command, route, payload, siteConnector);
            }
        }

        /// <summary>
        /// Only requests cancellation; nothing stops until a running loop next checks the flag. A
        /// request made while no loop runs stays pending and aborts the next loop that checks it.
        /// </summary>
        public void Cancel()
        {
            _cancel = true;
        }

        /// <summary>
        /// Discards a pending cancel request, for example before a new transfer so that a stale
        /// Cancel does not abort it.
        /// </summary>
        public void ClearCancel()
        {
            _cancel = false;
        }

        /// <summary>
        /// Asks the logger to prepare package pkg_index in the given format for block reading.
        /// DownloadPackageAsync uses the mapped result's Length to decide between not-found and
        /// reading.
        /// </summary>
        public PackageReturn PreparePackageFile(uint pkg_index, PackageFileFormat packageFormat)
        {
            // Request layout: bytes 0 to 3 hold the package index as produced by
            // Conversion.UIntToBytes, and byte 4 holds the format code.
            var requestPayload = new byte[5];
            Conversion.UIntToBytes(pkg_index).CopyTo(requestPayload, 0);
            requestPayload[4] = (byte)packageFormat;
            var requestObject = new PackageReadRequest();
            var com = SendCommandWithPayload(requestObject.GetCommand(), requestObject.GetRoute(), requestPayload);
            try
            {
                // Decode errors are reported through GeneralErrorEvent and rethrown as
                // BadPayloadException, with the original as inner exception. Errors from the send
                // itself are not caught here and propagate unchanged.
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), com);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192458756),
                    (ushort)requestObject.GetCommand(), e);
            }

            return new PackageReturnMapper().ToPackageReturn(requestObject.GetPayload());
        }

        internal void RaiseStatusMessage(string error)
        {
            GeneralErrorEvent?.Invoke(this, error);
        }

        /// <summary>
        /// Downloads one package end to end and returns the bytes, an error text and a result code.
        /// returningValue is advanced before each stage, so a caught exception leaves
        /// ErrorGettingLock, ErrorPreparingPackage or ErrorReadingPackage naming the stage that
        /// failed, with message and stack trace in the text. Cancellation is the only exception
        /// that escapes. Bytes are returned only when the read task ran to completion; otherwise
        /// the array is empty.
        /// </summary>
        public async Task<Tuple<byte[], string, DownloadPackageResult>> DownloadPackageAsync(uint pkg_index)
        {
            var returningValue = DownloadPackageResult.ErrorGettingLock;
            var returningErrorString = string.Empty;
            Task<byte[]> readingPackage = null;
            uint lockValue = 0;
            bool lockSupported = false;
            Stopwatch timer = null;
            try
            {
                // The lock name joins the upper-cased machine and user names with a resource
                // separator. GetPackageFileLock cuts names longer than 20 characters.
                string processingLockName = string.Concat(Environment.MachineName.ToUpper(),
                    ResourceStrings.GetString(192458849), Environment.UserName.ToUpper());
                var processingLock = GetPackageFileLock(processingLockName);
                lockValue = processingLock.Lock;
                lockSupported = processingLock.IsLockingSupported;
                // Success is false when the logger answered with lock value 0 or the lock request
                // failed. The caller then gets CurrentlyLocked and no bytes, and the finally block
                // still runs on this early return.
                if (!processingLock.Success)
                {
                    returningValue = DownloadPackageResult.CurrentlyLocked;
                    return Tuple.Create(new byte[0], returningErrorString, returningValue);
                }

                returningValue = DownloadPackageResult.ErrorPreparingPackage;
                var getResult = PreparePackageFile(pkg_index, PackageFileFormat.GoldenWord);
                // A prepared length of 0 is taken to mean the package does not exist.
                if (getResult.Length == 0)
                {
                    returningValue = DownloadPackageResult.PackageNotFound;
                    return Tuple.Create(new byte[0], returningErrorString, returningValue);
                }

                returningValue = DownloadPackageResult.ErrorReadingPackage;
                // The blocking block reads run on a thread pool thread, so this method stays free
                // to keep the lock alive while they proceed.
                readingPackage = Task.Run(() => ReadPreparedFile(pkg_index, getResult.Length));
                timer = new Stopwatch();
                timer.Start();
                // Polls every 25 ms until the read finishes. When locking is supported, it renews
                // the lock once more than 60 s have passed and restarts the timer. Renewals share
                // the send lock with the block reads, so they slot in between blocks rather than
                // inside one.
                do
                {
                    if (lockSupported && timer.ElapsedMilliseconds > 60000)
                    {
                        RenewPackageFileLock(lockValue);
                        timer.Restart();
                    }

                    await Task.Delay(25);
                } while (!readingPackage.IsCompleted);

                // Awaiting the finished task rethrows any exception from ReadPreparedFile, such as
                // UserCancelledException or BadPayloadException, into the catch blocks below.
                await readingPackage;

                returningValue = DownloadPackageResult.Success;
                // A read that completed without lock support is reported as LockUnsupported
                // instead of Success; the bytes are still returned.
                if (!lockSupported)
                {
                    returningValue = DownloadPackageResult.LockUnsupported;
                }

                timer = null;
            }
            catch (UserCancelledException)
            {
                // Rethrown as is so the caller sees the cancellation; the finally block still
                // releases the lock first.
                throw;
            }
            catch (Exception e)
            {
                returningErrorString = string.Concat(e.Message, ResourceStrings.GetString(192458857), e.StackTrace);
            }
            finally
            {
                // The release runs on every exit path, including early returns and cancellation,
                // but only when the logger accepted the lock command. ReleasePackageFileLock
                // swallows its own failures, so this cannot replace an exception already in
                // flight.
                if (lockSupported)
                {
                    ReleasePackageFileLock(lockValue);
                }
            }

            return Tuple.Create(
                readingPackage != null && readingPackage.Status == TaskStatus.RanToCompletion
                    ? readingPackage.Result
                    : new byte[0],
                returningErrorString, returningValue);
        }

        /// <summary>
        /// Reads length bytes of the prepared package block by block through ReadBlock and
        /// assembles them. Request sizes stay multiples of 8: the block size is rounded down (1003
        /// becomes 1000) and a short final request is rounded up, yet only the missing bytes are
        /// copied. With length 2013 and block 1000 the requests are 1000, 1000 and 16, and 13 bytes
        /// of the last are kept. A length of 0 skips the loop and returns an empty array after one
        /// progress event.
        /// </summary>
        public byte[] ReadPreparedFile(uint pkg_index, uint length)
        {
            ushort blockSize = GetBlockSize();
            if (blockSize % 8 != 0)
            {
                blockSize = (ushort)(blockSize / 8 * 8);
            }

            var response = new byte[length];
            uint bytesSoFar = 0;
            ushort numberBytesRequested = blockSize;
            var startTime = DateTime.Now;
            while (bytesSoFar < length)
            {
                // Checked before each block. The flag is cleared before the throw so the next
                // operation starts clean.
                if (_cancel)
                {
                    _cancel = false;
                    throw new UserCancelledException();
                }

                if (length > 0)
                {
                    // Percent of bytes already copied; for example, 1000 of 2013 gives 49.
                    OnPercentChanged((byte)(bytesSoFar * 100 / length));
                }

                // Only the final short block enters here, and the loop ends after that block.
                if (length - bytesSoFar < blockSize)
                {
                    numberBytesRequested = (ushort)(length - bytesSoFar);
                    if (numberBytesRequested % 8 != 0)
                    {
                        // Rounds up to the next multiple of 8: 13 becomes 16, while 16 stays 16
                        // because the condition is false.
                        numberBytesRequested = (ushort)(numberBytesRequested / 8 * 8 + 8);
                    }
                }

                // Never copies past length, even when the device returned the full rounded-up
                // size.
                uint bytesToCopy = Math.Min(numberBytesRequested, length - bytesSoFar);
                // The request offset is bytesSoFar, so each block starts where the previously
                // copied bytes end.
                Array.Copy(ReadBlock(new BlockReadRequest(bytesSoFar, numberBytesRequested)), 0,
                    response, bytesSoFar, bytesToCopy);
                bytesSoFar += bytesToCopy;
                OnDownloadProgress(new FileDownloadProgressEventArgs((int)pkg_index, (int)length, (int)bytesSoFar, DateTime.Now.Subtract(startTime).TotalMilliseconds));
            }
            OnDownloadProgress(new FileDownloadProgressEventArgs((int)pkg_index, (int)length, (int)bytesSoFar, DateTime.Now.Subtract(startTime).TotalMilliseconds));
            return response;
        }

        /// <summary>
        /// Sends one block read and requires the reply to carry exactly the requested data size.
        /// Any other length is reported and thrown as BadPayloadException naming the actual length.
        /// </summary>
        internal byte[] ReadBlock(BlockReadRequest args)
        {
            var packageValue = new BlockReadResponse();
            var com = SendCommandWithPayload(packageValue.GetCommand(), packageValue.GetRoute(),
                args.EncodeToBytes());
            if (com.Payload.Length == args.GetDataSize())
            {
                return com.Payload;
            }

            RaiseStatusMessage($"{ResourceStrings.GetString(192460739)}{com.Payload.Length}");
            throw new BadPayloadException(
                $"{ResourceStrings.GetString(192460739)}{com.Payload.Length}",
                (ushort)packageValue.GetCommand());
        }

        /// <summary>
        /// Requests a summary of packages stored between two dates. Equal dates are accepted; a
        /// start after the end throws ArgumentException before anything is sent.
        /// </summary>
        public PackageRangeSummary GetPackageRangeSummary(DateTime start_date, DateTime end_date)
        {
            if (DateTime.Compare(start_date, end_date) > 0)
                throw new ArgumentException(ResourceStrings.GetString(192460766));

            // Two 4-byte dates: the start at offset 0 and the end at offset 4.
            var requestPayload = new byte[8];
            Conversion.DateToBytes(start_date).CopyTo(requestPayload, 0);
            Conversion.DateToBytes(end_date).CopyTo(requestPayload, 4);
            GPPIFlit com;
            var communicationObject = new PackageRangeSummaryRequest();
            com = SendCommandWithPayload(communicationObject.GetCommand(), communicationObject.GetRoute(),
                requestPayload);
            try
            {
                communicationObject.GetPayload().DecodeFlit(communicationObject.GetCommand(), com);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460697),
                    (ushort)communicationObject.GetCommand(), e);
            }

            return new PackageRangeSummaryMapper().ToPackageRangeSummary(communicationObject.GetPayload());
        }

        /// <summary>
        /// Payload-less request; decode failures are wrapped like the others, and the mapping to
        /// PackageDataSummary runs outside the try.
        /// </summary>
        public PackageDataSummary GetDataSummaryInfo()
        {
            var communicationObject = new DataSummaryRequest();
            var communicationFlitObject = SendCommand(communicationObject.GetCommand(),
                communicationObject.GetRoute());
            try
            {
                communicationObject.GetPayload().DecodeFlit(communicationObject.GetCommand(), communicationFlitObject);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460620),
                    (ushort)communicationObject.GetCommand(), e);
            }

            return new PackageDataSummaryMapper().MapPackageDataSummary(communicationObject.GetPayload());
        }

        /// <summary>
        /// Sends a user message as 82 bytes: the type in byte 0, a zero in byte 1, then the text
        /// from offset 2. The text has trailing whitespace trimmed and is packed by
        /// Conversion.StrToBytesNull into 80 bytes. Send failures are swallowed, so the caller gets
        /// no sign of a failed delivery. Conversion errors happen before the try and still
        /// propagate.
        /// </summary>
        public void SendUserMessage(UserMessageType user_msg_type, string user_msg)
        {
            var user_msg_arr = new byte[82];
            user_msg_arr[0] = (byte)user_msg_type;
            user_msg_arr[1] = 0;
            Conversion.StrToBytesNull(user_msg.TrimEnd(), 80).CopyTo(user_msg_arr, 2);
            try
            {
                BuildFlitWithPayload(Constants.FlitCommands.SET_USER_MESSAGE, RouteFlag.LOGGER, user_msg_arr);
            }
            catch (Exception)
            {
            }
        }

        public void ClosePackage()
        {
            BuildFlit(Constants.FlitCommands.CLOSE_OPEN_PACKAGE, RouteFlag.LOGGER);
        }

        public void MarkPackage(uint pkg_index, PackageDataStream stream)
        {
            // The four index bytes are followed by the stream byte, giving a 5-byte payload.
            var requestPayload = Conversion.UIntToBytes(pkg_index);
            var arr = new byte[]
                {requestPayload[0], requestPayload[1], requestPayload[2], requestPayload[3], (byte)stream};
            BuildFlitWithPayload(Constants.FlitCommands.MARK_PACKAGE_SENT, RouteFlag.LOGGER, arr);
        }

        /// <summary>
        /// Marks all packages sent for four stream codes in the order 3, 1, 0, 2, pausing 500 ms
        /// after each send. The calling thread is blocked for at least two seconds.
        /// </summary>
        public void MarkAllPackagesAllStreams()
        {
            BuildFlitWithPayload(Constants.FlitCommands.MARK_ALL_PACKAGES_SENT, RouteFlag.LOGGER, new[] {(byte)0x03});
            Thread.Sleep(500);
            BuildFlitWithPayload(Constants.FlitCommands.MARK_ALL_PACKAGES_SENT, RouteFlag.LOGGER, new[] {(byte)0x01});
            Thread.Sleep(500);
            BuildFlitWithPayload(Constants.FlitCommands.MARK_ALL_PACKAGES_SENT, RouteFlag.LOGGER, new[] {(byte)0x00});
            Thread.Sleep(500);
            BuildFlitWithPayload(Constants.FlitCommands.MARK_ALL_PACKAGES_SENT, RouteFlag.LOGGER, new[] {(byte)0x02});
            Thread.Sleep(500);
        }

        public void MarkAllPackages(PackageDataStream stream)
        {
            var arr = new[] {(byte)stream};
            BuildFlitWithPayload(Constants.FlitCommands.MARK_ALL_PACKAGES_SENT, RouteFlag.LOGGER, arr);
        }

        /// <summary>
        /// Site info request decoded and mapped to CardStatus; decode failures are reported and
        /// wrapped, while mapping errors propagate as thrown.
        /// </summary>
        public CardStatus GetCardStatus()
        {
            var communicationObject = new SiteInfoCommand();
            var returningStatus = new CardStatusMapper();
            var communicationFlitObject = SendCommand(communicationObject.GetCommand(),
                communicationObject.GetRoute());
            try
            {
                communicationObject.GetPayload().DecodeFlit(communicationObject.GetCommand(), communicationFlitObject);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460546),
                    (ushort)communicationObject.GetCommand(), e);
            }

            return returningStatus.ToCardStatus(communicationObject.GetPayload());
        }

        /// <summary>
        /// Reads the modem identifier as a null-terminated string. A send failure whose inner
        /// SymComException carries error 10045 becomes ModemCommandTimeoutException. Other send
        /// failures are rethrown unchanged and keep their stack trace.
        /// </summary>
        public string GPackGetModemId()
        {
            GPPIFlit com;
            try
            {
                com = BuildFlit(Constants.FlitCommands.GPACK_GET_MODEM_IDENT, RouteFlag.IPACK);
            }
            catch (SendFailedException ex)
            {
                var inner = ex.InnerException as SymComException;
                if (inner != null)
                {
                    if (inner.Error.Equals(10045u))
                        throw new ModemCommandTimeoutException();
                }

                throw;
            }

            string version;
            try
            {
                version = Conversion.BytesNullToStr(com.Payload);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460569), Constants.FlitCommands.GPACK_GET_MODEM_IDENT, e);
            }

            return version;
        }

        /// <summary>
        /// The first reply byte is cast directly to ModemTypes. An empty reply raises an index
        /// exception, which is caught and rethrown as BadPayloadException.
        /// </summary>
        public ModemTypes GPackSymCheckId()
        {
            var com = BuildFlit(Constants.FlitCommands.SYM_CHECK_ID, RouteFlag.IPACK);
            try
            {
                return (ModemTypes)com.Payload[0];
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460592), Constants.FlitCommands.SYM_CHECK_ID, e);
            }
        }

        /// <summary>
        /// Returns the first reply byte as is; an empty reply ends as BadPayloadException, as in
        /// GPackSymCheckId.
        /// </summary>
        public byte GPackGetModemAntennaStrength()
        {
            var com = BuildFlit(Constants.FlitCommands.GPACK_GET_MODEM_ANT_STRENGTH, RouteFlag.IPACK);
            try
            {
                return com.Payload[0];
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460497), Constants.FlitCommands.GPACK_GET_MODEM_ANT_STRENGTH, e);
            }
        }

        /// <summary>
        /// Stores a firmware file on the logger and returns Success, MemoryFull or Error. The
        /// header is checked locally, then sent through StartStoreFirmwareFile to open the file.
        /// Status Ok means the file is already stored; FileOpened gives the offset to resume from.
        /// The remaining bytes go up in growing chunks, and the header is sent again to poll until
        /// the logger reports Ok.
        /// </summary>
        public FwStoreResult CreateFirmwareFile(FirmwareFile fileToSend)
        {
            const ushort payloadSize = 1500;
            var blockSize = GetBlockSize();
            byte[] allBytes = fileToSend.AllBytes;
            if (fileToSend.FileFormatNumber != 1 && fileToSend.FileFormatNumber != 2)
            {
                throw new FormatException($"{ResourceStrings.GetString(192460522)}{fileToSend.FileFormatNumber}");
            }
            // The CRC is computed over bytes 0 to 28 of the file and must equal the file's
            // CyclicRedundancyCheck. A mismatch stops the method before the logger is contacted.
            if (CyclicRedundancyChecker.CalculateCrc(allBytes, 0, 29) != fileToSend.CyclicRedundancyCheck)
            {
                throw new Exception(ResourceStrings.GetString(192460454));
            }

            // Sending the header both opens the file and reports its state; the same call is
            // repeated later to learn whether the completed file was accepted.
            var openStatus = StartStoreFirmwareFile(fileToSend);

            var timeout = DateTime.Now.AddSeconds(10);

            // While another open is in progress, the header is resent every 50 ms for up to 10 s,
            // and one extra attempt follows after the deadline.
            while (openStatus != null && openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusFileAlreadyOpened && DateTime.Now < timeout)
            {
                Thread.Sleep(50);
                openStatus = StartStoreFirmwareFile(fileToSend);
            }

            if (openStatus != null && openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusFileAlreadyOpened)
            {
                Thread.Sleep(50);
                openStatus = StartStoreFirmwareFile(fileToSend);
            }

            if (openStatus != null && openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusFull)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192460375));
                return FwStoreResult.MemoryFull;
            }

            if (openStatus != null && openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusOk)
            {
                //File already there.
                return FwStoreResult.Success;
            }

            // Any status other than FileOpened at this point is reported with its value and thrown
            // as BadPayloadException for command 182.
            if (openStatus != null && (openStatus.Status != FirmwareFileLoadOrOpenStatus.StatusOptions.StatusFileOpened))
            {
                RaiseStatusMessage($"{ResourceStrings.GetString(192460413)}{openStatus.Status}");
                throw new BadPayloadException(ResourceStrings.GetString(192460312), (ushort)182);
            }

            //Verify that the logger didn't do something unexpected by opening a file of longer length than the one sent.
            if (openStatus != null && openStatus.OffsetIfOpen > allBytes.Length)
            {
                RaiseStatusMessage($"{ResourceStrings.GetString(192460346)}{openStatus.OffsetIfOpen}");
                throw new BadPayloadException(ResourceStrings.GetString(192460312), (ushort)182);
            }

            if (openStatus != null)
            {
                // Upload resumes from the offset the logger reports, so a partly stored file is
                // continued rather than restarted.
                uint numberBytesSent = openStatus.OffsetIfOpen;
                // Chunks start at 100 bytes, or at blockSize if that is smaller. They grow by 20%
                // after each send until they would pass blockSize or 1500, and then stay at
                // blockSize. With blockSize 512 the sizes are 100, 120, 144, 172, 206, 247, 296,
                // 355, 426, 511, then 512.
                ushort bytesToSend = Math.Min((ushort)100, blockSize);
                //Begin progress bar.
                OnPercentChanged(0);
                while (numberBytesSent < allBytes.Length)
                {
                    if (_cancel)
                    {
                        _cancel = false;
                        throw new UserCancelledException();
                    }

                    OnPercentChanged((byte)((numberBytesSent * 100) / allBytes.Length));
                    var packet = new Packet();
                    // The packet id carries the byte offset of this chunk within the file.
                    packet.SetId(numberBytesSent);
                    // The last chunk is cut to the bytes that remain. numberBytesSent still
                    // advances by the full chunk size, which ends the loop.
                    packet.SetPayload(new byte[Math.Min(allBytes.Length - numberBytesSent, (long)bytesToSend)]);
                    var msg = new LoggerStatusRequest();
                    msg.SetPayload(packet);
                    Array.Copy(allBytes, numberBytesSent, msg.GetPayload().GetPayload(), 0,
                        msg.GetPayload().GetPayload().Length);

                    // The reply is not inspected; send failures propagate out of the method.
                    SendCommandWithPayload(msg.GetCommand(), msg.GetRoute(), msg.GetPayload().ToBytes());
                    numberBytesSent += bytesToSend;
                    if (bytesToSend != blockSize)
                    {
                        bytesToSend = (ushort)(bytesToSend * 1.2);
                        if (bytesToSend > blockSize || bytesToSend > payloadSize)
                        {
                            bytesToSend = blockSize;
                        }
                    }
                }

                //End progress bar.
                OnPercentChanged(100);
            }

            // After the upload, the header is sent again to ask whether the logger has finished
            // storing the file.
            openStatus = StartStoreFirmwareFile(fileToSend);
            timeout = DateTime.Now.AddSeconds(10);
            // Keeps polling every 50 ms for up to 10 s while the logger shows the file still open
            // at full length or another open in progress. Cancellation is checked after each try,
            // and one more try follows the deadline.
            while (openStatus != null &&
                   (((openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusFileOpened) &&
                     (openStatus.OffsetIfOpen == allBytes.Length)) ||
                    (openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusFileAlreadyOpened)) &&
                   DateTime.Now < timeout)
            {
                Thread.Sleep(50);
                openStatus = StartStoreFirmwareFile(fileToSend);
                if (_cancel)
                {
                    _cancel = false;
                    throw new UserCancelledException();
                }
            }

            if (openStatus != null &&
                (((openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusFileOpened) &&
                  (openStatus.OffsetIfOpen == allBytes.Length)) ||
                 (openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusFileAlreadyOpened)))
            {
                Thread.Sleep(50);
                openStatus = StartStoreFirmwareFile(fileToSend);
                if (_cancel)
                {
                    _cancel = false;
                    throw new UserCancelledException();
                }
            }

            // Only Ok counts as stored. Any other final status, or a null status, is reported and
            // returned as Error.
            if (openStatus != null && (openStatus.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.StatusOk))
            {
                return FwStoreResult.Success;
            }

            RaiseStatusMessage(ResourceStrings.GetString(192460246));
            return FwStoreResult.Error;
        }

        /// <summary>
        /// Sends the header bytes from GetFileHeaderBytesFunc(true) and maps the decoded reply to a
        /// status that includes OffsetIfOpen. The same request opens, resumes and confirms a
        /// firmware file.
        /// </summary>
        public FirmwareFileLoadOrOpenStatus StartStoreFirmwareFile(FirmwareFile fileToSend)
        {
            var headerBytes = fileToSend.GetFileHeaderBytesFunc(true);
            var msg = new FirmwareHeaderRequest();
            var statusMapper = new FirmwareFileStatusMapper();
            GPPIFlit fr = SendCommandWithPayload(msg.GetCommand(), msg.GetRoute(), headerBytes);
            try
            {
                msg.GetPayload().DecodeFlit(msg.GetCommand(), fr);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460265),
                    (ushort)msg.GetCommand(), e);
            }

            return statusMapper.ToFirmwareFileStatus(msg.GetPayload());
        }

        /// <summary>
        /// Formats the firmware file system, then polls the reboot status every 100 ms until the
        /// logger no longer reports rebooting. It throws OperationTimeoutException after 30 s.
        /// Progress is elapsed time over 5000 ms, so 2500 ms reports 50, and 100 is sent on
        /// completion.
        /// </summary>
        public void FormatFwFileSystem(bool upgradeFs, RouteFlag route)
        {
            BuildFlitWithPayload(Constants.FlitCommands.FORMAT_FW_FILE_SYSTEM, route, new[] {(byte)(upgradeFs ? 1 : 0)});

            // Holds the start time; the deadline is recomputed from it on each pass.
            var timeout = DateTime.Now;
            while (DateTime.Now < timeout.AddMilliseconds(30000))
            {
                if (_cancel)
                {
                    _cancel = false;
                    throw new UserCancelledException();
                }

                OnPercentChanged((byte)(DateTime.Now.Subtract(timeout).TotalMilliseconds / 5000 * 100));

                // The first status read comes straight after the format command, with no pause in
                // between.
                if (!ReadRebootStatus(route).IsRebooting())
                {
                    OnPercentChanged(100);
                    return;
                }

                Thread.Sleep(100);
            }

            throw new OperationTimeoutException();
        }

        public FwUploadState? GetFwUploadState()
        {
            // The first reply byte is cast to FwUploadState; an empty reply ends as
            // BadPayloadException, so the method returns a value or throws.
            var com = BuildFlit(Constants.FlitCommands.GET_FW_UPLOAD_STATE, RouteFlag.LOGGER);
            try
            {
                return (FwUploadState)com.Payload[0];
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460206), Constants.FlitCommands.GET_FW_UPLOAD_STATE, e);
            }
        }

        public void SetFwUploadState(FwUploadState e)
        {
            BuildFlitWithPayload(Constants.FlitCommands.SET_FW_UPLOAD_STATE, RouteFlag.LOGGER, new[] {(byte)e});
        }

        /// <summary>
        /// The PIN is sent as the 4 bytes produced by Conversion.UIntToBytes.
        /// </summary>
        public void FwStartTowerUpload(uint pin)
        {
            BuildFlitWithPayload(Constants.FlitCommands.START_FIRMWARE_UPLOAD, RouteFlag.LOGGER, Conversion.UIntToBytes(pin));
        }

        public void FwStopTowerUpload()
        {
            BuildFlit(Constants.FlitCommands.CANCEL_FIRMWARE_UPLOAD, RouteFlag.LOGGER);
        }

        /// <summary>
        /// The payload is byte 1 when acknowledge is set and 0 otherwise. Decode and mapping run
        /// inside the try, so a failure in either ends as BadPayloadException.
        /// </summary>
        public FirmwareUpdateStatus GetFirmwareUpdateStatus(bool acknowledge)
        {
            var payload = new[] {(byte)(acknowledge ? 1 : 0)};
            var messageObject = new ChannelDataCommand();
            var receiveFlit = new FirmwareUpdateStatusMapper();
            FirmwareUpdateStatus returningStatus;
            var com = SendCommandWithPayload(messageObject.GetCommand(), messageObject.GetRoute(), payload);
            try
            {
                messageObject.GetPayload().DecodeFlit(messageObject.GetCommand(), com);
                returningStatus = receiveFlit.ToFirmwareUpdateStatus(messageObject.GetPayload());
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460104), (ushort)messageObject.GetCommand(), e);
            }

            return returningStatus;
        }

        public void Reset(RouteFlag reportFlag)
        {
            BuildFlit(Constants.FlitCommands.RESET, reportFlag);
        }

        /// <summary>
        /// Decodes the reply with Conversion.FourByteToDate; a short or invalid payload ends as
        /// BadPayloadException.
        /// </summary>
        public DateTime GetDateTime()
        {
            var rawDateTime = BuildFlit(Constants.FlitCommands.GET_TIME, RouteFlag.LOGGER);
            try
            {
                return Conversion.FourByteToDate(rawDateTime.Payload);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460138), Constants.FlitCommands.GET_TIME, e);
            }
        }

        public void SetTime(DateTime newDateTime)
        {
            BuildFlitWithPayload(Constants.FlitCommands.SET_TIME, RouteFlag.LOGGER, Conversion.DateToBytes(newDateTime));
        }

        /// <summary>
        /// The request takes the route in its constructor, so the status is read from the same
        /// target the format command went to.
        /// </summary>
        private RebootStatusPayload ReadRebootStatus(RouteFlag reportFlag)
        {
            var messageObject = new RebootStatusRequest(reportFlag);
            var statusFlit = SendCommand(messageObject.GetCommand(), messageObject.GetRoute());
            try
            {
                messageObject.GetPayload().DecodeFlit(messageObject.GetCommand(), statusFlit);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192460159),
                    (ushort)messageObject.GetCommand(), e);
            }

            return messageObject.GetPayload();
        }

        /// <summary>
        /// A GET_TIME exchange follows the cancel, so the method returns only once the logger
        /// answers another command. A bad time reply surfaces as BadPayloadException.
        /// </summary>
        public void CancelAllCommands()
        {
            BuildFlit(Constants.FlitCommands.CANCEL_ALL_COMMANDS, RouteFlag.LOGGER);
            GetDateTime();
        }

        /// <summary>
        /// Decode errors here propagate as DecodeFlit throws them, with no status message or
        /// BadPayloadException wrapping.
        /// </summary>
        public DeviceMfgInfo GetMfgInfo()
        {
            var messageObject = new MfgInfoRequest();
            var response = new DeviceMfgInfoMapper();
            var returningMessage = SendCommand(messageObject.GetCommand(), messageObject.GetRoute());
            messageObject.GetPayload().DecodeFlit(messageObject.GetCommand(), returningMessage);
            return response.ToDeviceMfgInfo(messageObject.GetPayload());
        }

        /// <summary>
        /// Maps the hardware target payload from QueryManufacturingInfo rather than the reply that
        /// GetMfgInfo uses.
        /// </summary>
        public DeviceMfgInfo GetMfgInfoAsProductCode()
        {
            var response = new DeviceMfgInfoMapper();
            return response.ToDeviceMfgInfo(QueryManufacturingInfo());
        }

        /// <summary>
        /// Returns the decoded payload itself, so ConvertIPackToTdd can change serial and version
        /// and write it back through WriteManufacturingInfo.
        /// </summary>
        internal HardwareTargetPayload QueryManufacturingInfo()
        {
            var messageObject = new IPackConfigCommand();
            var returningMessage = SendCommand(messageObject.GetCommand(), messageObject.GetRoute());
            messageObject.GetPayload().DecodeFlit(messageObject.GetCommand(), returningMessage);
            return messageObject.GetPayload();
        }

        /// <summary>
        /// Encodes and sends the given payload without reading any result; ConvertIPackToTdd
        /// re-reads afterwards to check what was stored.
        /// </summary>
        internal void WriteManufacturingInfo(HardwareTargetPayload updatedMfgInfo)
        {
            var messageObject = new HardwareTargetCommand();
            messageObject.SetPayload(updatedMfgInfo);
            SendCommandWithPayload(messageObject.GetCommand(), messageObject.GetRoute(),
                messageObject.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// Reads the logger's recent events. Logging is paused, events are requested by index from
        /// 0 until a reply comes back empty, and then logging is resumed. The resume reply must be
        /// exactly one non-zero byte; otherwise BadPayloadException is thrown and the events
        /// already read are lost.
        /// </summary>
        public List<RecentEvent> GetEvents()
        {
            var eventObject = new RecentEventRequest();
            var returnEvents = new List<RecentEvent>();
            byte eventNumber = 0;
            BuildFlit(Constants.FlitCommands.PAUSE_EVENT_LOGGING, RouteFlag.LOGGER);
            GPPIFlit logEvent;
            while (true)
            {
                // The same request object is reused. Each decode overwrites its payload, so the
                // event is mapped to a new RecentEvent right away.
                logEvent = SendCommandWithPayload(eventObject.GetCommand(), eventObject.GetRoute(),
                    new[] {eventNumber});
                if (logEvent.Payload.Length == 0)
                {
                    break;
                }

                eventObject.GetPayload().DecodeFlit(eventObject.GetCommand(), logEvent);
                returnEvents.Add(RecentEventMapper.ToRecentEvent(eventObject.GetPayload()));
                eventNumber++;
            }

            logEvent = BuildFlit(Constants.FlitCommands.RESUME_EVENT_LOGGING, RouteFlag.LOGGER);
            if (logEvent.Payload.Length != 1 || logEvent.Payload[0] == 0)
            {
                throw new BadPayloadException(ResourceStrings.GetString(192460060), Constants.FlitCommands.RESUME_EVENT_LOGGING);
            }

            return returnEvents;
        }

        public virtual ChannelRates GetAllChannelRates()
        {
            var requestObject = new Command394LoggerMessage();
            var retrieveObject = new RatesPayloadMapper();
            var response = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), response);
            return retrieveObject.ReadChannelRatesPayload(requestObject.GetPayload());
        }

        /// <summary>
        /// Writes all channel rates. With defaults enabled, the digital and analog arrays are
        /// normalized first. Each RS-485 rate then gets the largest digital data period and a 1000
        /// ms sample rate, and the diagnostic rate is overwritten with fixed values. ratesToSet is
        /// modified in place before encoding.
        /// </summary>
        public virtual void SetChannelRates(ChannelRates ratesToSet, bool setCustomDataLoggingDefaults = true)
        {
            if (setCustomDataLoggingDefaults)
            {
                ApplyDataLoggingDefaults(ratesToSet.ChRatesDigital);
                ApplyDataLoggingDefaults(ratesToSet.ChRatesAnalog);
                // Taken after the digital array was normalized, so the value lies between 1 and
                // 3600 s. For example, digital periods of 600 and 60 give every RS-485 rate a
                // period of 600.
                ushort dataLoggingDefaultRate = ratesToSet.ChRatesDigital.Max(x => x.DataPointPeriodSec);
                ApplyDataLoggingDefaults(ratesToSet.ChRatesRs485, dataLoggingDefaultRate);
                ApplyDataLoggingDefaults(ratesToSet.ChRatesDiagnostic);
            }

            var requestObject = new SensorGroupCommand();
            var response = new RatesPayloadMapper();
            requestObject.SetPayload(response.WriteChannelRatesPayload(ratesToSet));
            SendCommandWithPayload(requestObject.GetCommand(), requestObject.GetRoute(),
                requestObject.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// Fixed settings regardless of earlier values: a 600 s data period, 1000 ms sampling,
        /// statistics on and data type Diagnostic.
        /// </summary>
        private void ApplyDataLoggingDefaults(ChannelRate rate)
        {
            rate.DataPointPeriodSec = 600;
            rate.SampleRateMs = 1000;
            rate.IsStatisticalDataEnabled = true;
            rate.DataType = SVDataType.Diagnostic;
        }

        /// <summary>
        /// Gives each rate the same data period and a 1000 ms sample rate, without raising status
        /// messages.
        /// </summary>
        private void ApplyDataLoggingDefaults(ChannelRate[] rateArray, ushort dataDefaultRate)
        {
            foreach (ChannelRate rate in rateArray)
            {
                rate.DataPointPeriodSec = dataDefaultRate;
                rate.SampleRateMs = 1000;
            }
        }

        /// <summary>
        /// Normalizes rates in place and raises a status message, with 1-based position and data
        /// type, for each change. A period or sample rate of 65535 switches raw and statistical
        /// data off, and any sample rate other than 1000 is forced to 1000. A period of 0 or above
        /// 3600, including 65535, is replaced by the array's current maximum, clamped to 3600, or
        /// 60 when that maximum is 0. Periods {0, 600} become {600, 600}.
        /// </summary>
        internal void ApplyDataLoggingDefaults(ChannelRate[] rateArray)
        {
            ushort maxTime;
            int currentCount = 0;
            foreach (ChannelRate rate in rateArray)
            {
                currentCount++;
                if (rate.DataPointPeriodSec == 65535 || rate.SampleRateMs == 65535)
                {
                    rate.IsRawSampleEnabled = false;
                    rate.IsStatisticalDataEnabled = false;
                }

                if (rate.SampleRateMs != 1000)
                {
                    rate.SampleRateMs = 1000;
                    RaiseStatusMessage(string.Format(ResourceStrings.GetString(192459979), currentCount, rate.DataType));
                }

                if (rate.DataPointPeriodSec == 0 || rate.DataPointPeriodSec > 3600)
                {
                    // The maximum is recomputed for each replaced entry over the array as already
                    // modified, so earlier replacements count. For {0, 0}, the first becomes 60
                    // and the second then also finds 60.
                    maxTime = rateArray.Max(x => x.DataPointPeriodSec);
                    if (maxTime > 3600)
                    {
                        maxTime = 3600;
                    }
                    else if (maxTime == 0)
                    {
                        maxTime = 60;
                    }

                    rate.DataPointPeriodSec = maxTime;
                    RaiseStatusMessage(string.Format(ResourceStrings.GetString(192459917), currentCount, rate.DataType, maxTime));
                }
            }
        }

        /// <summary>
        /// Requests the latest measurement with a single zero byte and pads the reply before
        /// decoding, so shorter replies still decode.
        /// </summary>
        public MostRecentMeasurement MostRecentMeasurement()
        {
            var msg = new MostRecentMeasurementRequest();
            var res = new MostRecentMeasurementMapper();

            GPPIFlit com = SendCommandWithPayload(msg.GetCommand(), msg.GetRoute(), new byte[] {0});
            ResizeMeasurementPayload(msg, com);

            msg.GetPayload().DecodeFlit(msg.GetCommand(), com);
            return res.ToMostRecentMeasurement(msg.GetPayload());
        }

        /// <summary>
        /// Pads com.Payload with zero bytes up to Marshal.SizeOf of the payload's value. A 40-byte
        /// reply for a 48-byte structure gains 8 zeros; replies that are long enough stay
        /// unchanged. The resize replaces the flit's array field, so the caller's com sees the
        /// padded payload.
        /// </summary>
        internal void ResizeMeasurementPayload(MostRecentMeasurementRequest msg, GPPIFlit com)
        {
            int minSizeNeeded = Marshal.SizeOf(msg.GetPayload().ReadValue());
            if (minSizeNeeded > com.Payload.Length)
                Array.Resize(ref com.Payload, minSizeNeeded);
        }

        public virtual ChannelConfig GetChannelConfig()
        {
            var command = new ChannelConfigCommand();
            var response = new ChannelConfigPayloadMapper();
            GPPIFlit returningFlit = SendCommand(command.GetCommand(), command.GetRoute());
            command.GetPayload().DecodeFlit(command.GetCommand(), returningFlit);
            return response.ToChannelConfig(command.GetPayload());
        }

        public virtual void SetChannelConfig(ChannelConfig config)
        {
            var flitCommand = new ChannelConfigWriteRequest();
            var command = new ChannelConfigPayloadMapper();
            flitCommand.SetPayload(command.ToChannelConfigPayload(config));
            SendCommandWithPayload(flitCommand.GetCommand(), flitCommand.GetRoute(),
                flitCommand.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// Decode and mapping both run inside the try, so a failure in either becomes
        /// BadPayloadException.
        /// </summary>
        public virtual ChannelDescriptors GetChannelDescriptors()
        {
            var requestObject = new Command412LoggerMessage();
            var response = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), response);
                return ChannelDescriptorPayloadExtensions.ToChannelDescriptors(requestObject.GetPayload());
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192459864),
                    (ushort)requestObject.GetCommand(), e);
            }
        }

        public virtual void SetChannelDescriptors(ChannelDescriptors message)
        {
            var flitCommand = new ChannelDescriptorsWriteRequest();
            flitCommand.SetPayload(ChannelDescriptorPayloadExtensions.ToDescriptorPayload(message));
            SendCommandWithPayload(flitCommand.GetCommand(), flitCommand.GetRoute(),
                flitCommand.GetPayload().EncodeToBytes());
        }

        public SiteDescriptor GetSiteDescriptor()
        {
            var requestObject = new SiteDescriptorRequest();
            var response = new SiteDescriptorMapper();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                // Decode and mapping share the try, as in GetChannelDescriptors.
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
                return response.ToSiteDescriptor(requestObject.GetPayload());
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192459903),
                    (ushort)requestObject.GetCommand(), e);
            }
        }

        /// <summary>
        /// ResetSiteConnector runs before the null check. In this class it clears SiteConnector, so
        /// the descriptor goes over the ordinary send path. Only an override that keeps a connector
        /// routes it through SendCommandToSite.
        /// </summary>
        public void SetSiteDescriptor(SiteDescriptor message)
        {
            var responseObject = new SiteDescriptorMapper();
            var messageObject = new LoggerCommand416();
            messageObject.SetPayload(responseObject.ToSiteDescriptorPayload(message));
            ResetSiteConnector();
            if (SiteConnector == null)
            {
                SendCommandWithPayload(messageObject.GetCommand(), messageObject.GetRoute(),
                    messageObject.GetPayload().EncodeToBytes());
                return;
            }

            SendCommandToSite(messageObject.GetCommand(), messageObject.GetRoute(),
                messageObject.GetPayload().EncodeToBytes(), SiteConnector);
        }

        /// <summary>
        /// Virtual hook that lets derived classes decide whether SetSiteDescriptor sees a
        /// connector.
        /// </summary>
        protected virtual void ResetSiteConnector()
        {
            SiteConnector = null;
        }

        public EthernetInfo GetEthernetInfo()
        {
            var requestObject = new Command471IPackMessage();
            var responseObject = new EthernetInfoMapper();
            var returningFlit = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), returningFlit);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192459806),
                    (ushort)requestObject.GetCommand(), e);
            }

            return responseObject.ToEthernetInfo(requestObject.GetPayload());
        }

        /// <summary>
        /// The payload comes from EthernetInfoMapper.FromEthernetInfo and is sent with
        /// LabelCommand's command and route.
        /// </summary>
        public void SetEthernetInfo(EthernetInfo message)
        {
            var responseObject = new LabelCommand();
            var messageObject = new EthernetInfoMapper();
            responseObject.SetPayload(messageObject.FromEthernetInfo(message));
            SendCommandWithPayload(responseObject.GetCommand(), responseObject.GetRoute(),
                responseObject.GetPayload().EncodeToBytes());
        }

        public PppInfo GetPppInfo()
        {
            var requestObject = new PppInfoRequest();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192459835),
                    (ushort)requestObject.GetCommand(), e);
            }

            return PppInfoExtensions.ToPppInfo(requestObject.GetPayload());
        }

        /// <summary>
        /// The bytes come from PppInfoExtensions.ToPppSettings; IpackCommand476 supplies only
        /// command and route.
        /// </summary>
        public void SetPppInfo(PppInfo message)
        {
            var responseObject = new IpackCommand476();
            SendCommandWithPayload(responseObject.GetCommand(), responseObject.GetRoute(),
                PppInfoExtensions.ToPppSettings(message).EncodeToBytes());
        }

        /// <summary>
        /// Decode and conversion to ChannelRate[] share the try, so a malformed reply ends as
        /// BadPayloadException.
        /// </summary>
        public ChannelRate[] GetSerialChannelRates()
        {
            var requestObject = new Command534LoggerMessage();
            ChannelRate[] responseObject;
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
                var rateResponseObject = new ChannelRateConverter();
                responseObject = rateResponseObject.GetChannelRates(requestObject.GetPayload());
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498640), (ushort)requestObject.GetCommand(), e);
            }

            return responseObject;
        }

        /// <summary>
        /// Unless disabled, the array is normalized in place by the same rules as digital and
        /// analog rates before it is converted.
        /// </summary>
        public void SetSerialChannelRates(ChannelRate[] rates, bool setCustomDataLoggingDefaults = true)
        {
            if (setCustomDataLoggingDefaults)
            {
                ApplyDataLoggingDefaults(rates);
            }

            var responseObject = new TwentyFourEntryCommand();
            var receiveFlit = new ChannelRateConverter();
            responseObject.SetPayload(receiveFlit.ToRatesPayload(rates));
            SendCommandWithPayload(responseObject.GetCommand(), responseObject.GetRoute(),
                responseObject.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// Reads 24 serial descriptors with two 12-channel requests: the first fills indices 0 to
        /// 11 and the second 12 to 23. The firmware version selects the mapping through
        /// CheckFwVersionForRestDifferences, and a null version counts as older.
        /// </summary>
        public SerialDescriptor[] GetSerialChannelDescriptors(uint? loggerFwVersion)
        {
            var requestObject = new SerialDescriptorsFirstRequest();
            var secondRequestObject = new SerialDescriptorsSecondRequest();

            bool storeSerialVerRestDiff = CheckFwVersionForRestDifferences(loggerFwVersion);

            GPPIFlit response = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), response);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498682),
                    (ushort)requestObject.GetCommand(), e);
            }

            response = SendCommand(secondRequestObject.GetCommand(), secondRequestObject.GetRoute());
            try
            {
                secondRequestObject.GetPayload().DecodeFlit(secondRequestObject.GetCommand(), response);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498682),
                    (ushort)secondRequestObject.GetCommand(), e);
            }

            var returningDescriptors = new SerialDescriptor[24];
            for (int i = 0; i < 12; i++)
            {
                returningDescriptors[i] = SerialDescriptorMapper.ToSerialDescriptor(
                    requestObject.GetPayload().ReadChannel(i), storeSerialVerRestDiff);
                returningDescriptors[i + 12] = SerialDescriptorMapper.ToSerialDescriptor(
                    secondRequestObject.GetPayload().ReadChannel(i), storeSerialVerRestDiff);
            }

            return returningDescriptors;
        }

        /// <summary>
        /// Checks every descriptor before building payloads, so nothing is sent if any check fails.
        /// Calculated channels need firmware 30407 or later, control start addresses above 255 need
        /// 30412 or later, and a null version fails both. Afterwards the first 24 entries are
        /// written, 0 to 11 into the first command and 12 to 23 into the second, so the array needs
        /// at least 24.
        /// </summary>
        public void SetSerialChannelDescriptors(SerialDescriptor[] allDescriptors, uint? loggerFwVersion)
        {
            var requestObject = new LoggerCommand537();
            var secondRequestObject = new LoggerCommand539();
            var storeSerialVerRestDiff = CheckFwVersionForRestDifferences(loggerFwVersion);
            foreach (var serialDescriptor in allDescriptors)
            {
                if (serialDescriptor.MathType == ChannelMathType.Calculated &&
                    !CheckCalcChannelsDefinedBefore47xx(loggerFwVersion))
                {
                    RaiseStatusMessage(ResourceStrings.GetString(192458870));
                    throw new BadPayloadException(
                        $"{ResourceStrings.GetString(192498584)}{StringsManager.GetFirmwareName(loggerFwVersion ?? 0)}",
                        (ushort)requestObject.GetCommand());
                }

                if (serialDescriptor.ControlStartAddress > 255 && !storeSerialVerRestDiff)
                {
                    RaiseStatusMessage(ResourceStrings.GetString(192458870));
                    throw new BadPayloadException(
                        $"{ResourceStrings.GetString(192498521)}{StringsManager.GetFirmwareName(loggerFwVersion ?? 0)}",
                        (ushort)requestObject.GetCommand());
                }
            }

            for (int i = 0; i < 12; i++)
            {
                requestObject.GetPayload().WriteChannel(i,
                    SerialDescriptorMapper.ToSerialDescriptorPayload(allDescriptors[i], storeSerialVerRestDiff));
                secondRequestObject.GetPayload().WriteChannel(i,
                    SerialDescriptorMapper.ToSerialDescriptorPayload(allDescriptors[i + 12], storeSerialVerRestDiff));
            }

            SendCommandWithPayload(requestObject.GetCommand(), requestObject.GetRoute(),
                requestObject.GetPayload().EncodeToBytes());
            SendCommandWithPayload(secondRequestObject.GetCommand(), secondRequestObject.GetRoute(),
                secondRequestObject.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// True only for a non-null version of at least 30407; for example, 30406 or null gives
        /// false.
        /// </summary>
        public bool CheckCalcChannelsDefinedBefore47xx(uint? loggerFirmwareVersion)
        {
            if (loggerFirmwareVersion != null && loggerFirmwareVersion >= 30407)
                return true;
            return false;
        }

        /// <summary>
        /// Same rule with threshold 30412: 30412 gives true and 30411 gives false.
        /// </summary>
        public bool CheckFwVersionForRestDifferences(uint? loggerFirmwareVersion)
        {
            if (loggerFirmwareVersion != null && loggerFirmwareVersion >= 30412)
                return true;
            return false;
        }

        public ChannelRate[] GetCalculatedChannelRates()
        {
            var requestObject = new Command543LoggerMessage();
            ChannelRate[] responseObject;
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
                var receiveObject = new RatePayloadMapper();
                responseObject = receiveObject.ReadChannelRates(requestObject.GetPayload());
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498469), (ushort)requestObject.GetCommand(), e);
            }

            return responseObject;
        }

        /// <summary>
        /// Unless disabled, the array is normalized in place by ApplyDataLoggingDefaults before it
        /// is written.
        /// </summary>
        public void SetCalculatedChannelRates(ChannelRate[] rates, bool setCustomDataLoggingDefaults = true)
        {
            if (setCustomDataLoggingDefaults)
            {
                ApplyDataLoggingDefaults(rates);
            }

            var responseObject = new TenEntryCommand();
            var receiveFlit = new RatePayloadMapper();
            responseObject.SetPayload(receiveFlit.WriteChannelRates(rates));
            SendCommandWithPayload(responseObject.GetCommand(), responseObject.GetRoute(),
                responseObject.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// Reads ten descriptors from one reply by index 0 to 9. Decode failures are wrapped, while
        /// mapping errors propagate as thrown.
        /// </summary>
        public CalculatedDescriptor[] GetCalculatedChannelDescriptors()
        {
            var requestObject = new PowerStatusCommand();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498387), (ushort)requestObject.GetCommand(), e);
            }

            var descriptors = new CalculatedDescriptor[10];
            for (int i = 0; i < 10; i++)
            {
                descriptors[i] = CalculatedDescriptorMapper.ToCalculatedDescriptor(requestObject.GetPayload().GetDescriptor(i));
            }

            return descriptors;
        }

        /// <summary>
        /// Reads descriptors 0 to 9, so the array needs at least ten entries; any further entries
        /// are ignored.
        /// </summary>
        public void SetCalculatedChannelDescriptors(CalculatedDescriptor[] descriptors)
        {
            var requestObject = new CalculatedDescriptorsWriteRequest();
            for (int i = 0; i < 10; i++)
            {
                requestObject.GetPayload().SetDescriptor(i, CalculatedDescriptorMapper.ToCalculatedDescriptorPayload(descriptors[i]));
            }

            SendCommandWithPayload(requestObject.GetCommand(), requestObject.GetRoute(),
                requestObject.GetPayload().EncodeToBytes());
        }

        public TimeServiceConfiguration GetTimeServiceConfiguration()
        {
            var requestObject = new TimeServiceRequest();
            var responseObject = new TimeServiceConfigurationMapper();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498421),
                    (ushort)requestObject.GetCommand(), e);
            }

            return responseObject.ToTimeServiceConfiguration(requestObject.GetPayload());
        }

        public IPackStatus GetIPackStatus()
        {
            var requestObject = new ModemStatusCommand();
            var returningObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            SendCommandWithPayload(requestObject.GetCommand(), requestObject.GetRoute(),
                requestObject.GetPayload().EncodeToBytes());

            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), returningObject);
            return IPackStatusExtensions.ToIPackStatus(requestObject.GetPayload());
        }

        public void SetTimeServiceConfiguration(TimeServiceConfiguration message)
        {
            var responseObject = new LoggerCommand509();
            var messageObject = new TimeServiceConfigurationMapper();
            responseObject.SetPayload(messageObject.ToTimeServicePayload(message));
            SendCommandWithPayload(responseObject.GetCommand(), responseObject.GetRoute(),
                responseObject.GetPayload().EncodeToBytes());
        }

        public CallSchedule GetCallSchedule()
        {
            var requestObject = new LoggerConfigCommand();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
                return CallScheduleMapper.ToCallSchedule(requestObject.GetPayload());
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498338),
                    (ushort)requestObject.GetCommand(), e);
            }
        }

        public void SetCallSchedule(CallSchedule message)
        {
            var responseObject = new CallScheduleWriteRequest();
            responseObject.SetPayload(CallScheduleMapper.ToCallSchedulePayload(message));
            SendCommandWithPayload(responseObject.GetCommand(), responseObject.GetRoute(),
                responseObject.GetPayload().EncodeToBytes());
        }

        public RcpDescriptor GetRcpDescriptor()
        {
            var requestObject = new RcpDescriptorRequest();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498367), (ushort)requestObject.GetCommand(), e);
            }

            var responseObject = new RcpDescriptorMapper();
            return responseObject.ToRcpDescriptor(requestObject.GetPayload());
        }

        /// <summary>
        /// Sent on the LOGGER route through BuildFlitWithPayload; LoggerCommand485 supplies only
        /// the command number and payload.
        /// </summary>
        public void SetRcpDescriptor(RcpDescriptor message)
        {
            var responseObject = new RcpDescriptorMapper();
            var receiveFlit = new LoggerCommand485();
            receiveFlit.SetPayload(responseObject.FromRcpDescriptor(message));
            BuildFlitWithPayload((ushort)receiveFlit.GetCommand(), RouteFlag.LOGGER, receiveFlit.GetPayload().EncodeToBytes());
        }

        public SmtpDescriptor GetSmtpDescriptor()
        {
            var requestObject = new SmtpDescriptorRequest();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498276), (ushort)requestObject.GetCommand(), e);
            }

            var responseObject = new SmtpDescriptorMapper();
            return responseObject.ToSmtpDescriptor(requestObject.GetPayload());
        }

        public WiringPanelTypeExtended GetWiringPanelType()
        {
            var requestObject = new WiringPanelRequest();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            try
            {
                requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
                // The single decoded byte is cast to WiringPanelTypeExtended.
                return (WiringPanelTypeExtended)requestObject.GetPayload().GetByte();
            }
            catch (Exception e)
            {
                RaiseStatusMessage(ResourceStrings.GetString(192458870));
                throw new BadPayloadException(ResourceStrings.GetString(192498194),
                    (ushort)requestObject.GetCommand(), e);
            }
        }

        public void SetSmtpDescriptor(SmtpDescriptor message)
        {
            var responseObject = new SmtpDescriptorMapper();
            var receiveFlit = new LoggerCommand488();
            receiveFlit.SetPayload(responseObject.ToSmtpDescriptorPayload(message));
            SendCommandWithPayload(receiveFlit.GetCommand(), receiveFlit.GetRoute(),
                receiveFlit.GetPayload().EncodeToBytes());
        }

        public void SetWiringPanelType(WiringPanelTypeExtended type)
        {
            var messageObject = new LoggerCommandRequest();
            messageObject.GetPayload().SetByte((byte)type);
            SendCommandWithPayload(messageObject.GetCommand(), messageObject.GetRoute(),
                messageObject.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// Decode errors propagate unwrapped, as in the other readers without a try.
        /// </summary>
        public SecurityStatus GetSecurityStatus()
        {
            var requestObject = new SecurityStatusRequest();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            return SecurityStatusMapper.ToSecurityStatus(requestObject.GetPayload());
        }

        public void SetPin(uint plcPassword)
        {
            var newPassword = new byte[4];
            Conversion.UIntToBytes(plcPassword).CopyTo(newPassword, 0);

            BuildFlitWithPayload(Constants.FlitCommands.PROGRAM_SV_PIN, RouteFlag.LOGGER, newPassword);
        }

        /// <summary>
        /// The byte array is sent unchanged as the payload.
        /// </summary>
        public void SetEncryptionKey(byte[] fdlConfig)
        {
            BuildFlitWithPayload(Constants.FlitCommands.PROGRAM_SV_ENCRYPTION_KEY, RouteFlag.LOGGER, fdlConfig);
        }

        public void TurnIPackOn(bool sendToLogger)
        {
            // Route value 2 when sendToLogger is true and 1 otherwise, cast straight from the
            // integer to RouteFlag.
            RouteFlag targetRoute = (RouteFlag)(uint)(sendToLogger ? 2 : 1);
            SymComTestConnection(TestConnectionType.PowerOn, targetRoute);
        }

        public void TurnIPackOff(bool sendToLogger)
        {
            RouteFlag targetRoute = (RouteFlag)(uint)(sendToLogger ? 2 : 1);
            SymComTestConnection(TestConnectionType.PowerOff, targetRoute);
        }

        public void SymComTestConnection(TestConnectionType on, RouteFlag route)
        {
            // A single-byte payload holding the test connection type.
            BuildFlitWithPayload(Constants.FlitCommands.TEST_IPACK, route, new[] {(byte)on});
        }

        public RealTimeGpsData GetRealTimeGpsData()
        {
            var requestObject = new GpsDataRequest();
            var responseObject = new RealTimeGpsDataMapper();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            return responseObject.ToRealTimeGpsData(requestObject.GetPayload());
        }

        public IPackModemStatus GetIPackModemStatus()
        {
            var requestObject = new IPackInfoCommand();
            var responseObject = new ModemStatusMapper();
            GPPIFlit communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            return responseObject.ToModemStatus(requestObject.GetPayload());
        }

        /// <summary>
        /// Returns the ADC constants deserialized from the GET_CONSTANTS reply. If the logger
        /// rejects the command as unrecognized with a directly thrown SymComException, fallback
        /// values are returned: AdcRefUv 5000000 and MaximumAdcValue 65535. Other SymComExceptions
        /// are rethrown.
        /// </summary>
        public AnalogToDigitalConverterConstants GetAnalogToDigitalConverterConstants()
        {
            var returningModel = default(AnalogToDigitalConverterConstants);
            try
            {
                returningModel = StructSerializer.Deserialize<AnalogToDigitalConverterConstants>(
                    BuildFlit(Constants.FlitCommands.GET_CONSTANTS, RouteFlag.LOGGER).Payload);
                return returningModel;
            }
            catch (SymComException sce)
            {
                if (sce.Error == Constants.ErrorCodes.GSCP_UNRECOGNIZED_CMD_ERR)
                {
                    returningModel.AdcRefUv = 5000000;
                    returningModel.MaximumAdcValue = 65535;
                    return returningModel;
                }

                throw;
            }
        }

        /// <summary>
        /// A SymComException with error 10048 becomes UnknownModemException. The first reply byte
        /// is returned as a band only when IPackModemBand defines that value; otherwise the result
        /// is Invalid.
        /// </summary>
        public IPackModemBand GetIPackBand()
        {
            GPPIFlit response;
            try
            {
                response = BuildFlit(Constants.FlitCommands.SYM_GET_BAND, RouteFlag.IPACK);
            }
            catch (SymComException sce)
            {
                if (sce.Error.Equals(10048u))
                    throw new UnknownModemException();
                throw;
            }

            if (Enum.IsDefined(typeof(IPackModemBand), (int)response.Payload[0]))
                return (IPackModemBand)response.Payload[0];

            return IPackModemBand.Invalid;
        }

        public void SetIPackBand(IPackModemBand modemBand)
        {
            var requestPayload = new[] {(byte)modemBand};
            BuildFlitWithPayload(Constants.FlitCommands.SYM_SET_BAND, RouteFlag.IPACK, requestPayload);
        }

        public string GetIPackModel()
        {
            return QueryDeviceName().Model();
        }

        /// <summary>
        /// Decodes the identity reply; GetIPackModel takes Model() from it.
        /// </summary>
        internal ModemIdentityPayload QueryDeviceName()
        {
            var communicationObject = new IPackStatusCommand();
            var response = SendCommand(communicationObject.GetCommand(), communicationObject.GetRoute());
            communicationObject.GetPayload().DecodeFlit(communicationObject.GetCommand(), response);
            return communicationObject.GetPayload();
        }

        /// <summary>
        /// Requests a package file lock with timeout 0 under nameToSave, and succeeds when the
        /// returned lock value is non-zero. If a send failure's inner exception reports an
        /// unrecognized command, the result is Success with lock 0 and IsLockingSupported false, so
        /// downloads skip renewal and release. Other send failures give Success false, and
        /// exceptions of other types propagate.
        /// </summary>
        public PackageFileLock GetPackageFileLock(string nameToSave)
        {
            // Names over 20 characters are cut to their first 19; a name of exactly 20 is sent
            // whole.
            if (nameToSave.Length > 20)
            {
                nameToSave = nameToSave.Substring(0, 19);
            }

            PackageFileLock responseObject;
            var messageObject = new PackageFileLockRequest();
            try
            {
                messageObject.GetPayload().SetTimeout(0);
                messageObject.GetPayload().SetName(nameToSave);
                var communicationObject = SendCommandWithPayload(messageObject.GetCommand(),
                    messageObject.GetRoute(), messageObject.GetPayload().EncodeToBytes());
                messageObject.GetPayload().DecodeFlit(messageObject.GetCommand(), communicationObject);
                responseObject = PackageFileLockExtensions.ToPackageFileLock(messageObject.GetPayload());
                responseObject.IsLockingSupported = true;
                responseObject.Success = responseObject.Lock != 0;
            }
            catch (SendFailedException sfe)
            {
                var packEx = sfe.InnerException as SymComException;

                responseObject = new PackageFileLock();
                if (packEx != null && packEx.Error == Constants.ErrorCodes.GSCP_UNRECOGNIZED_CMD_ERR)
                {
                    responseObject.Lock = 0;
                    responseObject.Success = true;
                    responseObject.IsLockingSupported = false;
                }
                else
                {
                    responseObject.Success = false;
                }
            }

            return responseObject;
        }

        /// <summary>
        /// Sends the lock value as 4 bytes. Failures propagate; in DownloadPackageAsync they land
        /// in the general catch with ErrorReadingPackage.
        /// </summary>
        public void RenewPackageFileLock(uint lockValue)
        {
            byte[] payload = Conversion.UIntToBytes(lockValue);
            BuildFlitWithPayload(Constants.FlitCommands.RENEW_PACKAGE_FILE_LOCK, RouteFlag.LOGGER, payload);
        }

        /// <summary>
        /// Returns false instead of throwing when the release fails, so it can run in a finally
        /// block without replacing the original exception.
        /// </summary>
        public bool ReleasePackageFileLock(uint lockValue)
        {
            try
            {
                byte[] payload = Conversion.UIntToBytes(lockValue);
                BuildFlitWithPayload(Constants.FlitCommands.RELEASE_PACKAGE_FILE_LOCK, RouteFlag.LOGGER, payload);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public IPackEthernetStatus GetIPackEthernetStatus()
        {
            var requestObject = new IPackAlarmCommand();
            var communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            return IPackPayloadMapper.ToEthernetStatus(requestObject.GetPayload());
        }

        public ModbusDescriptor GetModbusDescriptor()
        {
            var requestObject = new ModbusDescriptorRequest();
            var communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);
            return IPackPayloadMapper.ToModbusDescriptor(requestObject.GetPayload());
        }

        /// <summary>
        /// Sends the token as 4 bytes and returns the decoded timestamp only if the reply echoes
        /// the same token; any other value gives null.
        /// </summary>
        public DateTime? RequestTimestamp(uint token)
        {
            var tokenBytes = new byte[4];
            Conversion.UIntToBytes(token).CopyTo(tokenBytes, 0);

            var requestObject = new TimestampRequest();
            var communicationObject = SendCommandWithPayload(requestObject.GetCommand(),
                requestObject.GetRoute(), tokenBytes);
            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);

            if (requestObject.GetPayload().Value() == token)
            {
                return requestObject.GetPayload().Timestamp();
            }

            return null;
        }

        public void SetModbusDescriptor(ModbusDescriptor modbusDescriptor)
        {
            var responseObject = new IpackCommand518();
            responseObject.SetPayload(IPackPayloadMapper.ToModbusPayload(modbusDescriptor));
            SendCommandWithPayload(responseObject.GetCommand(), responseObject.GetRoute(),
                responseObject.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// Returns true whenever the send does not throw; the reply is not used.
        /// </summary>
        public bool KeepIPackAlive()
        {
            var requestObject = new ModemKeepAliveRequest();
            SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            return true;
        }

        public IPackOperator GetIPackOperator()
        {
            var requestObject = new IPackClockCommand();
            var responseObject = new IPackOperatorMapper();
            var communicationObject = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), communicationObject);

            return responseObject.ToIPackOperator(requestObject.GetPayload());
        }

        public void SetIPackOperator(IPackOperator message)
        {
            var responseObject = new IpackCommand451();
            var messageObject = new IPackOperatorMapper();
            responseObject.SetPayload(messageObject.ToOperatorPayload(message));
            SendCommandWithPayload(responseObject.GetCommand(), responseObject.GetRoute(),
                responseObject.GetPayload().EncodeToBytes());
        }

        /// <summary>
        /// The reply is decrypted in place with Key before decoding, so DecodeFlit sees the
        /// decrypted bytes.
        /// </summary>
        public ExtendedEquipmentInfo GetEquipmentInfo()
        {
            var requestObject = new Command497LoggerMessage();
            var responseObject = new ExtendedEquipmentInfoMapper();

            var receivingFlit = SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
            XTEA.DecryptTea(receivingFlit.Payload, Key);

            requestObject.GetPayload().DecodeFlit(requestObject.GetCommand(), receivingFlit);
            return responseObject.ToExtendedEquipmentInfo(requestObject.GetPayload());
        }

        /// <summary>
        /// Converts the iPack's manufacturing record when IsIPackAValidConvertToTDDCandidate
        /// accepts it, and returns an error text that is empty on success. It reads the record,
        /// gets a new serial from TddConversionClient, writes version 9388 and ToTddSerial of that
        /// serial, reads back to check, and reports the outcome. A failure to get the serial
        /// returns its message unreported. Later failures are reported with a prefix saying whether
        /// the record was already written.
        /// </summary>
        public string ConvertIPackToTdd()
        {
            uint serialNumber;
            uint newSerialNumber;
            HardwareTargetPayload mfgInfo;
            TddConversionClient conversionClient;
            string returningError;
            bool isCandidate = IsIPackAValidConvertToTDDCandidate(out returningError);
            serialNumber = 0;
            newSerialNumber = 0;
            if (isCandidate)
            {
                conversionClient = new TddConversionClient();
                bool mfgInfoWritten = false;
                try
                {
                    mfgInfo = QueryManufacturingInfo();
                    serialNumber = mfgInfo.GetSerial();
                    try
                    {
                        newSerialNumber = conversionClient.GetTddSerial(serialNumber);
                    }
                    catch (Exception e)
                    {
                        return e.Message;
                    }

                    // New serials below 70000 are refused: nothing is written, and the refusal is
                    // reported with serial 0.
                    if (newSerialNumber >= 70000)
                    {
                        mfgInfo.SetVersion((ushort)9388);
                        mfgInfo.SetSerial(ToTddSerial(newSerialNumber));
                        WriteManufacturingInfo(mfgInfo);
                        mfgInfoWritten = true;
                        // Reading the record again checks that the logger stored the new version;
                        // the serial reported is the one read back.
                        mfgInfo = QueryManufacturingInfo();
                        if (mfgInfo.GetVersion() == 9388)
                        {
                            conversionClient.ReportConversion(serialNumber, mfgInfo.GetSerial(), string.Empty);
                        }
                        else
                        {
                            returningError = ResourceStrings.GetString(192498234);
                            conversionClient.ReportConversion(serialNumber, newSerialNumber, returningError);
                        }
                    }
                    else
                    {
                        returningError = string.Format(ResourceStrings.GetString(192498129), newSerialNumber, serialNumber);
                        conversionClient.ReportConversion(serialNumber, 0, returningError);
                    }
                }
                catch (Exception e)
                {
                    returningError = ResourceStrings.GetString(192498076);
                    if (mfgInfoWritten)
                    {
                        conversionClient.ReportConversion(serialNumber, newSerialNumber,
                            string.Concat(ResourceStrings.GetString(192498105), e.Message));
                    }
                    else
                    {
                        conversionClient.ReportConversion(serialNumber, newSerialNumber,
                            string.Concat(ResourceStrings.GetString(192498026), e.Message));
                    }
                }
            }

            return returningError;
        }

        /// <summary>
        /// Adds 938800000 to the serial; for example, 70001 becomes 938870001.
        /// </summary>
        internal uint ToTddSerial(uint serialNumber)
        {
            return 938800000u + serialNumber;
        }

        /// <summary>
        /// Accepts only when the equipment info shows an iPack and the product code has model 4622,
        /// or model 4621 with serial 462100313. Each GetMfgInfoAsProductCode call is a separate
        /// round trip, so up to three queries go out. returningError gives the rejection reason and
        /// is empty when the iPack is accepted.
        /// </summary>
        public bool IsIPackAValidConvertToTDDCandidate(out string returningError)
        {
            var isIPack = GetEquipmentInfo().EquipmentInfo.iPackPresent;
            var canProcessFile = false;
            returningError = string.Empty;
            if (isIPack)
            {
                if (GetMfgInfoAsProductCode().AssemblyModel == 4622)
                {
                    canProcessFile = true;
                }
                else if (GetMfgInfoAsProductCode().AssemblyModel == 4621 && GetMfgInfoAsProductCode().SerialNumber == 462100313)
                {
                    canProcessFile = true;
                }
                else
                {
                    returningError = ResourceStrings.GetString(192497940);
                }
            }
            else
            {
                returningError = ResourceStrings.GetString(192497866);
            }

            return canProcessFile;
        }

        /// <summary>
        /// Runs a two-message challenge-response exchange and returns 0 or an error code. A key is
        /// built from keySeed, and two random words are encrypted with it and sent. The reply is
        /// decrypted and must echo the plain words, and the answer words are encrypted and sent
        /// back.
        /// </summary>
        public uint AuthenticateSession(uint keySeed)
        {
            uint[] key = BuildKey(keySeed);
            var randomBytes = new byte[8];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(randomBytes);
            }
            // Masking the top bit keeps each word between 0 and 0x7FFFFFFF.
            uint first = BitConverter.ToUInt32(randomBytes, 0) & 0x7FFFFFFFu;
            uint second = BitConverter.ToUInt32(randomBytes, 4) & 0x7FFFFFFFu;
            uint[] seed = { first, second };
            // EncryptSeed overwrites seed in place. first and second keep the plain values that
            // RequestChallenge checks the echo against.
            EncryptSeed(key, seed);
            uint error;
            uint[] answer = RequestChallenge(seed, key, first, second, out error);
            // The answer step runs even after a challenge error. A non-zero error passed in stays
            // the result; the answer step's own code replaces only a 0.
            error = SendChallengeAnswer(answer, key, error);
            return error;
        }

        /// <summary>
        /// Maps a failed answer send to a result code, provided no earlier error is set. Inner
        /// error 20372 becomes 31302, 20552 becomes 0, and any other inner code is passed on. A
        /// failure without an inner SymComException leaves the error unchanged.
        /// </summary>
        private uint SendChallengeAnswer(uint[] answer, uint[] key, uint error)
        {
            EncryptSeed(key, answer);
            var call = new LoggerStatusCommand();
            call.GetPayload().SetFirstWord(answer[0]);
            call.GetPayload().SetSecondWord(answer[1]);
            try
            {
                SendCommandWithPayload(call.GetCommand(), call.GetRoute(), call.GetPayload().EncodeToBytes());
            }
            catch (SendFailedException ex)
            {
                var inner = ex.InnerException as SymComException;
                if (inner != null && error == 0)
                {
                    if (inner.Error == 20372)
                    {
                        error = 31302;
                    }
                    else if (inner.Error == 20552)
                    {
                        error = 0;
                    }
                    else
                    {
                        error = inner.Error;
                    }
                }
            }

            return error;
        }

        /// <summary>
        /// Sends the encrypted seed words, decrypts the reply in place with the key and
        /// deserializes it. An echo mismatch gives 31301. For a send failure, inner error 20372
        /// gives 31301, 20552 gives 0, other inner codes pass through, and no inner exception gives
        /// 0. The answer words are returned in every case, read from the response object as it
        /// stands.
        /// </summary>
        private uint[] RequestChallenge(uint[] seed, uint[] key, uint first, uint second, out uint error)
        {
            var call = new LoggerInfoCommand();
            call.GetPayload().SetFirstWord(seed[0]);
            call.GetPayload().SetSecondWord(seed[1]);
            var response = new ChallengeResponse();
            error = 0;
            try
            {
                GPPIFlit communicationObject = SendCommandWithPayload(call.GetCommand(), call.GetRoute(),
                    call.GetPayload().EncodeToBytes());
                XTEA.DecryptTea(communicationObject.Payload, key);
                response.WriteValue(
                    StructSerializer.Deserialize<ChallengeResponse.ChallengeResponseStructure>(communicationObject.Payload));
                if (response.GetEchoFirst() != first || response.GetEchoSecond() != second)
                {
                    error = 31301;
                }
            }
            catch (SendFailedException ex)
            {
                var inner = ex.InnerException as SymComException;
                if (inner != null && inner.Error == 20372)
                {
                    error = 31301;
                }
                else if (inner != null && inner.Error == 20552)
                {
                    error = 0;
                }
                else
                {
                    error = inner?.Error ?? 0;
                }
            }

            return new[] { response.GetFirstAnswer(), response.GetSecondAnswer() };
        }

        /// <summary>
        /// Each word is byte-reversed before and after the TEA pass, so the encryption runs on
        /// byte-reversed words; data is overwritten in place.
        /// </summary>
        private void EncryptSeed(uint[] key, uint[] data)
        {
            data[0] = SwapEndianness(data[0]);
            data[1] = SwapEndianness(data[1]);
            XTEA.EncryptTea(data, key);
            data[0] = SwapEndianness(data[0]);
            data[1] = SwapEndianness(data[1]);
        }

        /// <summary>
        /// key[i] is keySeed shifted left by i bits, and the byte round trip through BitConverter
        /// returns the same value. keySeed 1 gives {1, 2, 4, 8}. Bits shifted past bit 31 are lost,
        /// so 0x80000001 shifted by 1 is 2.
        /// </summary>
        private static uint[] BuildKey(uint keySeed)
        {
            var key = new uint[4];
            for (int i = 0; i < 4; i++)
            {
                byte[] keyBytes = BitConverter.GetBytes(keySeed << i);
                key[i] = BitConverter.ToUInt32(keyBytes, 0);
            }

            return key;
        }

        /// <summary>
        /// Reads with raw command 10 on the LOGGER route, and the reply must be exactly
        /// request.Size bytes. Otherwise a status message is raised and BadPayloadException names
        /// command 10. Size is a byte, so one call returns at most 255 bytes.
        /// </summary>
        public byte[] ReadPackageData(uint pkg_index, byte size)
        {
            ushort command = 10;
            var request = new PackageRequest(pkg_index, size);
            GPPIFlit com = BuildFlitWithPayload(command, RouteFlag.LOGGER, request.ToBytes());
            if (com.Payload.Length == request.Size)
            {
                return com.Payload;
            }

            RaiseStatusMessage($"{ResourceStrings.GetString(192460739)}{com.Payload.Length}");
            throw new BadPayloadException($"{ResourceStrings.GetString(192460739)}{com.Payload.Length}", command);
        }

        /// <summary>
        /// Reverses the four bytes; for example, 0x11223344 becomes 0x44332211.
        /// </summary>
        private uint SwapEndianness(uint value)
        {
            byte[] endianness = BitConverter.GetBytes(value);
            Array.Reverse(endianness, 0, 4);
            return BitConverter.ToUInt32(endianness, 0);
        }

        public void ClearAllPackageMarks()
        {
            var requestObject = new LoggerResetCommand();
            SendCommand(requestObject.GetCommand(), requestObject.GetRoute());
        }

        /// <summary>
        /// Overridable so derived classes can intercept download progress; nothing is raised when
        /// no handler is attached.
        /// </summary>
        internal virtual void OnDownloadProgress(FileDownloadProgressEventArgs args)
        {
            FileDownloadProgressChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Overridable percent hook shared by package reads, firmware upload and formatting;
        /// nothing is raised without a handler.
        /// </summary>
        protected virtual void OnPercentChanged(byte percent)
        {
            FirmwareUpdateProgressUpdated?.Invoke(this, percent);
        }

        internal sealed partial class PackageRequest
        {
            public uint PackageIndex;
            public byte Size;

            public PackageRequest(uint packageIndex, byte size)
            {
                PackageIndex = packageIndex;
                Size = size;
            }

            /// <summary>
            /// Reads the index from bytes 0 to 3 with Conversion.FourByteToUInt and the size from
            /// byte 4, so the array needs at least 5 bytes.
            /// </summary>
            public PackageRequest(byte[] bytes)
            {
                PackageIndex = Conversion.FourByteToUInt(bytes, 0);
                Size = bytes[4];
            }
        }
    }
}
