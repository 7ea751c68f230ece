/*
 * Builds the list of sensor definitions offered for one logger channel. It starts from a fixed
 * catalog of built-in ChannelRates entries, added in a set order, and appends entries read from
 * JSON files in the sensor configuration folder. Each entry carries a channel mask in which bit n
 * stands for channel number n. The public constructors keep only the entries whose mask has the
 * chosen channel's bit set, and they drop entries that need extended analog support when the
 * logger lacks it. On loggers with that support they switch vector data types to the extended
 * vector type. Lookups then go by short description, and the first match in list order wins.
 */
using Newtonsoft.Json;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using static Belmeto.LoggerApp.SymPro.UserSettings;

namespace Belmeto.LoggerApp.SymPro.Data
{
    /// <summary>
    /// Because this is an ObservableCollection, each Add raises a change notification. The order of
    /// the adds is the order of the list, and GetByDescription depends on that order, since it
    /// returns the earliest entry with a matching description.
    /// </summary>
    public class SensorList : ObservableCollection<ChannelRates>
    {
        /// <summary>
        /// Channel masks use bit n for channel n, matching the 1 &lt;&lt; channel test in
        /// IsSensorSupported. 0x1FFE sets bits 1 through 12, so bit 0 is clear and channel 0 never
        /// matches this mask.
        /// </summary>
        private const uint Channels1To12 = 0x1FFE;
        /// <summary>
        /// 0x300 is 0x100 + 0x200, bits 8 and 9 only. The one fast-filter pulse entry uses it, so
        /// that entry is offered on channels 8 and 9 alone.
        /// </summary>
        private const uint Channels8To9 = 0x300;
        /// <summary>
        /// 0xE000 sets bits 13, 14 and 15.
        /// </summary>
        private const uint Channels13To15 = 0xE000;
        /// <summary>
        /// The union of 0xE000 (bits 13–15) and 0x7F00000 (bits 20–26). Bits 16 to 19 are clear, so
        /// entries with this mask are not offered for channels 16 through 19.
        /// </summary>
        private const uint Channels13To15And20To26 = 0x7F0E000;
        /// <summary>
        /// Bits 13 through 26 with no gap, so unlike the mask above it also covers channels 16 to
        /// 19.
        /// </summary>
        private const uint Channels13To26 = 0x7FFE000;
        /// <summary>
        /// Bits 16 through 26; channels 13 to 15 are excluded.
        /// </summary>
        private const uint Channels16To26 = 0x7FF0000;
        /// <summary>
        /// Bits 20 through 26 only.
        /// </summary>
        private const uint Channels20To26 = 0x7F00000;
        /// <summary>
        /// Bits 20 through 27. Bit 27 is the ExtendedAnalogChannel bit, so entries with this mask
        /// count as extended analog. On loggers without extended analog support they are dropped
        /// for every channel, even 20–26.
        /// </summary>
        private const uint Channels20To27 = 0xFF00000;
        /// <summary>
        /// Bit 27. IsChannelAnalogExtended tests a mask against this bit, and IsSensorSupported
        /// uses that test to reject extended entries on loggers that lack the feature.
        /// </summary>
        private const uint ExtendedAnalogChannel = 0x8000000;

        /// <summary>
        /// Uses channel 0 with no extended analog support. Since 1 &lt;&lt; 0 = 1 and every mask
        /// constant above leaves bit 0 clear, an entry can pass only if its mask comes from the
        /// ChannelBitfields value given to the 2F vane or from a JSON file, and only if that mask
        /// has bit 0 set.
        /// </summary>
        public SensorList()
            : this(0, false)
        {
        }

        /// <summary>
        /// Supplies a new UserSettingsWrapper and no existing channel, then runs the full build,
        /// load and filter path of the four-argument constructor.
        /// </summary>
        public SensorList(int channel, bool isExtendedAnalogSupported)
            : this(channel, isExtendedAnalogSupported, null, new UserSettingsWrapper())
        {
        }

        /// <summary>
        /// Like the constructor above, but the caller provides the settings wrapper. No existing
        /// channel is inserted.
        /// </summary>
        public SensorList(int channel, bool isExtendedAnalogSupported, IUserSettingsWrapper userSettingsWrapper)
            : this(channel, isExtendedAnalogSupported, null, userSettingsWrapper)
        {
        }

        /// <summary>
        /// Builds the whole unfiltered catalog in a temporary list and then copies across only the
        /// entries that fit the channel. The temporary list comes from the two-argument
        /// constructor, which never calls back into this one, so there is no recursion. An existing
        /// channel, if given, goes through the same filter as every other entry and is dropped
        /// unless its own mask passes.
        /// </summary>
        internal SensorList(int channel, bool isExtendedAnalogSupported, ChannelRates existingChannel, IUserSettingsWrapper userSettingsWrapper)
        {
            // This list holds the existing channel (if any) first, then all built-in entries in
            // the order the two-argument constructor adds them.
            SensorList existingSensorList = new SensorList(existingChannel, isExtendedAnalogSupported);
            // Appends the JSON-defined sensors after the built-ins. Any failure while reading the
            // folder or a file is logged and swallowed inside this call. Construction then goes on
            // with whatever was added before the failure, which may be the built-ins alone.
            FillWithSensorConfigurations(existingSensorList);

            // Iterates in catalog order, so the filtered list keeps the same relative order:
            // existing channel, built-ins, then JSON entries.
            foreach (ChannelRates sensor in existingSensorList)
            {
                // ApplicableChannels is a uint mask cast to ChannelBitfields for the check.
                // Example: channel 14 with Channels13To26 (0x7FFE000) gives 0x7FFE000 & 0x4000 =
                // 0x4000, which is non-zero, so the entry is kept.
                if (IsSensorSupported(channel, (ChannelBitfields)sensor.ApplicableChannels, isExtendedAnalogSupported))
                {
                    // The data type rewrite below applies only on loggers with extended analog
                    // support. Without that support, vector entries keep their type.
                    if (isExtendedAnalogSupported)
                    {
                        // Both plain VECTOR entries and the VECTORCLEARED 2F vane map to the same
                        // extended type. Every other data type is left as it is.
                        if (sensor.DataType == SVDataType.VECTOR || sensor.DataType == SVDataType.VECTORCLEARED)
                        {
                            // This assignment goes through the foreach variable, which compiles
                            // only because ChannelRates is a reference type. It therefore changes
                            // the entry object itself, so an existing channel passed in by the
                            // caller is changed for the caller as well.
                            sensor.DataType = SVDataType.VECTOREXTENDED;
                        }
                    }

                    // Only entries that passed the filter reach this list. The rest of the
                    // temporary list is discarded when the constructor returns.
                    Add(sensor);
                }
            }
        }

        /// <summary>
        /// Builds the unfiltered catalog in a fixed order: an optional existing channel, digital
        /// pulse and voltage entries, the 2F vane, analog vanes, temperature-typed inputs and
        /// finally three Generic entries. Nothing here reads files or filters by channel; the
        /// four-argument constructor does both.
        /// </summary>
        internal SensorList(ChannelRates existingChannel, bool isExtendedAnalogSupported)
        {
            // A null existing channel is skipped, and null is what every public constructor
            // passes.
            if (existingChannel != null)
            {
                // Placed first so that, after filtering, it comes before any built-in or JSON
                // entry with the same description, and GetByDescription returns it.
                Add(existingChannel);
            }

            #region Digital Pulse Counters

            // The digital entries from here to Volts no pu use Channels1To12, except ML Fast,
            // which uses Channels8To9. Each one sets Pullup, Coil and FastFilter explicitly.
            Add(new ChannelRates
            {
                Description = "Pulse cntr",
                LongDescription = "Pulse counter",
                Slope = 0.0935,
                Offset = 0.139,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = false,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Digital In",
                LongDescription = "Digital input",
                Slope = 1.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = true,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            // Same slope and offset as 100k ohm ext further down. The two entries differ only in
            // descriptions and in the Pullup and Coil flags, which are swapped.
            Add(new ChannelRates
            {
                Description = "100k ohm pot",
                LongDescription = "100k ohm pot input",
                Slope = 0.765,
                Offset = 0.35,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = true,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            // The first entry with Pullup set. The next entry has the same slope and offset, with
            // Pullup cleared and Coil set instead.
            Add(new ChannelRates
            {
                Description = "<50k pot",
                LongDescription = "<50k ohm pot input",
                Slope = 0.6201,
                Offset = 0.27,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = true,
                Coil = false,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "<50k pot Cil",
                LongDescription = "<50k ohm pot with coil input",
                Slope = 0.6201,
                Offset = 0.27,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = true,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            // The only digital entry with a non-zero Height (60). Its offset is negative, unlike
            // the other pulse entries.
            Add(new ChannelRates
            {
                Description = "VaneAux 360",
                LongDescription = "Auxillary input with options for 3/8 mechanical counter and 8-14V bias.",
                Slope = 0.5,
                Offset = -0.5,
                ClearSN = true,
                Height = 60.0,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = false,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "VaneAux 540",
                LongDescription = "Auxillary input with options for 7/16 mechanical and coil rotor",
                Slope = 0.572,
                Offset = 1.0,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = true,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Anem Gill",
                LongDescription = "Gill Anemometer",
                Slope = 0.0514,
                Offset = 0.154,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = false,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            // The only entry with FastFilter set and the only one limited to channels 8 and 9. On
            // any other channel number the filter drops it.
            Add(new ChannelRates
            {
                Description = "ML Fast",
                LongDescription = "BELMETO ComboV4 Smoothed Fast Channel 1",
                Slope = 0.0978,
                Offset = 0,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels8To9,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = true,
                FastFilter = true,
                Units = "pulses/min",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "PLA",
                LongDescription = "PLASTIMO Anemometer",
                Slope = 0.0462,
                Offset = 0.21,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = false,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "100k ohm ext",
                LongDescription = "100k ohm pot input with Extended Aux connector.",
                Slope = 0.765,
                Offset = 0.35,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = true,
                Coil = false,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            // Has the same settings as Digital In above. Only the short and long descriptions tell
            // the two apart.
            Add(new ChannelRates
            {
                Description = "Dig Input ext",
                LongDescription = "Dig Input ext",
                Slope = 1.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = true,
                FastFilter = false,
                Units = "pulses/min",
                IsReleased = true
            });

            // Switches to the VOLTAGE data type with Volts units and Pullup set. Volts no pu below
            // clears Pullup and uses a slope of 1.0 in place of 0.254.
            Add(new ChannelRates
            {
                Description = "Volts",
                LongDescription = "Voltage",
                Slope = 0.254,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.VOLTAGE,
                Pullup = true,
                Coil = false,
                FastFilter = false,
                Units = "Volts",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Volts no pu",
                LongDescription = "Volts no pu",
                Slope = 1.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.VOLTAGE,
                Pullup = false,
                Coil = false,
                FastFilter = false,
                Units = "Volts",
                IsReleased = true
            });

            // Adds the single 2F vane entry, built by GetChannelRateForAuxSensors. Extended
            // loggers get the ANALOG_ALL mask with MIXED excitation mode, and the others get
            // ANALOG_NOT_16TO19 with SWITCHED mode. Either way it sits after the digital entries
            // and before the other vanes.
            if (isExtendedAnalogSupported)
            {
                Add(GetChannelRateForAuxSensors(ChannelBitfields.ANALOG_ALL, SVChannelExcitationMode.MIXED));
            }
            else
            {
                Add(GetChannelRateForAuxSensors(ChannelBitfields.ANALOG_NOT_16TO19, SVChannelExcitationMode.SWITCHED));
            }

            // The vane and direction entries from here to DW180 use the VECTOR data type, which
            // the four-argument constructor turns into VECTOREXTENDED on extended loggers. All of
            // them use Channels13To15And20To26 except Vane 180, which uses Channels13To26.
            Add(new ChannelRates
            {
                DataType = SVDataType.VECTOR,
                Description = "Vane 360",
                LongDescription = "BELMETO 200P Wind Vane 360 degree [Deg]",
                Slope = 144.0,
                Offset = 0.0,
                ClearSN = true,
                VaneMountingAngle = 180.0,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To15And20To26,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.Exc_5V0,
                SCMType = SVSCMTYPE.SCM200P_WINDDIR,
                ReferenceVoltage = ChannelReferenceVoltage.VoltageValue5V0,
                VaneDeadBandWest = 4,
                VaneDeadBandEast = 4,
                Units = "Deg",
                IsReleased = true
            });

            // Unlike the other vanes, Vane 180 uses SWITCHED excitation mode and switched
            // excitation. It also has a negative offset, an explicit Bearing of 90 and a mounting
            // angle of 270.
            Add(new ChannelRates
            {
                DataType = SVDataType.VECTOR,
                Description = "Vane 180",
                LongDescription = "Vane mechanical rotor 180 degrees",
                Slope = 180.0,
                Offset = -90.0,
                Bearing = 90.0,
                Height = 0.0,
                ClearSN = true,
                VaneMountingAngle = 270.0,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To26,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.SWITCHED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_WINDDIR,
                ReferenceVoltage = ChannelReferenceVoltage.VoltageValue5V0,
                VaneDeadBandWest = 0,
                VaneDeadBandEast = 0,
                Units = "Deg",
                IsReleased = true
            });

            // Dead bands can be fractional. This entry sets 1.8 on both sides, while the Rev1 and
            // Rev2 entries below use 0 with otherwise the same slope, offset and excitation.
            Add(new ChannelRates
            {
                Description = "Bidirectional Direction",
                LongDescription = "BELMETO Bidirectional Wind Direction",
                Slope = 144.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To15And20To26,
                DataType = SVDataType.VECTOR,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.Exc_5V0,
                SCMType = SVSCMTYPE.SCM200P_WINDDIR,
                ReferenceVoltage = ChannelReferenceVoltage.VoltageValue5V0,
                VaneMountingAngle = 180.0,
                VaneDeadBandWest = 1.8,
                VaneDeadBandEast = 1.8,
                Units = "Deg",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Bidirectional Direction Rev1",
                LongDescription = "Bidirectional Wind Direction as found on early V4 combo boxes upgraded to support 16,17,18,19 - SCM200P-WINDDIR18A type.",
                Slope = 144.0,
                Offset = 0.0,
                ClearSN = true,
                VaneMountingAngle = 180.0,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To15And20To26,
                DataType = SVDataType.VECTOR,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.Exc_5V0,
                ReferenceVoltage = ChannelReferenceVoltage.VoltageValue5V0,
                SCMType = SVSCMTYPE.SCM200P_WINDDIR,
                VaneDeadBandWest = 0,
                VaneDeadBandEast = 0,
                Units = "Deg",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Bidirectional Direction Rev2",
                LongDescription = "Bidirectional Wind Direction as found on V4 Combo boxes prototypes - SCM200P-WINDDIR18A type.",
                Slope = 144.0,
                Offset = 0.0,
                ClearSN = true,
                VaneMountingAngle = 180.0,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To15And20To26,
                DataType = SVDataType.VECTOR,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.Exc_5V0,
                ReferenceVoltage = ChannelReferenceVoltage.VoltageValue5V0,
                SCMType = SVSCMTYPE.SCM200P_WINDDIR,
                VaneDeadBandWest = 0,
                VaneDeadBandEast = 0,
                Units = "Deg",
                IsReleased = true
            });

            // The dead band is asymmetric here: 5 on the west side and 0 on the east. No
            // VaneMountingAngle is set, so this entry keeps the ChannelRates default rather than
            // the 180 used by its neighbours.
            Add(new ChannelRates
            {
                Description = "Vane X2",
                LongDescription = "BELMETO Vane/x2",
                Slope = 144.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To15And20To26,
                DataType = SVDataType.VECTOR,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.Exc_5V0,
                ReferenceVoltage = ChannelReferenceVoltage.VoltageValue5V0,
                SCMType = SVSCMTYPE.SCM200P_WINDDIR,
                VaneDeadBandWest = 5,
                VaneDeadBandEast = 0,
                Units = "Deg",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "DW180 [Excitation]",
                LongDescription = "BELMETO Depolarized Wiper 180",
                Slope = 144.0,
                Offset = 0.0,
                ClearSN = true,
                VaneMountingAngle = 180.0,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To15And20To26,
                DataType = SVDataType.VECTOR,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.Exc_5V0,
                ReferenceVoltage = ChannelReferenceVoltage.VoltageValue5V0,
                SCMType = SVSCMTYPE.SCM200P_WINDDIR,
                VaneDeadBandWest = 0,
                VaneDeadBandEast = 0,
                Units = "Deg",
                IsReleased = true
            });

            // Set up on the same vector path as the vanes (VECTOR, WINDSENSOR, Deg). It uses
            // external excitation, an external reference and the analog-ext SCM type, and it
            // covers channels 16 to 26.
            Add(new ChannelRates
            {
                Description = "BELMETO Thm 5K",
                LongDescription = "BELMETO Type 110-5K 5k Stainless Thermistor",
                Slope = 72.0,
                Offset = 0.0,
                ClearSN = true,
                VaneMountingAngle = 180.0,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels16To26,
                DataType = SVDataType.VECTOR,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                ReferenceVoltage = ChannelReferenceVoltage.ADREFERENCE_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_EXT,
                VaneDeadBandWest = 0,
                VaneDeadBandEast = 0,
                Units = "Deg",
                IsReleased = true
            });

            // From here most analog entries use the Temperature data type, so the
            // vector-to-extended rewrite never touches them. Some set DataMode to MILIVOLTS and
            // some, like this one, leave it unset.
            Add(new ChannelRates
            {
                Description = "Optic S",
                LongDescription = "Optical slotted sensor",
                Slope = 55.55,
                Offset = -86.38,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_EXT,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Optic F",
                LongDescription = "Optical fork sensor",
                Slope = 44.74364,
                Offset = -40.85555,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To26,
                DataType = SVDataType.Temperature,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_EXT,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "RTD/5V",
                LongDescription = "RTD/5V input",
                Slope = 65.0,
                Offset = -40.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels16To26,
                DataType = SVDataType.Temperature,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.SWITCHED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_VOLTAGE_TEMP,
                Units = "°F",
                IsReleased = true
            });

            // Uses Channels20To27, and its bit 27 marks the entry as extended analog. Without
            // extended support, IsSensorSupported rejects it on every channel, including 20 to 26.
            // The thermistor coefficients are double literals cast to decimal.
            Add(new ChannelRates
            {
                Description = "NTC 5K 90",
                LongDescription = "NTC 5K 90",
                Slope = 1.0,
                Offset = -273.15,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To27,
                DataType = SVDataType.TC_CELCIUS,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                ReferenceVoltage = ChannelReferenceVoltage.ADREFERENCE_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_THM,
                Units = "°F",
                IsReleased = true,

                ThermistorA = (decimal).001032,
                ThermistorB = (decimal)0.0002387,
                ThermistorC = (decimal)0.000000158,
            });

            // Same settings and thermistor coefficients as NTC 5K 90. The two are told apart only
            // by their descriptions.
            Add(new ChannelRates
            {
                Description = "NTC 5K 80",
                LongDescription = "NTC 5K 80",
                Slope = 1.0,
                Offset = -273.15,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To27,
                DataType = SVDataType.TC_CELCIUS,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                ReferenceVoltage = ChannelReferenceVoltage.ADREFERENCE_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_THM,
                Units = "°F",
                IsReleased = true,

                ThermistorA = (decimal).001032,
                ThermistorB = (decimal)0.0002387,
                ThermistorC = (decimal)0.000000158,
            });

            // The only built-in entry using the MIXED2 SCM type. It is also the only one that
            // pairs MIXED excitation mode with switched excitation.
            Add(new ChannelRates
            {
                Description = "Dig Vane Clw",
                LongDescription = "Slotted optical encoder. Dangerous - clockwise direction",
                Slope = 217.9,
                Offset = 105.5,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels16To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_MIXED2,
                Units = "°F",
                IsReleased = true,
            });

            // Vane DIG, Anem DIG and Anem LF share every setting except Slope and Offset.
            Add(new ChannelRates
            {
                Description = "Vane DIG",
                LongDescription = "Slotted optical encoder with reverse sync for a 2nd quad SCM",
                Slope = 243.871,
                Offset = 494.427,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To26,
                DataType = SVDataType.Temperature,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_EXT,
                Units = "°F",
                IsReleased = true,
            });

            Add(new ChannelRates
            {
                Description = "Anem DIG",
                LongDescription = "Slotted optical encoder",
                Slope = 243.71412,
                Offset = 493.88966,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To26,
                DataType = SVDataType.Temperature,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_EXT,
                Units = "°F",
                IsReleased = true,
            });

            Add(new ChannelRates
            {
                Description = "Anem LF",
                LongDescription = "Low frequency slotted optical encoder",
                Slope = 243.89926,
                Offset = 494.73295,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To26,
                DataType = SVDataType.Temperature,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_EXT,
                Units = "°F",
                IsReleased = true,
            });

            // Vane RC360 and Anem RC360 differ only in descriptions and slope (1000 against 100).
            // Both are limited to channels 20 to 26.
            Add(new ChannelRates
            {
                Description = "Vane RC360",
                LongDescription = "Vane RC360",
                Slope = 1000.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT,
                Units = "°F",
                IsReleased = true,
            });

            Add(new ChannelRates
            {
                Description = "Anem RC360",
                LongDescription = "Anem RC360",
                Slope = 100.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                DataMode = SVDataMode.MILIVOLTS,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT,
                Units = "°F",
                IsReleased = true,
            });

            Add(new ChannelRates
            {
                Description = "Digital Anemometer",
                LongDescription = "Slotted Optical Encoder",
                Slope = 20.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels16To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.SWITCHED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_VOLTAGE_TEMP,
                Units = "°F",
                IsReleased = true
            });

            // The ANALOG_OUTPUT entries set no Excitation or ReferenceVoltage, so those properties
            // keep the ChannelRates defaults.
            Add(new ChannelRates
            {
                Description = "Digital Capacitance",
                LongDescription = "Digital Capacitance",
                Slope = 117647.0588,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.ANALOG_OUTPUT,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT,
                Units = "°F",
                IsReleased = true
            });

            // The only built-in entry with the FREQMETEREXT2 SCM type.
            Add(new ChannelRates
            {
                Description = "Digital Timing BV",
                LongDescription = "Digital Clock Timed Input",
                Slope = 11.11,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.ANALOG_OUTPUT,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT2,
                Units = "°F",
                IsReleased = true
            });

            // This entry, Digital Timing at 5V and Digital Accel B have identical settings and the
            // same long description. Only the short description distinguishes them in
            // GetByDescription.
            Add(new ChannelRates
            {
                Description = "Digital Timing at 2.5V",
                LongDescription = "Digital Clock Timed Input",
                Slope = 66666.7,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.ANALOG_OUTPUT,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Digital Timing at 5V",
                LongDescription = "Digital Clock Timed Input",
                Slope = 66666.7,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.ANALOG_OUTPUT,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Digital Accel B",
                LongDescription = "Digital Clock Timed Input",
                Slope = 66666.7,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.ANALOG_OUTPUT,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Digital Capacitance B",
                LongDescription = "Digital Clock Timed Input",
                Slope = 80000.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.ANALOG_OUTPUT,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Digital Capacitance at 2.5V",
                LongDescription = "Digital Clock Timed Input",
                Slope = 95238.1,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.ANALOG_OUTPUT,
                SCMType = SVSCMTYPE.SCM200P_FREQMETEREXT,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Digital Optical B",
                LongDescription = "Digital Optical B",
                Slope = 1000.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels16To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.SWITCHED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_VOLTAGE_TEMP,
                Units = "°F",
                IsReleased = true
            });

            // Digital Hz B and Digital Timing repeat the settings of Digital Optical B, including
            // the slope of 1000, under different descriptions.
            Add(new ChannelRates
            {
                Description = "Digital Hz B",
                LongDescription = "Digital Clock Timed Input",
                Slope = 1000.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels16To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.SWITCHED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_VOLTAGE_TEMP,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Digital Timing",
                LongDescription = "Digital Clock Timed Input",
                Slope = 1000.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels16To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.SWITCHED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_VOLTAGE_TEMP,
                Units = "°F",
                IsReleased = true
            });

            // An analog-typed entry that uses the third pulse counter SCM type and reports
            // pulses/min rather than the °F used by its neighbours.
            Add(new ChannelRates
            {
                Description = "Digital A",
                LongDescription = "Digital accelerometer",
                Slope = 18.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.ANALOG_OUTPUT,
                SCMType = SVSCMTYPE.SVSCM200PPULSECOUNTER3,
                Units = "pulses/min",
                IsReleased = true,
            });

            Add(new ChannelRates
            {
                Description = "Ana RTD 270",
                LongDescription = "Analogue RTD conditioner 270ohms",
                Slope = 0.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.SWITCHED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_VOLTAGE_TEMP,
                Units = "°F",
                IsReleased = true
            });

            Add(new ChannelRates
            {
                Description = "Ana(5V) RTD 72",
                LongDescription = "Analogue RTD conditioner 72ohms",
                Slope = 1.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels20To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.SWITCHED,
                Excitation = SVChannelExcitation.SVEXCITATION_SWITCHED,
                SCMType = SVSCMTYPE.SCM200P_VOLTAGE_TEMP,
                Units = "°F",
                IsReleased = true
            });

            #endregion Digital Pulse Counters

            // Three entries share the Description "Generic". Their masks (Channels1To12,
            // Channels13To15, Channels16To26) do not overlap, so a list filtered for one channel
            // holds at most one of them. A JSON entry also named Generic is added later and
            // therefore loses to it in GetByDescription.
            Add(new ChannelRates
            {
                Description = "Generic",
                LongDescription = "Generic",
                DataMode = SVDataMode.NOTAPPLICABLE,
                Slope = 1.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Digital,
                ApplicableChannels = Channels1To12,
                DataType = SVDataType.NORMAL,
                Pullup = false,
                Coil = true,
                FastFilter = false,
                Units = string.Empty,
                Height = 0.0,
                Bearing = 0.0,
                IsReleased = true
            });

            // Sets Slope to 0 and leaves Offset unset. Its VECTOR type is rewritten to
            // VECTOREXTENDED on extended loggers, just like the vanes.
            Add(new ChannelRates
            {
                Description = "Generic",
                LongDescription = "Generic",
                DataMode = SVDataMode.NOTAPPLICABLE,
                Slope = 0.0,
                ClearSN = true,
                VaneMountingAngle = 180.0,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels13To15,
                DataType = SVDataType.VECTOR,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.Exc_5V0,
                SCMType = SVSCMTYPE.SCM200P_WINDDIR,
                VaneDeadBandWest = 0,
                VaneDeadBandEast = 0,
                Units = "Deg",
                Height = 0.0,
                Bearing = 0.0,
                IsReleased = true
            });

            // The Temperature-typed Generic entry uses the 5V analog SCM type and external
            // excitation, and covers channels 16 through 26.
            Add(new ChannelRates
            {
                Description = "Generic",
                LongDescription = "Generic",
                DataMode = SVDataMode.NOTAPPLICABLE,
                Slope = 1.0,
                Offset = 0.0,
                ClearSN = true,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = Channels16To26,
                DataType = SVDataType.Temperature,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = SVChannelExcitationMode.MIXED,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_5V,
                VaneDeadBandWest = 4,
                VaneDeadBandEast = 4,
                Units = string.Empty,
                Height = 0.0,
                Bearing = 0.0,
                IsReleased = true
            });
        }

        /// <summary>
        /// Returns the full paths of files in the sensor configuration folder that parse as a
        /// BaseSensorConfiguration of type Analog or DIGITAL. Only the top level is scanned, every
        /// file is tried whatever its extension, and paths come back in GetFiles order without
        /// sorting. A missing folder throws DirectoryNotFoundException. JSON errors skip the file,
        /// but other failures, such as a read error, propagate to the caller.
        /// </summary>
        internal List<string> GetUserSelectableSensorConfigurations()
        {
            List<string> resultList = new List<string>();

            // Used only for the count message at the end.
            MessageLogger logger = new MessageLogger();

            // The folder comes from the SensorConfigurationsPath user setting, which is read on
            // each call.
            DirectoryInfo directory = new DirectoryInfo(SensorConfigurationsPath.Value);

            if (directory == null || !directory.Exists)
            {
                // The configured path is passed as the exception message.
                // FillWithSensorConfigurations catches this and logs it.
                throw new DirectoryNotFoundException(SensorConfigurationsPath.Value);
            }

            // Each file is read and parsed whole here, and the kept ones are read and parsed again
            // by FillWithSensorConfigurations.
            foreach (FileInfo file in directory.GetFiles())
            {
                // A file that is not valid JSON is skipped, like those below, so the other files
                // are still listed.
                BaseSensorConfiguration readSensorConfiguration;
                try
                {
                    readSensorConfiguration = JsonConvert.DeserializeObject<BaseSensorConfiguration>(File.ReadAllText(file.FullName));
                }
                catch (JsonException)
                {
                    continue;
                }

                // A file that parses to null, or whose ConfigurationType has any other value, is
                // left out without a log entry.
                if (readSensorConfiguration != null
                    && (readSensorConfiguration.ConfigurationType == ConfigurationType.Analog
                    || readSensorConfiguration.ConfigurationType == ConfigurationType.DIGITAL))
                {
                    resultList.Add(file.FullName);
                }
            }

            // Logged as info even when the count is zero.
            logger.LogInfoMessage(string.Format("Selecting Sensor with {0} options.", resultList.Count));

            return resultList;
        }

        /// <summary>
        /// Appends one ChannelRates for each file GetUserSelectableSensorConfigurations returns,
        /// copying settings field by field into the list passed in rather than into this instance.
        /// One try surrounds the whole loop, so the first exception of any kind ends it. Entries
        /// already added remain, later files are not read, and the error is logged instead of
        /// thrown.
        /// </summary>
        internal void FillWithSensorConfigurations(SensorList sensorList)
        {
            // Tracks the file being processed so the catch block can name it. It stays empty until
            // the loop starts.
            string configurationPath = string.Empty;

            ChannelRates newSensor = new ChannelRates();

            MessageLogger logger = new MessageLogger();

            try
            {
                // A missing folder throws here and reaches the catch with configurationPath still
                // empty.
                List<string> configurationPaths = GetUserSelectableSensorConfigurations();

                foreach (string path in configurationPaths)
                {
                    // Set before the read, so a failure in the read, parse or copy below is
                    // reported against this file.
                    configurationPath = path;

                    // Parsed as NonSerialSensorConfiguration, a different type from the one used
                    // for selection. A JsonException here is not skipped per file; it ends the
                    // loop through the outer catch.
                    NonSerialSensorConfiguration readSensorConfiguration = JsonConvert.DeserializeObject<NonSerialSensorConfiguration>(File.ReadAllText(path));

                    // A null result is logged and skipped without stopping the loop, unlike an
                    // exception.
                    if (readSensorConfiguration == null)
                    {
                        logger.LogWarningMessage("Could not parse JSON sensor configuration: " + path);
                        continue;
                    }

                    readSensorConfiguration.ConfigurationPath = path;

                    // Description is cut to its first 20 characters, so a 25-character description
                    // keeps characters 0 to 19, and lookups must use the cut form. Built-ins are
                    // not cut; "Bidirectional Direction Rev1" has 28. A null Description throws
                    // here and ends the loop. ApplicableChannels is cast to uint, the same mask
                    // form the built-ins use.
                    sensorList.Add(new ChannelRates
                    {
                        Description = readSensorConfiguration.Description.Length > 20 ? readSensorConfiguration.Description.Substring(0, 20) : readSensorConfiguration.Description,
                        LongDescription = readSensorConfiguration.LongDescription,
                        Slope = readSensorConfiguration.Slope,
                        Offset = readSensorConfiguration.Offset,
                        ChannelType = readSensorConfiguration.ChannelType,
                        ClearSN = readSensorConfiguration.ClearSN,
                        ApplicableChannels = (uint)readSensorConfiguration.ApplicableChannels,
                        DataType = readSensorConfiguration.DataType,
                        DataMode = readSensorConfiguration.DataMode,
                        AnalogMode = readSensorConfiguration.AnalogMode,
                        ExcitationMode = readSensorConfiguration.ExcitationMode,
                        Excitation = readSensorConfiguration.Excitation,
                        SCMType = readSensorConfiguration.SCMType,
                        Height = readSensorConfiguration.Height,
                        Bearing = readSensorConfiguration.Bearing,
                        Pullup = readSensorConfiguration.Pullup,
                        Coil = readSensorConfiguration.Coil,
                        FastFilter = readSensorConfiguration.FastFilter,
                        ReferenceVoltage = readSensorConfiguration.ReferenceVoltage,
                        ThermistorA = readSensorConfiguration.ThermistorA,
                        ThermistorB = readSensorConfiguration.ThermistorB,
                        ThermistorC = readSensorConfiguration.ThermistorC,
                        VaneDeadBandEast = readSensorConfiguration.VaneDeadBandEast,
                        VaneDeadBandWest = readSensorConfiguration.VaneDeadBandWest,
                        VaneMountingAngle = readSensorConfiguration.VaneMountingAngle,
                        Units = readSensorConfiguration.Units,
                        IsReleased = readSensorConfiguration.IsReleased,
                    });
                }
            }
            catch (Exception ex)
            {
                // The path is still empty if the failure came before the first file, such as a
                // missing folder. Then only the exception is logged.
                if (!string.IsNullOrEmpty(configurationPath))
                {
                    logger.LogWarningMessage("Could not parse JSON sensor configuration: " + configurationPath);
                }

                // The exception is always logged, after the path warning when there is one, and it
                // is not rethrown.
                logger.LogException(ex);
            }
        }

        /// <summary>
        /// Builds the 2F vane entry. Only its channel mask and excitation mode vary with the
        /// arguments. Its VECTORCLEARED type is mapped to VECTOREXTENDED on extended loggers, the
        /// same way VECTOR is.
        /// </summary>
        private ChannelRates GetChannelRateForAuxSensors(ChannelBitfields channelBitFields, SVChannelExcitationMode excitationMode)
        {
            // Returns a new object on each call, so every catalog gets its own 2F vane entry.
            return new ChannelRates
            {
                DataType = SVDataType.VECTORCLEARED,
                Description = "Vane 2F",
                LongDescription = "BELMETO 2F wind vane [Deg] — mixed/mode supported",
                Slope = 147.911,
                Offset = -1.4602,
                ClearSN = true,
                VaneMountingAngle = 180.0,
                ChannelType = SVChannelType.Analog,
                ApplicableChannels = (uint)channelBitFields,
                AnalogMode = SVAnalogMode.WINDSENSOR,
                ExcitationMode = excitationMode,
                Excitation = SVChannelExcitation.SVEXCITATION_EXTERNAL,
                ReferenceVoltage = ChannelReferenceVoltage.ADREFERENCE_EXTERNAL,
                SCMType = SVSCMTYPE.SCM200P_ANALOG_EXT,
                VaneDeadBandWest = 0,
                VaneDeadBandEast = 0,
                Units = "Deg",
                IsReleased = true
            };
        }

        /// <summary>
        /// Returns the first entry whose Description equals the argument under ordinal,
        /// case-sensitive string equality. List order decides ties: an existing channel beats
        /// built-ins, and built-ins beat JSON entries. No match throws InvalidOperationException
        /// from First. A null argument matches only an entry whose Description is null.
        /// </summary>
        internal ChannelRates GetByDescription(string description)
        {
            return this.First(c => c.Description == description);
        }

        /// <summary>
        /// A sensor fits a channel when its mask has the bit numbered by the channel set. If the
        /// mask also has the extended analog bit 27, the logger must support extended analog as
        /// well.
        /// </summary>
        private static bool IsSensorSupported(int channel, ChannelBitfields applicableChannels, bool isExtendedAnalogSupported)
        {
            // Example: Channels1To12 = 0x1FFE with channel 3 gives 0x1FFE & 0x8 = 0x8, so it fits,
            // while channel 13 gives 0x1FFE & 0x2000 = 0, so it does not. C# uses only the low
            // five bits of an int shift count, so channel 32 tests bit 0 again.
            bool isSupported = ((int)applicableChannels & (1 << channel)) != 0;

            // This step can only turn a match into a rejection; it never admits a sensor the bit
            // test refused. Example: NTC 5K 90 on channel 22 without extended support has bit 22
            // set in 0xFF00000, but bit 27 is set too, so the result is false.
            if (IsChannelAnalogExtended(applicableChannels) && !isExtendedAnalogSupported)
            {
                isSupported = false;
            }

            return isSupported;
        }

        /// <summary>
        /// True when bit 27 is set. The AND leaves either 0 or 0x8000000, so the &gt; 1 test works
        /// as a non-zero test. Example: Channels20To27 gives 0x8000000 and true, while
        /// Channels20To26 gives 0 and false.
        /// </summary>
        internal static bool IsChannelAnalogExtended(ChannelBitfields channelBitfields)
        {
            return ((uint)channelBitfields & ExtendedAnalogChannel) > 1;
        }
    }
}
