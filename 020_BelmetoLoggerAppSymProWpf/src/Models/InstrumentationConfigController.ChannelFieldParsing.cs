/*
 * Reads the properties of one INI channel section into a ChannelRates object and collects readable
 * error and warning text about them. Each Parse method looks up a single property by its enum
 * description, and does nothing when the lookup returns null. Otherwise it validates the value,
 * converts or rounds it and stores it, or it appends a message and leaves the field as it was. The
 * Check methods then read the fields already set on the channel, flag settings that do not fit its
 * data type or channel number, and in two cases change a value and report the change. One error
 * list and one warning list are shared across all these calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using Belmeto.Common;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.PortalStrings;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
	#region Usings

	using GalaSoft.MvvmLight.Command;
	using ViewModels;

	#endregion

	/// <summary>
	/// Provides control logic for the InstrumentationConfig object.
	/// </summary>
	public partial class InstrumentationConfigController
	{

		#region Constructors

		#endregion

		#region Methods


		#region Sections/Channels Parsing


		/// <summary>
		/// Only an invalid mode string counts as a problem here. Each validator message is wrapped
		/// with the section name and added to channelErrList, and DataMode keeps its earlier value.
		/// The warning list is accepted but never written.
		/// </summary>
		private void ParseChannelMode(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty mode = channel.Properties.GetProperty(IniChannelPropsEnum.Mode.Description());
			if (mode != null)
			{
				IList<string> messages = ChannelRatesValidator.Validator.ValidateModeString(mode.Value);
                if (messages.Count > 0)
                {
					channelErrList.AddRange(messages.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
				}
				else
				{
					// The validator checks the raw text, but the conversion uses the trimmed text,
					// so surrounding spaces do not change the stored mode.
					appChannel.DataMode = mode.Value.Trim().ConvertToSVDataMode();
				}
            }
		}

		/// <summary>
		/// Follows the same pattern as mode parsing: validator messages become errors and MathType
		/// stays unchanged, otherwise the trimmed text is converted and stored.
		/// </summary>
		private void ParseChannelMathType(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList)
		{
			IniFileProperty property = channel.Properties.GetProperty(IniChannelPropsEnum.MathType.Description());
			if (property != null)
			{
				var messages = ChannelRatesValidator.Validator.ValidateMathTypeString(property.Value);
				if (messages.Count > 0)
				{
					channelErrList.AddRange(messages.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
				}
				else
				{
					appChannel.MathType = property.Value.Trim().ConvertToChannelMathType();
				}
			}
		}

		private void ParseChannelReferenceVoltage(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList)
		{
			IniFileProperty refVoltage = channel.Properties.GetProperty(IniChannelPropsEnum.ReferenceVoltage.Description());
			if (refVoltage != null)
			{
				// If validation fails, ReferenceVoltage is left unchanged. The messages carry a
				// "Warning:" prefix, but they are added to channelErrList, not to a warning list.
				var messages = ChannelRatesValidator.Validator.ValidateReferenceVoltageString(refVoltage.Value);

				if (messages.Count > 0)
				{
					channelErrList.AddRange(messages.Select(error => "Warning: The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
				}
				else
				{
					appChannel.ReferenceVoltage = refVoltage.Value.Trim().ConvertToChannelReferenceVoltage();
				}
			}
		}

		/// <summary>
		/// Returns true only when a Type property is present and rejected. A missing property or a
		/// valid type returns false.
		/// </summary>
		private bool ParseChannelType(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty type = channel.Properties.GetProperty(IniChannelPropsEnum.Type.Description());
			bool needsNewDeviceType = false;
			if (type != null)
			{
				// Validation depends on whether the channel reports extended analog support, so
				// the same type string can pass on one channel and fail on another.
				var messages = ChannelRatesValidator.Validator.ValidateTypeString(type.Value, appChannel.IsExtendedAnalogSupported);

                if (messages.Count > 0)
                {
                    channelErrList.AddRange(messages.Select(error =>
                        error + " " + channel.Name + " Imported values will need to verified before saving to logger. "));
	                // A rejected type leaves DataType unchanged. The caller receives true through
	                // the return value, and the message tells the user to verify the imported
	                // values.
	                needsNewDeviceType = true;
                }
				else
				{
					// The conversion uses the instrument configuration's extended analog flag, not
					// the per-channel flag passed to the validator above.
					appChannel.DataType = type.Value.Trim().ConvertToSVDataType(InstrumentConfig.SupportsExtendedAnalog);
				}
			}
			return needsNewDeviceType;
		}

		private void ParseChannelDescription(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty description = channel.Properties.GetProperty(IniChannelPropsEnum.Description.Description());
			if (description != null)
			{
				// A blank or whitespace-only description is copied as is, without trimming, and
				// skips the length check.
				if (string.IsNullOrWhiteSpace(description.Value))
				{
					appChannel.Description = description.Value;
				}
				else
				{
					var descString = description.Value;
					// TrimDescription may shorten descString in place through ref and returns
					// warning messages. The value is still imported, so its problems go to the
					// warning list, not the error list.
					var messages = ChannelRatesValidator.Validator.TrimDescription(ref descString);

					if (messages.Count > 0)
					{
						channelWarningList.AddRange(messages.Select(warning => "Warning: The value in Section: " + channel.Name + " " + warning));
					}
					// The value stored is the one returned through ref and then trimmed, not the
					// original property text.
					appChannel.Description = descString.Trim();
				}
			}
		}

		private void ParseChannelSerialNumber(IniFileSection channel, ChannelRates appChannel, List<string> channelWarningList)
		{
			IniFileProperty serialNumber = channel.Properties.GetProperty(IniChannelPropsEnum.SerialNumber.Description());
			if (serialNumber != null)
			{
				// Works the same way as the description: blank values are stored as is, and other
				// values are shortened through TrimSerialNumber and stored even when it returns
				// warnings.
				if (string.IsNullOrWhiteSpace(serialNumber.Value))
				{
					appChannel.SerialNum = serialNumber.Value;
				}
				else
				{
					var serialString = serialNumber.Value;
					var messages = ChannelRatesValidator.Validator.TrimSerialNumber(ref serialString);

					if (messages.Count > 0)
					{
						channelWarningList.AddRange(messages.Select(warning => "Warning: The value in Section: " + channel.Name + " " + warning));
					}
					appChannel.SerialNum = serialString.Trim();
				}
			}
		}

		private void ParseChannelHeight(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty height = channel.Properties.GetProperty(IniChannelPropsEnum.Height.Description());
			if (height != null)
			{
				if (string.IsNullOrWhiteSpace(height.Value))
				{
					// A blank height clears any earlier value to null instead of keeping it.
					appChannel.Height = null;
				}
				else
				{
					// The try covers parsing, validation and rounding. Any exception in this
					// block, including a culture-dependent FormatException from double.Parse, is
					// reported as "must be a double".
					try
					{
						double value = double.Parse(height.Value.Trim());
                        var messages = ChannelRatesValidator.Validator.ValidateHeight(value);

                        // A value out of range is rejected as a whole. Height keeps its previous
                        // value and no rounding warning is added.
                        if (messages.Count > 0)
                        {
							channelErrList.AddRange(messages.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
						}
                        else
                        {
                            // The decimal places are counted on the trimmed text, not on the
                            // parsed double. For example, "12.5" gives no warning, while "1.125"
                            // has three places and gives a warning.
                            if (height.Value.Trim().FindDecimalPlaces() > 2)
                            {
                                channelWarningList.Add("Warning: The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.Height.Description() + ", Value: \"" + height.Value + "\"" + " will be rounded to " + 2.ToString() + " decimal places.");
                            }

                            // Away-from-zero rounding means a midpoint rounds up in magnitude. For
                            // example, 1.125 is stored as 1.13 and -1.125 as -1.13.
                            appChannel.Height = Math.Round(value,
                                2, MidpointRounding.AwayFromZero);
                        }
					}
					catch
					{
						channelErrList.Add("The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.Height.Description() + " Value: \"" + height.Value + "\" must be a double. The value has not been imported.");
					}
				}
			}
		}

		private void ParseChannelBoomBearing(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty boomBearing = channel.Properties.GetProperty(IniChannelPropsEnum.BoomBearing.Description());
			if (boomBearing != null)
			{
				if (string.IsNullOrWhiteSpace(boomBearing.Value))
				{
					// A blank bearing clears Bearing to null. Non-blank text follows the same
					// parse, validate and round path as height, but with one decimal place.
					appChannel.Bearing = null;
				}
				else
				{
					try
					{
                        double value = double.Parse(boomBearing.Value.Trim());
                        var messages = ChannelRatesValidator.Validator.ValidateBoomBearing(value);

						if (messages.Count > 0)
						{
							channelErrList.AddRange(messages.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
						}
						else
						{
							if (boomBearing.Value.Trim().FindDecimalPlaces() > 1)
                            {
                                channelWarningList.Add("Warning: The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.BoomBearing.Description() + ", Value: \"" + boomBearing.Value + "\"" + " will be rounded to " + 1.ToString() + " decimal place.");
                            }

                            appChannel.Bearing = Math.Round(value,
                                1, MidpointRounding.AwayFromZero);
						}
                    }
					catch
					{
						channelErrList.Add("The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.BoomBearing.Description() + " Value: \"" + boomBearing.Value + "\" must be a double. The value has not been imported.");
					}
				}
			}
		}

        internal void ParseChannelScaleFactor(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
        {
            IniFileProperty scaleValueProperty = channel.Properties.GetProperty(IniChannelPropsEnum.ScaleFactor.Description());
            if (scaleValueProperty != null)
            {
                // Only an empty string sets Slope to 0. A whitespace-only value trims to empty,
                // double.Parse throws, and the catch records a "must be a double" error.
                if (string.IsNullOrEmpty(scaleValueProperty.Value))
                {
                    appChannel.Slope = 0;
                }
                else
                {
                    try
                    {
                        var inputScaleValue = double.Parse(scaleValueProperty.Value.Trim());
                        var messages = ChannelRatesValidator.Validator.ValidateScaleFactor(inputScaleValue);

                        if (messages.Count > 0)
                        {
                            channelErrList.AddRange(messages.Select(error =>
                                "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
                        }
                        else
                        {
                            // The precision depends on DataType, so DataType must already be set
                            // when this runs. PeakDirVane channels keep 4 places and all other
                            // types keep 5.
                            var scaleDecimalPlaces = appChannel.DataType == SVDataType.PeakDirVane ? 4 : 5;
                            if (scaleValueProperty.Value.Trim().FindDecimalPlaces() > scaleDecimalPlaces)
                            {
                                channelWarningList.Add("Warning: The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.ScaleFactor.Description() + ", Value: \"" + scaleValueProperty.Value + "\"" + " will be rounded to " + scaleDecimalPlaces.ToString() + " decimal places.");
                            }

                            // This overload uses the default midpoint rounding, which is to even,
                            // unlike the away-from-zero rounding used for height and bearing. For
                            // example, with 5 places, 0.1234567 becomes 0.12346.
                            appChannel.Slope = Math.Round(inputScaleValue, scaleDecimalPlaces);
                        }
                    }
                    catch
                    {
                        channelErrList.Add("The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.ScaleFactor.Description() + " Value: \"" + scaleValueProperty.Value + "\" must be a double. The value has not been imported.");
                    }
                }
            }
        }

		private void ParseChannelOffset(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty offsetValue = channel.Properties.GetProperty(IniChannelPropsEnum.Offset.Description());
			if (offsetValue != null)
			{
                // An empty offset becomes 0, not null. This matters to CheckTotalizer, which warns
                // whenever Offset is non-null.
                if (string.IsNullOrEmpty(offsetValue.Value))
				{
					appChannel.Offset = 0;
				}
				else
				{
					try
					{
						var inputScaleValue = double.Parse(offsetValue.Value.Trim());
						var messages = ChannelRatesValidator.Validator.ValidateOffset(inputScaleValue);

						if (messages.Count > 0)
						{
							channelErrList.AddRange(messages.Select(error => "The value in Section: " + channel.Name + " " + error + " The value has not been imported."));
						}
						else
						{
							// The warning and rounding use the same 5-place limit for every data
							// type. For example, "0.1234567" is stored as 0.12346, with default
							// to-even rounding.
							if (offsetValue.Value.Trim().FindDecimalPlaces() > 5)
                            {
                                channelWarningList.Add("Warning: The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.Offset.Description() + ", Value: \"" + offsetValue.Value + "\"" + " will be rounded to " + 5.ToString() + " decimal places.");
                            }

                            appChannel.Offset = Math.Round(inputScaleValue, 5);
						}
                    }
					catch
					{
						channelErrList.Add("The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.Offset.Description() + " Value: \"" + offsetValue.Value + "\" must be a double. The value has not been imported.");
					}
				}
			}
		}

		private void ParseChannelAnemSignalType(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty signalType = channel.Properties.GetProperty(IniChannelPropsEnum.AnemSignalType.Description());
			if (signalType != null)
			{
				// An empty or whitespace-only value means coil mode. Matching ignores case and
				// surrounding spaces, so " PULSED " selects pulsed mode.
				if (signalType.Value.ToLowerInvariant().Trim() == "coil" || string.IsNullOrWhiteSpace(signalType.Value))
				{
					appChannel.Coil = true;
				}
				else if (signalType.Value.ToLowerInvariant().Trim() == "pulsed")
				{
					// Coil is used later by CheckAnem, which turns off Pullup when a coil
					// anemometer also has pullup enabled.
					appChannel.Coil = false;
				}
				else
				{
					channelErrList.Add("The value in Section: " + channel.Name + " property: " + IniChannelPropsEnum.AnemSignalType.Description() + " Value: \"" + signalType.Value + "\" is in the wrong format. Valid values are 'Coil' and 'Pulsed'. The value has not been imported.");
				}
			}
		}

		private void ParseChannelAnemPullup(IniFileSection channel, ChannelRates appChannel, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty pullUp = channel.Properties.GetProperty(IniChannelPropsEnum.AnemPullup.Description());
			if (pullUp != null)
			{
				// Only the exact words enabled and disabled are accepted, ignoring case and
				// surrounding spaces.
				if (pullUp.Value.ToLowerInvariant().Trim() == "enabled")
				{
					appChannel.Pullup = true;
				}
				else if (pullUp.Value.ToLowerInvariant().Trim() == "disabled" || string.IsNullOrEmpty(pullUp.Value))
				{
					appChannel.Pullup = false;
				}
				else
				{

					channelErrList.Add("The value in Section: " + channel.Name + " Property: " + IniChannelPropsEnum.AnemPullup.Description() + " Value: \"" + pullUp.Value + "\" is in the wrong format. Valid values are 'Enabled' and 'Disabled'. The value has not been imported.");
				}
			}
		}

		private void ParseChannelAnemHighSpeed(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty anem = channel.Properties.GetProperty(IniChannelPropsEnum.AnemHighSpeed.Description());
			if (anem != null)
			{
				// The high-speed filter is accepted only on channel numbers 8 and 9. On other
				// channels the property is dropped with a warning, not an error, so the import
				// still counts as clean.
				if (channelNum == 8 || channelNum == 9)
				{
					if (anem.Value.ToLowerInvariant().Trim() == "enabled")
					{
						appChannel.FastFilter = true;
					}
					else if (anem.Value.ToLowerInvariant().Trim() == "disabled" || string.IsNullOrWhiteSpace(anem.Value))
					{
						// On channels 8 and 9, a blank or whitespace-only value also means
						// disabled.
						appChannel.FastFilter = false;
					}
					else
					{
						channelErrList.Add("The value in Section: " + channel.Name + " property: " + IniChannelPropsEnum.AnemHighSpeed.Description() + " Value: \"" + anem.Value + "\" is in the wrong format. Valid values are 'Enabled' and 'Disabled'. The value has not been imported.");
					}
				}
				else
				{
					channelWarningList.Add("Warning: The value in Section: " + channel.Name + " property: " + IniChannelPropsEnum.AnemHighSpeed.Description() + " is only valid for channels 8 and 9. The value has not been imported.");
				}
			}
		}

		private void ParseChannelUnits(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> channelErrList, List<string> channelWarningList)
		{
			IniFileProperty units = channel.Properties.GetProperty(IniChannelPropsEnum.Units.Description());
			if (units != null)
			{
				// Units are rejected with an error on channels numbered 12 or below. For example,
				// channel 12 gets the error and channel 13 is parsed.
				if (channelNum <= 12)
				{
					channelErrList.Add("The property in Section: " + channel.Name + " " + IniChannelPropsEnum.Units.Description() + " is not valid for channels 1-12. The value has not been imported.");
				}
				else
				{
                    if (string.IsNullOrWhiteSpace(units.Value))
					{
						// Blank units are stored untrimmed. Other values are shortened through
						// TrimUnits by ref, and the result is stored even when warnings are added.
						appChannel.Units = units.Value;
					}
					else
					{
						var unitsString = units.Value;
						var messages = ChannelRatesValidator.Validator.TrimUnits(ref unitsString);
	                    if (messages.Count > 0)
	                    {
		                    channelWarningList.AddRange(messages.Select(warning => "Warning: The value in Section: " + channel.Name + " " + warning));
	                    }
	                    appChannel.Units = unitsString.Trim();
					}
				}
			}
		}

		private bool ChannelTypeValidations(IniFileSection channel, int channelNum, ChannelRates appChannel, List<string> errList, List<string> warningList)
		{
			// Runs every type check in turn. Each check acts only when DataType matches its own
			// type, so at most one of them does more than return.
			bool channelChanged;
			CheckAnem(channel, appChannel, errList, warningList);
			CheckAnalog(channel, appChannel, errList, warningList);
			CheckAnalogSimple(channel, appChannel, errList, warningList);
			CheckTotalizer(channel, appChannel, errList, warningList);
			// Only CheckVane's result decides the returned flag. CheckAnem is called for its side
			// effects, and its own result is discarded.
			channelChanged = CheckVane(channel, appChannel, channelNum, errList, warningList);

			return channelChanged;
		}

		private void CheckTotalizer(IniFileSection channel, ChannelRates appChannel, List<string> errList, List<string> warningList)
		{
			// Totalizer channels reuse the vane-property warnings and also warn about Offset.
			if (appChannel.DataType == SVDataType.Totalizer)
			{
				CheckForVaneProperties(channel, appChannel, errList, warningList);

                // Offset is warned about but not cleared. Because an empty Offset key was parsed
                // as 0, even an empty entry produces this warning.
                if (appChannel.Offset != null)
				{
					warningList.Add("Warning Channel: " + channel.Name + " Totalizers do not use the Offset setting and will be ignored.");
				}
			}
		}

		private void CheckAnalogSimple(IniFileSection channel, ChannelRates appChannel, List<string> errList, List<string> warningList)
		{
			// Simple and AnalogRaw channels only get the vane-property warnings.
			if (appChannel.DataType == SVDataType.Simple)
			{
				CheckForVaneProperties(channel, appChannel, errList, warningList);
			}
		}

		private void CheckAnalog(IniFileSection channel, ChannelRates appChannel, List<string> errList, List<string> warningList)
		{
			if (appChannel.DataType == SVDataType.AnalogRaw)
			{
				CheckForVaneProperties(channel, appChannel, errList, warningList);
			}
		}

		internal bool CheckVane(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> errList, List<string> warningList)
		{
			bool channelChanged = false;
			// IsAnyVane covers every vane data type, including PeakDirVane, which is then excluded
			// from the units rule below.
			if (appChannel.DataType.IsAnyVane())
			{
				// Units read here must already be parsed, because any value other than "Deg" is
				// replaced by "Deg". For example, units "m/s" on a vane channel becomes "Deg" with
				// a warning.
				if (appChannel.Units != "Deg" && appChannel.DataType != SVDataType.PeakDirVane)
				{
					warningList.Add("Warning Channel: " + channel.Name + " Wind Vanes do not use the Units setting and will be ignored.");
					appChannel.Units = "Deg";
				}

				// The channel's SCM type must be one of the six listed vane-capable types. If it
				// is not, only a warning is added and SCMType stays unchanged.
				if (appChannel.SCMType != SVSCMTYPE.WN75 &&
					appChannel.SCMType != SVSCMTYPE.BELMETO200P &&
					appChannel.SCMType != SVSCMTYPE.BELMETO200PChina &&
					appChannel.SCMType != SVSCMTYPE.BELMETO200PCanada &&
					appChannel.SCMType != SVSCMTYPE.WindSentry1 &&
					appChannel.SCMType != SVSCMTYPE.WindSentry2)
				{
					warningList.Add("Warning: " + channel.Name + " P-SCM Type is set to a non-Wind Vane type SCM.");
				}
			}
			return channelChanged;
		}

		/// <summary>
		/// Checks anemometer channels for issues.
		/// </summary>
		private bool CheckAnem(IniFileSection channel, ChannelRates appChannel, List<string> errList, List<string> warningList)
		{
			// Anemometer checks read Coil and Pullup as they already stand on appChannel, so they
			// reflect whatever earlier parsing set.
			if (appChannel.DataType == SVDataType.Anem)
			{
				CheckForVaneProperties(channel, appChannel, errList, warningList);

				// Coil mode and pullup cannot be combined. Pullup is forced off and true is
				// returned to mark the channel as changed.
				if (appChannel.Coil && appChannel.Pullup)
				{
					warningList.Add("Warning: Channel: " + channel.Name + " Anemometers in Coiled Mode can not have Pullup enabled. Pullup will be disabled. ");
					appChannel.Pullup = false;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks vane dead band and Mounting Angle to ensure they dont exist if channel is not a vane.
		/// </summary>
		private void CheckForVaneProperties(IniFileSection channel, ChannelRates appChannel, List<string> errList, List<string> warningList)
		{
			// These checks only warn. VaneMountingAngle and both dead-band values stay on
			// appChannel, so a later step must ignore or clear them.
			if (appChannel.VaneMountingAngle != null)
			{
				warningList.Add("Warning Channel: " + channel.Name + " Vane Mounting Angle is not valid for non Wind Vane Channel Types and will be ignored.");
			}

			if (appChannel.VaneDeadBandEast != null)
			{
				warningList.Add("Warning Channel: " + channel.Name + " North East Dead Band Compensation is not valid for non Wind Vane Channel Types and will be ignored.");
			}

			if (appChannel.VaneDeadBandWest != null)
			{
				warningList.Add("Warning Channel: " + channel.Name + " North West Dead Band Compensation is not valid for non Wind Vane Channel Types and will be ignored.");
			}
		}

		/// <summary>
		/// Checks the channel depending on the channel number and properties
		/// </summary>
		/// <param name="channel">Section to parse</param>
		/// <param name="channelNum">Channel Number</param>
		/// <param name="appChannel">The application channel</param>
		/// <param name="errList">List of Erros</param>
		/// <param name="warningList">List of Warnings</param>
		/// <returns>True if Channel Type has changed</returns>
		private bool ChannelNumberValidations(IniFileSection channel, int channelNum, ChannelRates appChannel, List<string> errList, List<string> warningList, BaseSensorConfigViewModel sensorVM)
		{
			// Each check filters on its own channel-number range, so for any one channel number at
			// most one of them acts.
			bool channelChanged = Channel1to12Check(channel, appChannel, channelNum, errList, warningList);
			// The check call is written before "|| channelChanged" so that it always runs. With
			// the operands swapped, short-circuit evaluation would skip later checks once an
			// earlier one returned true.
			channelChanged = Channel13to15Check(channel, appChannel, channelNum, errList, warningList) || channelChanged;
			channelChanged = Channel16to19Check(channel, appChannel, channelNum, errList, warningList) || channelChanged;
			channelChanged = Channel20to26Check(channel, appChannel, channelNum, errList, warningList) || channelChanged;
			channelChanged = CalculatedChannel100to109Check(channel, appChannel, channelNum, errList, warningList, sensorVM) || channelChanged;
			return channelChanged;
		}

		private bool CalculatedChannel100to109Check(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> errList, List<string> warningList, BaseSensorConfigViewModel sensorVM)
		{
			bool channelChanged = false;
			// Numbers 100 through 109 are treated as calculated channels, and appChannel must then
			// be a ChannelRatesCalculatedBase, otherwise the cast throws InvalidCastException.
			if (channelNum >= 100 && channelNum <= 109)
			{
				// An Isolation or DailySum calculation is rejected when sensorVM reports no
				// support for it. Because && binds tighter than ||, each condition pairs one type
				// with its own support flag.
				if (((ChannelRatesCalculatedBase)appChannel).CalculationType == CalculatedMathFunction.Isolation && !sensorVM.SupportsIsolationCalculation ||
				    ((ChannelRatesCalculatedBase)appChannel).CalculationType == CalculatedMathFunction.DailySum && !sensorVM.SupportsDailySumCalculation)
				{
					// Rejection both sets the changed flag and adds an error saying the channel
					// was not imported. The actual removal is left to the caller.
					channelChanged = true;
					errList.Add("Channel: " + channel.Name + " Unsupported Calculation Type. The channel has not been imported.");
				}
			}
			return channelChanged;
		}

		#endregion



		#endregion
	}
}
