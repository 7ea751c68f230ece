using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
	/// <summary>
	/// Component to prepare an in-memory instrumentation config based on input.
	/// </summary>
	public partial class InstrumentationConfigController
    {
		/// <summary>
		/// Parse the Logger Site section of the instrumentConfig and place the valid values in the loggerSiteVM provided.
		/// </summary>
		/// <param name="loggerSite">Section of ini being import</param>
		/// <param name="deviceVM">Base Device View Model that contains general device properties</param>
		/// <param name="errList">errList Errors that occur during this method are stored here.</param>
		/// <param name="warningList">Warnings that occur during this method are stored here.</param>
		private void ParseLoggerSiteUnits(IniFileSection loggerSite, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
	        var siteUnits = loggerSite.Properties.GetProperty((IniLoggerSitePropsEnum.Units.Description()));
	        if (siteUnits != null)
	        {
	            var validationMessage = SiteDescriptorsValidator.Validator.ValidateSiteUnitsString(siteUnits.Value);
	            if (validationMessage.Count > 0)
	            {
	                errList.AddRange(validationMessage.Select(error => "The value in Section: " + IniSectionEnum.LoggerSite.Description() +
	                                                                   ", " + error + " The value has not been imported."));

	            }
	            else
	            {
	                deviceVM.SiteSvUnitsInstrumentSetting.CurrentValue = (SvUnits)Enum.Parse(typeof(SvUnits), siteUnits.Value.Trim(), true);
	            }
	        }
        }

		/// <summary>
		/// Parse the Logger Site Reporting Period and place the valid values in the sensorVM
		/// </summary>
		/// <param name="instrumentConfig">in memory objects of the .ini file being imported</param>
		/// <param name="sensorVM">Base Device View Model that contains general sensor properties</param>
		/// <param name="errList">Errors that occur during this method are stored here.</param>
		/// <param name="warningList">Warnings that occur during this method are stored here.</param>
		private void ParseChannelReportingPeriod(InstrumentationConfig instrumentConfig, BaseSensorConfigViewModel sensorVM, List<string> errList, List<string> warningList)
        {
	        var altAvgPeriod = instrumentConfig.LoggerSite.Properties.GetProperty((IniLoggerSitePropsEnum.ReportingPeriod.Description()));
	        if (altAvgPeriod != null)
	        {
	            try
	            {
	                sensorVM.ReportingPeriodSetting.CurrentValue = altAvgPeriod.Value.ConvertToSVReportingPeriod();
	            }
	            catch (Exception)
	            {
	                errList.Add("The value in section " + IniSectionEnum.LoggerSite.Description() + " Property: " +
	                            IniLoggerSitePropsEnum.ReportingPeriod.Description() + ", Value: \"" + altAvgPeriod.Value +
	                            "\" is in the wrong format.  The value has not been imported.");
	            }
	        }
        }

		/// <summary>
		/// Parse the Logger Site Wiring Panel Type and place the valid values in the sensorVM
		/// </summary>
		/// <param name="instrumentConfig">in memory objects of the .ini file being imported</param>
		/// <param name="sensorVM">Base Device View Model that contains general sensor properties</param>
		/// <param name="errList">Errors that occur during this method are stored here.</param>
		/// <param name="warningList">Warnings that occur during this method are stored here.</param>
		internal void ParseChannelWiringPanelType(InstrumentationConfig instrumentConfig, BaseSensorConfigViewModel sensorVM, List<string> errList, List<string> warningList)
        {
	        var wiringPanelProp = instrumentConfig.LoggerSite.Properties.GetProperty((IniLoggerSitePropsEnum.WiringPanelType.Description()));
	        if (wiringPanelProp != null)
	        {
	            try
	            {
	                sensorVM.WiringPanelSetting.CurrentValue = wiringPanelProp.Value.ConvertToWiringPanelType();
	                Application.Current.Dispatcher.Invoke(new Action(sensorVM.OnUpdateWiringPanel));
	            }
	            catch (Exception)
	            {
	                errList.Add("The value in section " + IniSectionEnum.LoggerSite.Description() + " Property: " +
	                            IniLoggerSitePropsEnum.WiringPanelType.Description() + ", Value: \"" + wiringPanelProp.Value +
	                            "\" is in the wrong format.  The value has not been imported.");
	            }
	        }
        }
		/// <summary>
		/// Parse properties from the channel section of the ini and store the results into the ViewModel provided.  Handles all channel types.
		/// </summary>
		/// <param name="channel">channel Section of ini being import</param>
		/// <param name="sensorVM">sensorVM Base Sensor View Model that contains general properties and access to the targeted channel rates view model.</param>
		/// <param name="errList">errList Errors that occur during this method are stored here.</param>
		/// <param name="warningList">warningList Warnings that occur during this method are stored here.</param>
		private void SetAndValidateChannel(IniFileSection channel, BaseSensorConfigViewModel sensorVM, List<string> errList, List<string> warningList)
        {
	        // Section names are expected to carry a fixed seven-character prefix before the
	        // number, so "Channel12" becomes 12. A name shorter than seven characters or with a
	        // non-numeric tail throws here, and the exception is not caught in this method.
	        var channelNum = int.Parse(channel.Name.Remove(0, 7));
	        // The section is renamed to the canonical "Channel N" form so every error and warning
	        // built later for this channel reads the same regardless of how the file spelled the
	        // header.
	        channel.Name = "Channel " + channelNum;

	        var channelRates = new ChannelRates();
	        var channelErrList = new List<string>();
	        var channelWarningList = new List<string>();

	        // Calculated entries are skipped so an imported channel number always binds to the
	        // physical or serial channel with that number. Every entry in ChannelRates is cast to
	        // ChannelRatesCalculatedBase, so an entry of another type would throw an
	        // InvalidCastException.
	        var sourceAppChannel = sensorVM.ChannelRates.FirstOrDefault(c => ((ChannelRatesCalculatedBase)c).ChannelNumber == channelNum && c.DataType != SVDataType.Calculated);
	        // A channel number the device does not offer is ignored without adding any error or
	        // warning.
	        if (sourceAppChannel == null) return;
	        
	        // This must be set on the live channel before the copy below, because the copy reads
	        // it back, and ParseDigitalAndAnalogChannelProperties compares it against
	        // InstrumentConfig.SupportsExtendedAnalog.
	        sourceAppChannel.IsExtendedAnalogSupported = sensorVM.SupportsExtendedAnalog;
	        // The scratch ChannelRates starts as a copy of the live channel. Parsers overwrite
	        // only the properties present in the file, and only those changes are written back to
	        // the live channel at the end.
	        channelRates.Channel = sourceAppChannel.Channel;
	        channelRates.Height = sourceAppChannel.Height;
	        channelRates.Bearing = sourceAppChannel.Bearing;
	        channelRates.AnalogMode = sourceAppChannel.AnalogMode;
	        channelRates.ChannelType = sourceAppChannel.ChannelType;

	        channelRates.Index = sourceAppChannel.Index;
	        channelRates.DataType = sourceAppChannel.DataType;
	        channelRates.FastFilter = sourceAppChannel.FastFilter;
	        channelRates.SCMType = sourceAppChannel.SCMType;
	        channelRates.Pullup = sourceAppChannel.Pullup;
	        channelRates.Excitation = sourceAppChannel.Excitation;
	        channelRates.ExcitationMode = sourceAppChannel.ExcitationMode;
	        channelRates.ReferenceVoltage = sourceAppChannel.ReferenceVoltage;
	        channelRates.Coil = sourceAppChannel.Coil;
	        channelRates.ThermistorA = sourceAppChannel.ThermistorA;
	        channelRates.ThermistorB = sourceAppChannel.ThermistorB;
	        channelRates.ThermistorC = sourceAppChannel.ThermistorC;
	        channelRates.MathType = sourceAppChannel.MathType;
	        channelRates.SlaveAddress = sourceAppChannel.SlaveAddress;
	        channelRates.Measurand = sourceAppChannel.Measurand;
	        channelRates.Device = sourceAppChannel.Device;
	        channelRates.RegisterAddress = sourceAppChannel.RegisterAddress;
	        channelRates.NumberOfRegisters = sourceAppChannel.NumberOfRegisters;

	        channelRates.CalculationType = sourceAppChannel.CalculationType;
	        channelRates.CalculatedDataType = sourceAppChannel.CalculatedDataType;
	        channelRates.DataMode = sourceAppChannel.DataMode;

	        channelRates.Units = sourceAppChannel.Units;
	        channelRates.Description = sourceAppChannel.Description;
	        channelRates.SerialNum = sourceAppChannel.SerialNum;
	        // Saved marks the copied values as the clean baseline. Anything a parser assigns after
	        // this point shows up as dirty in WatchList, and only dirty entries are copied back.
	        // Moving this call below the parsers would make every imported value look clean, so
	        // nothing would be applied.
	        channelRates.Saved();
	        // This is assigned after Saved, so if ChannelRates tracks it, it is dirty and is
	        // copied back onto the live channel.
	        channelRates.IsExtendedAnalogSupported = sourceAppChannel.IsExtendedAnalogSupported;

	        var isError = false;
	        // Channels 1 to 26 take the digital/analog parser. Channels 27 to 99 are treated as
	        // serial channels, and channel 100 and above as calculated channels.
	        if (channelNum <= 26)
	        {
		        ParseDigitalAndAnalogChannelProperties(channel, sensorVM, channelNum, channelRates, channelErrList, channelWarningList, sourceAppChannel);
	        }
	        else
	        {
		        var unUsedChannelSettings = ParseChannelType(channel, channelRates, channelErrList, channelWarningList);
		        if (!unUsedChannelSettings && channelNum < 100) // serial channels
		        {
			        // For serial channels the parse result decides whether the whole channel is
			        // rejected. On failure only the channel errors are reported; the channel
			        // warnings are dropped.
			        isError = ParseSerialChannelProperties(channel, channelRates, channelErrList, sensorVM);
                    if (isError)
			        {
				        errList.AddRange(channelErrList);
			        }

		        }
		        else if (!unUsedChannelSettings) // calculated channels
		        {
			        ParseCalculatedChannelProperties(channel, channelRates, channelErrList);
		        }
	        }

	        // The validations run only while no error has been found. The first one that fails
	        // skips the rest, and the channel is then left untouched.
	        if (!isError)
	        {
		        isError = ChannelNumberValidations(channel, channelNum, channelRates, errList, warningList, sensorVM);
	        }
	        if (!isError)
	        {
		        isError = ChannelTypeValidations(channel, channelNum, channelRates, errList, warningList);
	        }

	        // A channel that fails validation changes nothing on screen. Errors collected for the
	        // digital/analog and calculated paths are also dropped in this case, because they are
	        // added only below.
	        if (isError) return;

	        // Parser errors on a channel that passed validation are still reported. The single
	        // values that failed kept their copied originals, so the rest of the channel still
	        // imports.
	        warningList.AddRange(channelWarningList);
	        errList.AddRange(channelErrList);
	        // LoadingValuesFromLgr is raised around the reflective write-back and cleared
	        // afterwards. If SetValue throws, it stays true.
	        sourceAppChannel.LoadingValuesFromLgr = true;

	        var dirtyableObject = (DirtyableObject)channelRates;
	        foreach (var item in dirtyableObject.WatchList)
	        {
		        if (!item.Value.IsDirty) continue;

		        // The WatchList key is used as the property name on the live channel. A key with
		        // no matching property makes propertyInfo null and is skipped without any message.
		        var propertyInfo = sourceAppChannel.GetType().GetProperty(item.Key);
		        propertyInfo?.SetValue(sourceAppChannel, item.Value.CurrentValue, null);
	        }

	        sourceAppChannel.LoadingValuesFromLgr = false;
        }

		/// <summary>
		/// Parse properties from the channel section of the ini and store the results into the channel provided.  Handles digital and analog channels.
		/// </summary>
		/// <param name="channel">channel Section of ini being import</param>
		/// <param name="sensorVM">sensorVM Base Sensor View Model that contains general properties.</param>
		/// <param name="channelNum">channelNum Channel Number of channel being parsed.</param>
		/// <param name="targetChannel">TargetChannel to store the parsed values in.</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		/// <param name="channelWarningList">Warnings that occur during this method are stored here.</param>
		/// <param name="sourceChannel">Target channel to read last imported values from.</param>
		private void ParseDigitalAndAnalogChannelProperties(IniFileSection channel, BaseSensorConfigViewModel sensorVM, int channelNum, ChannelRates targetChannel, List<string> channelErrList, List<string> channelWarningList,ChannelRates sourceChannel)
        {
	        // The channel type is parsed first. When it reports the channel as unused, every other
	        // setting in the section is ignored.
	        var unUsedChannelSettings = ParseChannelType(channel, targetChannel, channelErrList, channelWarningList);

	        if (unUsedChannelSettings) return;

	        ParseChannelMode(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelDescription(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelSerialNumber(channel, targetChannel, channelWarningList);
	        ParseChannelHeight(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelBoomBearing(channel, targetChannel, channelErrList, channelWarningList);

	        ParseChannelScaleFactor(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelOffset(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelAnemSignalType(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelAnemPullup(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelAnemHighSpeed(channel, targetChannel, channelNum, channelErrList, channelWarningList);
	        ParseChannelUnits(channel, targetChannel, channelNum, channelErrList, channelWarningList);
	        ParseChannelSCM(channel, targetChannel, channelNum, channelErrList, channelWarningList);
	        ParseChannelVaneMountingAngle(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelVanDeadBandNE(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelVanDeadBandNW(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelVaneOffset(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelExcitationVoltage(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelExcitationMode(channel, targetChannel, channelErrList, channelWarningList);
	        ParseChannelReferenceVoltage(channel, targetChannel, channelWarningList);
	        ParseChannelThermisterCoefficient(channel, targetChannel, channelErrList, channelWarningList, IniChannelPropsEnum.ThermistorA);
	        ParseChannelThermisterCoefficient(channel, targetChannel, channelErrList, channelWarningList, IniChannelPropsEnum.ThermistorB);
	        ParseChannelThermisterCoefficient(channel, targetChannel, channelErrList, channelWarningList, IniChannelPropsEnum.ThermistorC);
	        ParseChannelMathType(channel, targetChannel, channelErrList);
            // this block of code will distribute the existing extended analog inorder to be compatible with none extended analog.
	        if(!InstrumentConfig.SupportsExtendedAnalog && sourceChannel.IsExtendedAnalogSupported)	                 
	        {
	            sensorVM.InitializeChannelTypeLists(true);                             
	            ConvertToUsedExtended(targetChannel, sourceChannel);	                
	        }

	        // The file targets firmware with extended analog support but the live channel has
	        // none, so the vane setup cannot be mapped. It is still imported, with an error asking
	        // the user to verify it.
	        if (!sourceChannel.IsExtendedAnalogSupported && InstrumentConfig.SupportsExtendedAnalog && targetChannel.DataType == SVDataType.ExtendedAnalog)
	        {
		        channelErrList.Add("Unable to load vane channel configuration since LGR file is targeted for newer firmware: " + channel.Name + " Imported values will need to verified before saving to logger.");
	        }
        }

		/// <summary>
		/// Converts a targeted channel to use an extended analog data type if DataType is Analog SvDataType.Vane
		/// </summary>
		/// <param name="target">Channel to convert</param>
		/// <param name="source">Source Channel for Signal Range obtained from lgr file.</param>
		internal void ConvertToUsedExtended(ChannelRates target, ChannelRates source)
		{
			// This check runs before the vane check on purpose. An Analog channel becomes
			// ExtendedAnalog and no longer matches Vane below, so its offset and slope are kept as
			// they are.
			if (target.DataType == SVDataType.Generic)
			{
				target.DataType = SVDataType.ExtendedAnalog;
			}

			if (target.DataType == SVDataType.Vane)
			{
				target.DataType = SVDataType.ExtendedAnalog;
				// A vane moved to extended analog loses its offset and gets the default slope
				// meant for a vane without an offset. Any VaneOffset parsed earlier is overwritten
				// here.
				target.Offset = 0;                                               
				target.Slope = DefaultSlopeVaneWithNoOffset;			
			} 
		}

		/// <summary>
		/// Parse Channel Excitation Mode from the ini and place the results into the channelRates Instance targeted.
		/// </summary>
		/// <param name="channel">Section of the ini being processed (should be a channel #)</param>
		/// <param name="appChannel">Object to store the parsed Channel Excitation Mode</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		private void ParseChannelExcitationMode(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
        {
	        var excitationMode = channel.Properties.GetProperty((IniChannelPropsEnum.ExcitationMode.Description()));
	        if (excitationMode != null)
	        {
		        var validationMessage = ChannelRatesValidator.Validator.ValidateExcitationModeString(excitationMode.Value);
		        if (validationMessage.Count > 0)
		        {
			        // Each validator message becomes its own error entry, and the current
			        // ExcitationMode stays unchanged.
			        channelErrList.AddRange(validationMessage.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
		        }
		        else
		        {
			        // The value is trimmed before conversion, so the validator has to accept
			        // surrounding whitespace in the same way.
			        appChannel.ExcitationMode = excitationMode.Value.Trim().ConvertToSVChannelExcitationMode();
		        }
	        }
        }

		/// <summary>
		/// Parse Channel Excitation from the ini and place the results into the channelRates Instance targeted.
		/// </summary>
		/// <param name="channel">Section of the ini being processed (should be a channel #)</param>
		/// <param name="appChannel">Object to store the parsed Channel Excitation Voltage</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		private void ParseChannelExcitationVoltage(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
        {
	        var channelExcitationVoltage = channel.Properties.GetProperty((IniChannelPropsEnum.ExcitationVoltage.Description()));
	        if (channelExcitationVoltage != null)
	        {
		        var validationMessage = ChannelRatesValidator.Validator.ValidateExcitationString(channelExcitationVoltage.Value);
		        if (validationMessage.Count > 0)
		        {
			        channelErrList.AddRange(validationMessage.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));

		        }
		        else
		        {
			        appChannel.Excitation = channelExcitationVoltage.Value.Trim().ConvertToSVChannelExcitation();
		        }
	        }
        }

		/// <summary>
		/// Parse Channel Vane Dead Band NW from the ini and place the results into the channelRates Instance targeted.
		/// </summary>
		/// <param name="channel">Section of the ini being processed (should be a channel #)</param>
		/// <param name="appChannel">Object to store the parsed Channel Vane Dead Band NW</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		/// <param name="channelWarningList">Warnings that occur during this method are stored here.</param>
		private void ParseChannelVanDeadBandNW(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
        {
	        var vaneDeadBandNw = channel.Properties.GetProperty((IniChannelPropsEnum.VaneDeadBandNW.Description()));
	        if (vaneDeadBandNw == null) return;
	        // An empty value resets the dead band to 0 rather than keeping the current one. A
	        // value of only spaces is not caught here: Double.Parse fails on it and it is reported
	        // as not a double.
	        if (string.IsNullOrEmpty(vaneDeadBandNw.Value))
	        {
		        appChannel.VaneDeadBandWest = 0.0;
		        return;
	        }

	        try
	        {
		        // Double.Parse uses the current culture, so the decimal separator the file must
		        // use depends on the machine's regional settings.
		        var deadBand = Double.Parse(vaneDeadBandNw.Value.Trim());
		        var validationMessage = ChannelRatesValidator.Validator.ValidateVaneDeadBandNW(deadBand);
		        if (validationMessage.Count > 0)
		        {
			        channelErrList.AddRange(validationMessage.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
		        }
		        else
		        {
			        // The warning is based on the digits written in the file, not on the parsed
			        // double, so "10.50" warns even though rounding leaves the value the same.
			        if (vaneDeadBandNw.Value.Trim().FindDecimalPlaces() > 1)
			        {
				        channelWarningList.Add("Warning: The value in Section: " + channel.Name + " Property: " + (IniChannelPropsEnum.VaneDeadBandNW.Description()) +
				                               ", Value: \"" + vaneDeadBandNw.Value + "\" will be rounded to " + 1 + " decimal places.");
				        //continue to import, values will be rounded when set below
			        }

			        // The value is rounded to one decimal, for example 12.36 becomes 12.4.
			        // Math.Round defaults to banker's rounding, so 12.25 becomes 12.2.
			        appChannel.VaneDeadBandWest = Math.Round(deadBand, 1);
		        }
	        }
	        catch
	        {
		        channelErrList.Add("The value in Section: " + channel.Name + " Property: " + (IniChannelPropsEnum.VaneDeadBandNW.Description()) + " Value: \"" +
		                           vaneDeadBandNw.Value + "\" must be a double. The value has not been imported.");
	        }
        }

		/// <summary>
		/// Parse Channel Vane Offset from the ini and place the results into the channelRates Instance targeted.
		/// </summary>
		/// <param name="channel">Section of the ini being processed (should be a channel #)</param>
		/// <param name="appChannel">Object to store the parsed Channel Vane Offset</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		/// <param name="channelWarningList">Warnings that occur during this method are stored here.</param>
		internal void ParseChannelVaneOffset(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
        {
	        var vaneOffset = channel.Properties.GetProperty((IniChannelPropsEnum.VaneOffset.Description()));
	        if (vaneOffset == null) return;
	        if (string.IsNullOrEmpty(vaneOffset.Value))
	        {
		        // An empty vane offset resets Offset to 0. This is the same Offset property that
		        // also holds the general offset, so ParseChannelOffset, which runs earlier, can be
		        // overwritten here.
		        appChannel.Offset = 0.0;
		        return;
	        }

	        try
	        {
		        var offset = Double.Parse(vaneOffset.Value.Trim());
		        var validationMessage = ChannelRatesValidator.Validator.ValidateVaneOffset(offset);
		        if (validationMessage.Count > 0)
		        {
			        channelErrList.AddRange(validationMessage.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
		        }
		        else
		        {
			        if (vaneOffset.Value.Trim().FindDecimalPlaces() > SVConstants.VANEWITHOFFSET_OFFSET_DECIMALS)
			        {
				        channelWarningList.Add("Warning: The value in Section: " + channel.Name + " Property: " + (IniChannelPropsEnum.VaneOffset.Description()) +
				                               ", Value: \"" + vaneOffset.Value + "\" will be rounded to " + SVConstants.VANEWITHOFFSET_OFFSET_DECIMALS + " decimal places.");
				        //continue to import, values will be rounded when set below
			        }

			        // The value is rounded to four decimals, for example 1.23456 becomes 1.2346,
			        // with midpoints rounded to even.
			        appChannel.Offset = Math.Round(offset, SVConstants.VANEWITHOFFSET_OFFSET_DECIMALS);
		        }
	        }
	        catch
	        {
		        channelErrList.Add("The value in Section: " + channel.Name + " Property: " + (IniChannelPropsEnum.VaneOffset.Description()) + " Value: \"" +
		                           vaneOffset.Value + "\" must be a double. The value has not been imported.");
	        }
        }

		/// <summary>
		/// Parse Channel Thermister Coefficient from the ini and place the results into the channelRates Instance targeted.
		/// </summary>
		/// <param name="channel">Section of the ini being processed (should be a channel #)</param>
		/// <param name="appChannel">Object to store the parsed Channel Thermister Coefficient</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		/// <param name="channelWarningList">Warnings that occur during this method are stored here.</param>
		/// <param name="thermisterProperty">Channel Thermister Property to parse</param>
		internal void ParseChannelThermisterCoefficient(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList, IniChannelPropsEnum thermisterProperty)
        {
	        var thermisterCoefficient = channel.Properties.GetProperty(thermisterProperty.Description());
	        if (thermisterCoefficient == null) return;
	        // A coefficient that is missing from the file leaves the current value alone. One that
	        // is present but empty sets the value to 0.
	        var coefficient = 0.0m;
	        if (!string.IsNullOrEmpty(thermisterCoefficient.Value))
	        {
		        try
		        {
			        // decimal is used here instead of double, so nine-decimal coefficients keep
			        // their exact digits.
			        coefficient = decimal.Parse(thermisterCoefficient.Value.Trim());
			        var validationMessage = ChannelRatesValidator.Validator.ValidateThermisterCoefficient(coefficient, thermisterProperty);
			        if (validationMessage.Count > 0)
			        {
				        channelErrList.AddRange(validationMessage.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
				        return;
			        }
			        else
			        {
				        if (thermisterCoefficient.Value.Trim().FindDecimalPlaces() > SVConstants.THERMISTER_COEFFICIENT_DECIMALS)
				        {
						    // Unlike the other warnings, this one names the InstrumentSettings
						    // section and the enum name instead of the channel name.
						    channelWarningList.Add(string.Format("Warning: The value in Section: {0} Property: {1}, Value: \"", IniSectionEnum.InstrumentSettings.Description(), thermisterProperty) +
					                               thermisterCoefficient.Value + "\" will be rounded to " + SVConstants.THERMISTER_COEFFICIENT_DECIMALS + " decimal places.");
					        //continue to import, values will be rounded when set below
				        }

				        // The value is rounded to nine decimals, for example 0.0012345678912
				        // becomes 0.001234568.
				        coefficient = Math.Round(coefficient, SVConstants.THERMISTER_COEFFICIENT_DECIMALS);
			        }
		        }
		        catch
		        {
			        channelErrList.Add("The value in Section: " + channel.Name + " Property: " + thermisterProperty.Description() + " Value: \"" +
			                           thermisterCoefficient.Value + "\" must be a decimal. The value has not been imported.");
			        return;
		        }

	        }

	        // The assignment is skipped when parsing or validation failed, so the channel keeps
	        // its current value.
	        switch (thermisterProperty)
	        {
		        case IniChannelPropsEnum.ThermistorA:
			        appChannel.ThermistorA = coefficient;
			        break;
		        case IniChannelPropsEnum.ThermistorB:
			        appChannel.ThermistorB = coefficient;
			        break;
		        case IniChannelPropsEnum.ThermistorC:
			        appChannel.ThermistorC = coefficient;
			        break;
		        default:
			        // Only ThermistorA, B and C are valid here. Any other enum value throws after
			        // the error lists may already have been filled.
			        throw new ArgumentOutOfRangeException(nameof(thermisterProperty), thermisterProperty, null);
	        }
        }

		/// <summary>
		/// Parse Channel Vane Dead Band NE from the ini and place the results into the channelRates Instance targeted.
		/// </summary>
		/// <param name="channel">Section of the ini being processed (should be a channel #)</param>
		/// <param name="appChannel">Object to store the parsed Channel Vane Dead Band NE</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		/// <param name="channelWarningList">Warnings that occur during this method are stored here.</param>
		private void ParseChannelVanDeadBandNE(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
        {
	        var vaneDeadBandNe = channel.Properties.GetProperty((IniChannelPropsEnum.VaneDeadBandNE.Description()));
	        if (vaneDeadBandNe == null) return;
	        if (string.IsNullOrEmpty(vaneDeadBandNe.Value))
	        {
		        appChannel.VaneDeadBandEast = 0.0;
		        return;
	        }
	        try
	        {
		        var deadBand = Double.Parse(vaneDeadBandNe.Value.Trim());
		        var validationMessage = ChannelRatesValidator.Validator.ValidateVaneDeadBandNE(deadBand);
		        if (validationMessage.Count > 0)
		        {
			        channelErrList.AddRange(validationMessage.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
		        }
		        else
		        {
			        if (vaneDeadBandNe.Value.Trim().FindDecimalPlaces() > 1)
			        {
				        channelWarningList.Add("Warning: The value in Section: " + channel.Name + " Property: " + (IniChannelPropsEnum.VaneDeadBandNE.Description()) +
				                               ", Value: \"" + vaneDeadBandNe.Value + "\" will be rounded to " + 1 + " decimal places.");
				        //continue to import, values will be rounded when set below
			        }

			        appChannel.VaneDeadBandEast = Math.Round(deadBand, 1);
		        }
	        }
	        catch
	        {
		        channelErrList.Add("The value in Section: " + channel.Name + " Property: " + (IniChannelPropsEnum.VaneDeadBandNE.Description()) + " Value: \"" +
		                           vaneDeadBandNe.Value + "\" must be a double. The value has not been imported.");
	        }
        }

		/// <summary>
		/// Parse Channel Vane Mounting Angle from the ini and place the results into the channelRates Instance targeted.
		/// </summary>
		/// <param name="channel">Section of the ini being processed (should be a channel #)</param>
		/// <param name="appChannel">Object to store the parsed Channel Vane Mounting Angle</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		/// <param name="channelWarningList">Warnings that occur during this method are stored here.</param>
		private void ParseChannelVaneMountingAngle(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
        {
	        var vaneMountingAngle = channel.Properties.GetProperty((IniChannelPropsEnum.VaneMountingAngle.Description()));
	        if (vaneMountingAngle == null) return;
	        // Unlike the dead bands, a value of only spaces also counts as empty here and resets
	        // the angle to 0.
	        if (string.IsNullOrWhiteSpace(vaneMountingAngle.Value))
	        {
		        appChannel.VaneMountingAngle = 0.0;
		        return;
	        }
	        try
	        {
		        var mountingAngle = Double.Parse(vaneMountingAngle.Value.Trim());
		        var validationMessage = ChannelRatesValidator.Validator.ValidateVaneMountingAngle(mountingAngle);
		        if (validationMessage.Count > 0)
		        {
			        channelErrList.AddRange(validationMessage.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
		        }
		        else
		        {
			        if (vaneMountingAngle.Value.Trim().FindDecimalPlaces() > 1)
			        {
				        channelWarningList.Add("Warning: The value in Section: " + channel.Name + " Property: " + (IniChannelPropsEnum.VaneMountingAngle.Description()) +
				                               ", Value: \"" + vaneMountingAngle.Value + "\" will be rounded to " + 1 + " decimal place.");
						//continue to import, values will be rounded when set below
			        }

			        // The angle is rounded to one decimal, for example 270.46 becomes 270.5.
			        appChannel.VaneMountingAngle = Math.Round(mountingAngle, 1);
		        }
	        }
	        catch
	        {
		        channelErrList.Add("The value in Section: " + channel.Name + " Property: " + (IniChannelPropsEnum.VaneMountingAngle.Description()) + " Value: \"" +
		                           vaneMountingAngle.Value + "\" must be a double. The value has not been imported.");
	        }
        }

		/// <summary>
		/// Parse Channel SCM from the ini and place the results into the channelRates Instance targeted.
		/// </summary>
		/// <param name="channel">Section of the ini being processed (should be a channel #)</param>
		/// <param name="appChannel">Object to store the parsed Channel SCM</param>
		/// <param name="channelNum">Channel Number to determine if a channel number corresponds with this value.</param>
		/// <param name="channelErrList">Errors that occur during this method are stored here.</param>
		/// <param name="channelWarningList">Warnings that occur during this method are stored here.</param>
		private void ParseChannelSCM(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> channelErrList, List<string> channelWarningList)
        {
	        var channelSCM = channel.Properties.GetProperty((IniChannelPropsEnum.SCM.Description()));
	        if (channelSCM == null) return;
	        // SCM is accepted only from channel 20 upward, so on channels 1 to 19 it is an error
	        // rather than being silently ignored.
	        if (channelNum < 20)
	        {
		        channelErrList.Add("Channel: " + channel.Name + " The property in Section: " + (IniChannelPropsEnum.SCM.Description()) + " is not valid for channels 1-19. The value has not been imported.");
		        return;
	        }

	        var validationMessage = ChannelRatesValidator.Validator.ValidateSCMTypeString(channelSCM.Value);
	        if (validationMessage.Count > 0)
	        {
		        channelErrList.AddRange(validationMessage.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
	        }
	        else
	        {
		        // The value is trimmed, then converted. Validation was done on the untrimmed
		        // string.
		        appChannel.SCMType = channelSCM.Value.Trim().ConvertToSVSCMTYPE();
	        }
        }

    }
}
