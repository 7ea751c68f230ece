/*
 * Drives a firmware upgrade of a logger or of its iPack communication module through an IGppiSV
 * connection. It reports the work to the caller through three events and a per-site message log.
 * The path-based FirmwareBeginUpgradeAsync loads and checks the file, then hands the image to the
 * FirmwareFile overload, which runs the device steps on a thread-pool task. In that task,
 * LoadOrOpenFW opens or resumes the transfer and stores the image, then the upload is started and
 * a connection-specific wait follows. Image is shared state that the FirmwareFile overload must
 * set before LoadOrOpenFW reads it. A true return marks a failure; false means success,
 * cancellation or a skipped upgrade, except on a BluetoothCE iPack link, where the value comes
 * from CheckIPackUpgradeStatusAsync.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.Package.Import.SymPro;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    /// <summary>
    /// One instance is bound to one IGppiSV connection and one site number for its whole life,
    /// while IsAutomated is set again by each entry point and may differ between runs.
    /// </summary>
    public class FirmwareUpdateManager
    {
        #region Private Member Variables

        /// <summary>
        /// Replaced by the IsAutomated setter; every log line written through it carries
        /// _siteNumber.
        /// </summary>
        private IMessageLogger FwMessageLogger;
        private readonly uint _siteNumber;
        private readonly IGppiSV GppiObject;
        /// <summary>
        /// Assigned by the FirmwareFile overload of FirmwareBeginUpgradeAsync and read by
        /// LoadOrOpenFW, so that assignment has to run before LoadOrOpenFW is called.
        /// </summary>
        private FirmwareFile Image;
        /// <summary>
        /// Written only through SetErrorMessage and never cleared here, so ErrorMessage still holds
        /// the last failure text after a later run that succeeds.
        /// </summary>
        private string errMsg;
        private bool IsAutomationMode;
        /// <summary>
        /// Changed only through the IsUpdatingFW setter overload, so IsUpdatingFWChanged fires only
        /// when the value really changes.
        /// </summary>
        private bool _isUpdatingFW;

        #endregion

        #region Delegate Event Definitions


        public delegate void DelegateFirmwareStatusUpdate(string message, bool summaryMessage);
        /// <summary>
        /// percent is null for phases with no measured figure; isFWUploading is true only for
        /// progress that arrives while StoreFirmwareImage runs, and isRebooting only for the waits
        /// after the upload start.
        /// </summary>
        public delegate void DelegateFirmwareProgress(uint? percent, bool isFWUploading, bool isRebooting);
        public delegate void DelegateIsUpdatingFWChanged(bool isUpdating);

        #endregion

        #region Public Methods

        public FirmwareUpdateManager(IGppiSV gppi, uint siteNumber)
        {
            // Matches the default false of IsAutomated, so the logger keeps this mode until
            // IsAutomated is first set to true.
            this.FwMessageLogger = new MessageLogger(MessageLogMode.EndOfFlowReport);
            this._siteNumber = siteNumber;
            this.GppiObject = gppi;
        }

        public string ErrorMessage { get { return this.errMsg; } }

        private void SetErrorMessage(string msg)
        {
            this.errMsg = msg;
        }

        /// <summary>
        /// IsAutomated - Returns true if the manager is being called from RecoveryExport
        /// </summary>
        public bool IsAutomated
        {
            get { return this.IsAutomationMode; }
            set
            {
                // The logger is rebuilt only when the flag changes. Example: after construction
                // the mode is EndOfFlowReport; setting true swaps in a Detailed logger, and
                // setting true again keeps that same instance.
                if (value != this.IsAutomationMode)
                {
                    this.IsAutomationMode = value;
                    if (this.IsAutomationMode)
                    {
                        this.FwMessageLogger = new MessageLogger(MessageLogMode.Detailed);
                    }
                    else
                    {
                        this.FwMessageLogger = new MessageLogger(MessageLogMode.EndOfFlowReport);
                    }
                }
            }
        }

        private bool IsUpdatingFW()
        {
            return _isUpdatingFW;
        }

        private void IsUpdatingFW(bool value)
        {
            // Because the event fires only on change, the reset at the start of each run raises
            // nothing unless an earlier run left the flag true.
            if (value != this._isUpdatingFW)
            {
                this._isUpdatingFW = value;
                this.UpdateIsUpdatingFW(this._isUpdatingFW);
            }

        }

        /// <summary>
        /// FirmwareBeginUpgradeAsync
        /// </summary>
        /// <param name="hwVersion"> Hardware Version of the package</param>
        public virtual async Task<bool> FirmwareBeginUpgradeAsync(string filePath, bool isAutomated, bool isIPack, string hwVersion)
        {
            bool result = false;
            // Setting this first may switch the logger mode before anything is logged for this
            // run.
            this.IsAutomated = isAutomated;
            string msg = string.Empty;

            // A missing file is reported as a summary status and in the log, and returns true
            // without any device command.
            if (!File.Exists(filePath))
            {
                result = true;
                msg = string.Format(App.GetUIString(StringId.SP_FWUPD_FILENOTFOUND_FORMAT, false), filePath);
                this.SetErrorMessage(string.Format(App.GetUIString(StringId.SP_FWUPD_FILENOTFOUND_FORMAT, true), filePath));
                this.UpdateFirmwareStatus(msg, true);
                this.UpdateMessageLogger(msg);
                return result;
            }

            try
            {
                //load firmware file
                var factory = new SymphonieProFirmwareFileFactory();
                // Any exception from reading or parsing the file lands in the catch below and
                // becomes a failure with the file path and exception text appended.
                FirmwareFile image = await factory.GetFirmwareFileAsync(filePath);

                // A communication-module package must target the GPS, Access or Access GPS iPack;
                // a logger package must target the logger. Any other target fails before any
                // device command is sent.
                if(isIPack)
                {
                    if(!(image.HardwareTarget.Equals(HardwareTargetT.NRGHWTARG_IPACK_GPS) || image.HardwareTarget.Equals(HardwareTargetT.NRGHWTARG_IPACK_ACCESS) || image.HardwareTarget.Equals(HardwareTargetT.NRGHWTARG_IPACK_ACCESS_GPS)))
                    {
                        msg = string.Format(App.GetUIString(StringId.SP_FWUPD_INVALIDFIRMWARE_FORMAT, false), GetTargetString(isIPack, false));
                        result = true;
                        this.SetErrorMessage(App.GetUIString(StringId.SP_FWUPD_INVALIDFIRMWARE_FORMAT, true));
                    }
                }
                else
                {
                    if(!(image.HardwareTarget.Equals(HardwareTargetT.NRGHWTARG_SYMPHONIE_PRO)))
                    {
                        msg = string.Format(App.GetUIString(StringId.SP_FWUPD_INVALIDFIRMWARE_FORMAT, false), GetTargetString(isIPack, false));
                        result = true;
                        this.SetErrorMessage(App.GetUIString(StringId.SP_FWUPD_INVALIDFIRMWARE_FORMAT, true));
                    }
                }
                

                // Only an image whose target passed the checks reaches the device; for a mismatch,
                // msg is written to the log at the end but no status event is raised.
                if(!result)
                {
                    result = await FirmwareBeginUpgradeAsync(image, isAutomated, isIPack, hwVersion);
                }
            }

            catch (Exception ex)
            {
                // Like a target mismatch, this failure goes to ErrorMessage and the log only, not
                // to FirmwareStatusUpdate.
                msg = string.Format(App.GetUIString(StringId.SP_FWUPD_INVALIDFIRMWARE_FORMAT, false), GetTargetString(isIPack, false)) +
                    ". " + filePath + ": " + ex.Message;
                result = true;
                this.SetErrorMessage(string.Format(App.GetUIString(StringId.SP_FWUPD_INVALIDFIRMWARE_FORMAT, false), GetTargetString(isIPack, false)) +
                    ". " + filePath + ": " + ex.Message);
            }

            // When the device run was attempted msg is still empty, and UpdateMessageLogger skips
            // the empty string, so nothing extra is logged.
            this.UpdateMessageLogger(msg);

            return result;
        }

        /// <summary>
        /// FirmwareBeginUpgradeAsync
        /// </summary>
        /// <param name="hwVersion"> Hardware version of the package</param>
        public virtual async Task<bool> FirmwareBeginUpgradeAsync(FirmwareFile firmwareFile, bool isAutomated, bool isIPack, string hwVersion)
        {
            // Clears the flag left by an earlier run, raising IsUpdatingFWChanged(false) only if
            // it was still true.
            IsUpdatingFW(false);
            this.IsAutomated = isAutomated;
            Image = firmwareFile;
            UInt32 version = Image.VersionNumber;
            bool isLogger = Image.IsLogger;

            if (isAutomated)
            {
                // In automated mode the converted hwVersion is compared with the image version:
                // equal reports already installed, greater reports the rewrite message, and both
                // return false with no device command. Example: image version 5, converted value 5
                // gives already installed, 6 gives the rewrite message, 4 proceeds. The int and
                // uint operands are compared as long, so a negative converted value always
                // proceeds.
                int fwVersion = Utilities.ConvertFWStringToInt(hwVersion);
                if( fwVersion >= version)
                {
                    var message = (fwVersion == version) ? App.GetUIString(StringId.SP_FW_ALREADY_INSTALLED, false) : App.GetUIString(StringId.SP_REWRITE_FW_MESSAGE, false);
                    this.UpdateFirmwareStatus(message, true);
                    this.UpdateMessageLogger(message);
                    IsUpdatingFW(false);
                    // Detaches the progress handler the same way the finally block does.
                    GppiObject.Progress -= UpdateFWProgress;
                    return false;
                }
            }

            // The device steps run on a thread-pool task, so the events raised inside it reach
            // subscribers on a pool thread.
            return await Task.Run(async () => 
            {
                // Stays false on success and on UserCancelledException; only the failure paths and
                // the iPack status check change it.
                bool result = false;
                try
                {
                    // Tracking starts before any device step, and the finally block stops it even
                    // when LoadOrOpenFW fails.
                    App.Monitor.TrackFeatureValue(string.Format("FirmwareUpgrade - {0}", GetTargetString(isIPack, true)), version);
                    App.Monitor.TrackFeatureStart(string.Format("FirmwareUpgrade - {0}", GetTargetString(isIPack, true)));

                    this.UpdateFirmwareStatus(string.Format(App.GetUIString(isLogger ? StringId.SP_FW_UPGRADE_FORMAT : StringId.SP_FW_UPGRADE_IPACK_FORMAT, false), version), true);
                    // Sends a null percent with both flags false before the load phase begins.
                    this.UpdateFWProgress(null, false, false);
                    // When LoadOrOpenFW returns true it has already stored the image; on false it
                    // has already sent its failure messages, and the finally block below still
                    // runs.
                    if (!this.LoadOrOpenFW())
                    {
                        return true;
                    }

                    this.UpdateFirmwareStatus(App.GetUIString(StringId.SP_FW_UPGRADE_START, false), false);
                    this.UpdateMessageLogger(App.GetUIString(StringId.SP_FW_UPGRADE_START, true));
                    await Task.Delay(3000);

                    // For a logger on a BluetoothCE link the shared context flag is set before
                    // FwStartTowerUpload, so it is already in place when the start command goes
                    // out. The & operator evaluates both operands, giving the same result as &&
                    // here because isLogger is a plain local.
                    if (GppiObject.ConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.BluetoothCE & isLogger)
                    {
                        BusinessLayer.Context.ExpectingFirmwareDisconnect = true;
                    }
                    this.UpdateFWProgress(null, false, false);
                    // Raised just before the start command; the finally block clears it whatever
                    // the outcome.
                    IsUpdatingFW(true);
                    GppiObject.FwStartTowerUpload(0);
                    if (GppiObject.ConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.BluetoothCE & isLogger)
                    {
                        this.UpdateFirmwareStatus(App.GetUIString(StringId.SP_FW_REBOOT_FORMAT, false), false);
                        this.UpdateMessageLogger(App.GetUIString(StringId.SP_FW_REBOOT_FORMAT, true));
                        this.UpdateFWProgress(null, false, true);
                        await Task.Delay(10000);
                    }
                    else if (GppiObject.ConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.BluetoothCE & !isLogger)
                    {
                        // For an iPack on a BluetoothCE link the state and percentage events are
                        // forwarded only while CheckIPackUpgradeStatusAsync is awaited, and its
                        // return value becomes the result.
                        GppiObject.FirmwareUpdateProgress += FirmwareUpdateProgress;
                        GppiObject.FirmwareUpdateStateChanged += FirmwareUpdateStateChanged;
                        result = await GppiObject.CheckIPackUpgradeStatusAsync();
                        GppiObject.FirmwareUpdateStateChanged -= FirmwareUpdateStateChanged;
                        GppiObject.FirmwareUpdateProgress -= FirmwareUpdateProgress;
                    }
                    else if (GppiObject.ConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.Serial || (GppiObject.ConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.Bluetooth & isLogger))
                    {
                        // Serial links, and Bluetooth links to a logger, only switch the progress
                        // to rebooting; these paths and any other protocol and target combination
                        // return false.
                        this.UpdateFWProgress(null, false, true);
                    }

                }
                catch (UserCancelledException)
                {
                    // don't consider this an error.
                }
                catch (Exception ex)
                {
                    result = true; //Application uses it to know when we failed, and what to display
                    this.UpdateFirmwareStatus(string.Format(App.GetUIString(StringId.SP_FW_UPGRADE_FAILED_FORMAT, false), GetTargetString(isIPack, false), ex.Message), true);
                    this.UpdateMessageLogger(string.Format(App.GetUIString(StringId.SP_FW_UPGRADE_FAILED_FORMAT, true), GetTargetString(isIPack, false), ex.Message) + ". " + ex.Message);
                    this.SetErrorMessage(string.Format(App.GetUIString(StringId.SP_FW_UPGRADE_FAILED_FORMAT, true), GetTargetString(isIPack, false), ex.Message) + ". " + ex.Message);
                }
                finally
                {
                    IsUpdatingFW(false);
                    // Covers an exception from StoreFirmwareImage inside LoadOrOpenFW, which would
                    // skip the detach there; on the normal path the handler is already gone.
                    GppiObject.Progress -= UpdateFWProgress;
                    App.Monitor.TrackFeatureStop(string.Format("FirmwareUpgrade - {0}", GetTargetString(isIPack, false)));
                }

                return result;
            });
        }

        public event DelegateFirmwareProgress FirmwareProgress;
        private void UpdateFWProgress(uint? percent, bool isFWUploading, bool isRebooting)
        {
            uint? myPercent = percent;
            // A null percent compares false in the lifted comparison and passes through unchanged;
            // only values above 100 are clamped, so 150 becomes 100.
            if (percent > 100)
            {
                myPercent = 100;
            }

            if (this.FirmwareProgress != null)
            {
                this.FirmwareProgress(myPercent, isFWUploading, isRebooting);
            }
        }

        private void UpdateFWProgress(byte percent)
        {
            // Attached to GppiObject.Progress while the image is stored; a byte can reach 255, so
            // the clamp in the other overload applies, and every call is marked as uploading.
            this.UpdateFWProgress(percent, true, false);
        }

        public event DelegateFirmwareStatusUpdate FirmwareStatusUpdate;
        private void UpdateFirmwareStatus(string message, bool summaryMessage)
        {
            if (this.FirmwareStatusUpdate != null)
            {
                this.FirmwareStatusUpdate(message, summaryMessage);
            }
        }

        public event DelegateIsUpdatingFWChanged IsUpdatingFWChanged;
        private void UpdateIsUpdatingFW(bool isUpdating)
        {
            if (this.IsUpdatingFWChanged != null)
            {
                this.IsUpdatingFWChanged(isUpdating);
            }
        }

        private void UpdateMessageLogger(string message)
        {
            // Only the exact empty string is skipped; a null message is still handed to the
            // logger.
            if (message != string.Empty)
            {
                FwMessageLogger.LogActionMessage(_siteNumber, message);
            }
        }

        #endregion private members

        #region Private Methods
        private bool LoadOrOpenFW()
        {
            FirmwareFileLoadOrOpenStatus lasttransfer;
            bool result = true;


            // The deadline is taken once from the local clock. OpenOrLoadFwFile is called again
            // with no pause while it reports Busy and the three minutes have not passed. If it is
            // still Busy at the deadline, control reaches the unexpected-status branch and the
            // method fails.
            DateTime timeout = DateTime.Now.AddMinutes(3);

            try
            {
                do
                {
                    lasttransfer = GppiObject.OpenOrLoadFwFile(Image);

                } while (lasttransfer.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.Busy && DateTime.Now < timeout);

                if (lasttransfer.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.OpenedAndLoaded)
                {
                    // The recovery mode case, when the firmware is already loaded.
                    //   This path is again taken when there is a transfer interuption.
                    UpdateFirmwareStatus(App.GetUIString(StringId.SP_FW_LOAD_CONTINUE, false), false);
                    UpdateMessageLogger(App.GetUIString(StringId.SP_FW_LOAD_CONTINUE, true));

                }
                else if (lasttransfer.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.Opened
                    && lasttransfer.OffsetIfOpen > 0)
                {
                    // The case when an interrupted firmware loads, its recovery mode resumes
                    this.UpdateFirmwareStatus(string.Format(App.GetUIString(StringId.SP_FW_LOAD_RESUME_FORMAT, false), lasttransfer.OffsetIfOpen), true);
                    this.UpdateMessageLogger(string.Format(App.GetUIString(StringId.SP_FW_LOAD_RESUME_FORMAT, true), lasttransfer.OffsetIfOpen));

                }
                else if (lasttransfer.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.Opened
                    && lasttransfer.OffsetIfOpen == 0)
                {
                    UpdateFirmwareStatus(App.GetUIString(StringId.SP_FW_LOAD_START, false), false);
                    UpdateMessageLogger(App.GetUIString(StringId.SP_FW_LOAD_START, true));

                    // A fresh transfer at offset zero formats the firmware file system on the
                    // logger route before the image is sent; the two branches above skip this
                    // step.
                    GppiObject.FormatFwFileSystem(false, RouteFlag.LOGGER);

                    UpdateFirmwareStatus(string.Format(App.GetUIString(StringId.SP_SEND_FW_MSG, false), Image.Name), false);
                    UpdateMessageLogger(string.Format(App.GetUIString(StringId.SP_SEND_FW_MSG, true), Image.Name));

                }
                else if (lasttransfer.Status == FirmwareFileLoadOrOpenStatus.StatusOptions.ReadyForTransfer)
                {
                    UpdateFirmwareStatus(App.GetUIString(StringId.SP_FW_LOAD_START, false), false);
                    UpdateMessageLogger(App.GetUIString(StringId.SP_FW_LOAD_START, true));

                    // ReadyForTransfer is handled exactly like an open at offset zero.
                    GppiObject.FormatFwFileSystem(false, RouteFlag.LOGGER);

                    UpdateFirmwareStatus(string.Format(App.GetUIString(StringId.SP_SEND_FW_MSG, false), Image.Name), false);
                    UpdateMessageLogger(string.Format(App.GetUIString(StringId.SP_SEND_FW_MSG, true), Image.Name));

                }
                else
                {
                    // Also reached when the Busy loop runs out of time. The target text here
                    // follows the image's own IsLogger flag, not the isIPack argument the caller
                    // passed.
                    result = false;
                    UpdateFirmwareStatus(
                        string.Format(
                            App.GetUIString(StringId.SP_INVALID_FILE_FORMAT, false),
                            "Unexpected load status",
                            GetTargetString(!Image.IsLogger, false)), true);
                    UpdateMessageLogger(
                        string.Format(
                            App.GetUIString(StringId.SP_INVALID_FILE_FORMAT, true),
                            "Unexpected load status",
                            GetTargetString(!Image.IsLogger, false)));
                    this.SetErrorMessage(
                        string.Format(
                            App.GetUIString(StringId.SP_INVALID_FILE_FORMAT, true),
                            "Unexpected load status",
                            GetTargetString(!Image.IsLogger, false)));
                }
            }
            catch (Exception e)
            {
                // Setting false keeps the store step below from running.
                result = false;
                UpdateFirmwareStatus(
                    string.Format(
                        App.GetUIString(StringId.SP_INVALID_FILE_FORMAT, false),
                        GetTargetString(!Image.IsLogger, false), e.Message), true);
                UpdateMessageLogger(
                    string.Format(
                        App.GetUIString(StringId.SP_INVALID_FILE_FORMAT, true),
                        GetTargetString(!Image.IsLogger, false), e.Message));
                this.SetErrorMessage(
                    string.Format(
                        App.GetUIString(StringId.SP_INVALID_FILE_FORMAT, true),
                        GetTargetString(!Image.IsLogger, false), e.Message));
            }
            // Storing runs only after a successful open or load, with the progress handler
            // attached just for that call. An exception from StoreFirmwareImage is not caught here
            // and reaches the catch in the FirmwareFile overload.
            if (result == true)
            {
                //Store image is a blocking call, call it last!
                GppiObject.Progress += UpdateFWProgress;
                GppiObject.StoreFirmwareImage(Image);
                GppiObject.Progress -= UpdateFWProgress;
            }
            return result;
        }

        /// <summary>
        /// Unknown, the disconnect and reconnect states, UpgradingIPack and RebootingIPack are mapped
        /// to string ids and shown as progress text; Completed only writes the device message to the log.
        /// </summary>
        private void FirmwareUpdateStateChanged(FirmwareUpdateState State, string Message)
        {
            string msg = string.Empty;
            // StringId members are strings here; states that set msg get their status and log text
            // from the block after the switch, and states not listed produce nothing.
            switch (State)
            {
                case FirmwareUpdateState.Unknown:
                    msg = StringId.SP_IPACK_INITIALIZING;
                    break;
                case FirmwareUpdateState.DisconnectingFromLogger:
                    msg = StringId.SP_IPACK_DISCONNECTING;
                    break;
                case FirmwareUpdateState.WaitingToReconnectToLogger:
                    msg = StringId.SP_IPACK_RECONNECTING;
                    break;
                case FirmwareUpdateState.UpgradingIPack:
                    msg = StringId.SP_IPACK_UPGRADING;
                    break;
                case FirmwareUpdateState.RebootingIPack:
                    msg = StringId.SP_IPACK_REBOOTING;
                    break;
                case FirmwareUpdateState.Completed:
                    UpdateMessageLogger(Message);
                    break;
                case FirmwareUpdateState.TimedOut:
                    // TimedOut is always logged. In automated mode it is also shown as a summary
                    // status; otherwise the handler throws ReceiveTimeoutException into the code
                    // that raised the event.
                    UpdateMessageLogger(string.Format(App.GetUIString(StringId.SP_IPACK_TIMEOUT_LOGGER, true), "Reconnect time out") + ". " + Message);
                    if (IsAutomated)
                    {
                        this.UpdateFirmwareStatus(string.Format(App.GetUIString(StringId.SP_IPACK_TIMEOUT_LOGGER, false), "Reconnect time out") + ". " + Message, true);
                    }
                    else
                    {
                        throw new Belmeto.Logger.Communication.SymphoniePro.ReceiveTimeoutException("Reconnect Time Out. " + Message, 0);
                    }
                    break;
            }
            if(!string.IsNullOrEmpty(msg))
            {
                this.UpdateFirmwareStatus(App.GetUIString(msg, false), false);
                UpdateMessageLogger(App.GetUIString(msg, true));
            }
            
        }

        private void FirmwareUpdateProgress(Object sender, PercentCompletedEventArgs args)
        {
            // iPack progress goes out with both flags false, unlike store progress, which is
            // marked as uploading; values above 100 are clamped by the overload it calls.
            this.UpdateFWProgress((uint?)args.ProgressPercentage, false, false);
        }

        private static string GetTargetString(bool isIPack, bool isPortal)
        {
            // The iPack key is formed by concatenating two StringId strings; isPortal only chooses
            // which variant GetUIString returns.
            return App.GetUIString(isIPack ? StringId.SP_IPACK_UPGRADE+ StringId.SP_STRING_ID :
                StringId.SP_FIRMWARE_UPGRADE, isPortal);
        }
        #endregion
    }
}
