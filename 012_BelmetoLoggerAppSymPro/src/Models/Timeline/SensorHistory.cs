/*
 * Holds one channel sensor's configuration as recorded at a point in time, and presents it as a
 * timeline entry. Callers fill the settable properties, then read Title and Text for display. Text
 * turns the stored values into localized lines, choosing its sections from the data type and from
 * whether the channel number marks the channel as serial or calculated. StartDate always equals
 * TimeStamp, and EndDate falls back to TimeStamp until a caller sets it, so DurationInSeconds is
 * zero for an entry whose end was never assigned.
 */
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    using Interfaces;
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;
    using Belmeto.SymProCommon.Resources;
    using SvPortalStrings = Belmeto.SymProCommon.Resources.Strings;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SensorHistory : ITimelineElement
    {
        public SensorHistory()
        {
        }

        #region ITimelineElement implementation

        /// <summary>
        /// Constant for every instance, so timeline consumers treat each entry of this class as a
        /// channel sensor item.
        /// </summary>
        public ItemTypeEnum ItemType
        {
            get
            {
                return ItemTypeEnum.ChannelSensor;
            }
        }

        #endregion ITimelineElement implementation

        public DateTime TimeStamp { get; set; }

        public byte Channel { get; set; }

        /// <summary>
        /// Stored as a short, and cast to SVDataType wherever the type decides behaviour, as in
        /// Text and UnitsString.
        /// </summary>
        public short DataType { get; set; }

        public string Description { get; set; }

        public string SerialNumber { get; set; }

        public byte? SCMType { get; set; }

        public decimal? Height { get; set; }

        public double ScaleFactor { get; set; }

        public double VaneMountingAngle { get; set; }

        public double DeadBandEast { get; set; }

        public double DeadBandWest { get; set; }

        public double Offset { get; set; }

        public double? BoomAngle { get; set; }

        public string Units { get; set; }

        public byte MathType { get; set; }

        public double ThermistorA { get; set; }

        public double ThermistorB { get; set; }

        public double ThermistorC { get; set; }

        public byte AnalogMode { get; set; }

        public byte ExcitationMode { get; set; }

        public byte ExcitationValue { get; set; }

        public bool SignalType { get; set; }

        public bool EnabledInternalPullUp { get; set; }

        public SVDataMode DataMode { get; set; }

        public int DeviceId { get; set; }

        public byte CommPort { get; set; }

        public byte SlaveAddress { get; set; }

        public int RegisterAddress { get; set; }

        public CalculatedMathFunction CalculatedFunction { get; set; }

        public CalculatedDataType CalculatedType { get; set; }

        /// <summary>
        /// GHIChannel and DIFChannel are read in this class only by the Dni branch of Text. The
        /// nullable numerator, denominator and input channels feed the Albedo, Ratio and daily
        /// branches, where a null prints as an empty channel number.
        /// </summary>
        public int GHIChannel { get; set; }

        public int DIFChannel { get; set; }

        public int? NumeratorChannel { get; set; }

        public int? DenominatorChannel { get; set; }

        public int? InputChannel { get; set; }

        public string Title
        {
            get
            {
                // Day-month-year with a 24-hour clock, matching the start line that Text builds.
                return TimeStamp.ToString("dd/MM/yyyy HH:mm");
            }
        }

        public string Text
        {
            get
            {
                // Each entry becomes one display line, and the entries are joined with
                // Environment.NewLine at the end, so the order of the Add calls is the order
                // shown.
                var descriptionElements = new List<string>();
                SVDataType type = (SVDataType)DataType;

                descriptionElements.Add(string.Format(Strings.TimelineStart, this.TimeStamp.ToString("dd/MM/yyyy HH:mm")));
                descriptionElements.Add(Strings.Type + ": " + App.GetUIString(type.GetResourceKeyID(), false));

                // The localized data-mode label is post-processed to put a space into "33kb/s"
                // before it is inserted.
                descriptionElements.Add(string.Format(Strings.TimelineDataMode, App.GetUIString(DataMode.GetResourceKeyID(), false).Replace("33kb/s", "33 kb/s")));

                descriptionElements.Add(string.Format(Strings.TimelineDesc, this.Description));

                // Calculated channels (Channel of 100 or more) skip serial number, height and
                // bearing here, and skip scale factor and offset below. A null Height or BoomAngle
                // formats as an empty value.
                if (IsCalculatedChannel == false)
                {
                    descriptionElements.Add(string.Format(Strings.TimelineSerialNum, this.SerialNumber));
                    descriptionElements.Add(string.Format(Strings.TimelineHeight, this.Height));
                    descriptionElements.Add(string.Format(Strings.TimelineBearing, this.BoomAngle));
                }

                // Vane types get the mounting angle here, between the bearing and the scale
                // factor, and get their dead bands after the offset.
                if (type.IsAnyVane())
                {
                    descriptionElements.Add(string.Format(Strings.TimelineVaneMountingAngle, this.VaneMountingAngle));
                }

                if (IsCalculatedChannel == false)
                {
                    descriptionElements.Add(string.Format(Strings.TimelineScaleFactor, this.ScaleFactor));
                    descriptionElements.Add(string.Format(Strings.TimelineOffset, this.Offset));
                }

                /// check if data type is wind vane.
                if (type.IsAnyVane())
                {
                    // The "0.0" format rounds to one decimal place, so a dead band of 12.36 prints
                    // as 12.4.
                    descriptionElements.Add(string.Format(Strings.TimelineDeadBandEast, this.DeadBandEast.ToString("0.0")));
                    descriptionElements.Add(string.Format(Strings.TimelineDeadBandWest, this.DeadBandWest.ToString("0.0")));
                }

                if (type == SVDataType.Thermistor)
                {
                    descriptionElements.Add(string.Format(Strings.TimelineMathType, App.GetUIString(((ChannelMathType)this.MathType).GetResourceKeyID(), false)));
                    // The coefficient format is built as "F" plus App.DefaultPrecision. For
                    // example, a precision of 3 gives "F3", so 0.0012345 prints as 0.001.
                    descriptionElements.Add(Strings.TimelineThermistorA + this.ThermistorA.ToString(string.Format("F{0}", App.DefaultPrecision)));
                    descriptionElements.Add(Strings.TimelineThermistorB + this.ThermistorB.ToString(string.Format("F{0}", App.DefaultPrecision)));
                    descriptionElements.Add(Strings.TimelineThermistorC + this.ThermistorC.ToString(string.Format("F{0}", App.DefaultPrecision)));
                }

                if (IsSerialChannel == true)
                {
                    // A CommPort of 0 is labelled COM1, and any other value is labelled RS-485.
                    var port = this.CommPort == 0 ? "COM1" : "RS-485";
                    descriptionElements.Add(Strings.Port + ": " + port);
                    descriptionElements.Add(string.Format("{0}: {1}", SvPortalStrings.SlaveAddress, this.SlaveAddress));
                }

                if (IsCalculatedChannel == true)
                {
                    // DILChannelDerivation and any function without a case add no lines.
                    // DailyInsolation and DailySum share one branch that shows InputChannel.
                    switch (CalculatedFunction)
                    {
                        case CalculatedMathFunction.DILChannelDerivation:
                            break;
                        case CalculatedMathFunction.Dni:
                            descriptionElements.Add(string.Format("{0}: {1} {2}", App.GetUIString("ResourceKeyGlobalDHI", false), Belmeto.SymProCommon.Resources.Strings.Channel, GHIChannel));
                            descriptionElements.Add(string.Format("{0}: {1} {2}", App.GetUIString("ResourceKeyGlobalDIF", false), Belmeto.SymProCommon.Resources.Strings.Channel, DIFChannel));
                            break;
                        case CalculatedMathFunction.Albedo:
                            descriptionElements.Add(string.Format("{0}: {1} {2}", App.GetUIString("ResourceKeyGlobalTiltReflected", false), Belmeto.SymProCommon.Resources.Strings.Channel, NumeratorChannel));
                            descriptionElements.Add(string.Format("{0}: {1} {2}", App.GetUIString("ResourceKeyGlobalDIF", false), Belmeto.SymProCommon.Resources.Strings.Channel, DenominatorChannel));
                            break;
                        case CalculatedMathFunction.Ratio:
                            descriptionElements.Add(string.Format("{0}: {1} {2}", App.GetUIString("ResourceKeyGlobalDIF", false), Belmeto.SymProCommon.Resources.Strings.Channel, NumeratorChannel));
                            descriptionElements.Add(string.Format("{0}: {1} {2}", App.GetUIString("ResourceKeyGlobalDHI", false), Belmeto.SymProCommon.Resources.Strings.Channel, DenominatorChannel));
                            break;
                        case CalculatedMathFunction.DailyInsolation:
                        case CalculatedMathFunction.DailySum:
                            descriptionElements.Add(string.Format("{0}: {1} {2}", App.GetUIString("ResourceKeyGlobalDNI", false), Belmeto.SymProCommon.Resources.Strings.Channel, InputChannel));
                            break;
                        default:
                            break;
                    }
                }

                return string.Join(Environment.NewLine, descriptionElements.ToArray());
            }
        }

        public bool IsSerialChannel
        {
            get
            {
                // Channels 27 to 99 count as serial. From 100 upward the calculated rule takes
                // precedence, so a channel is never both serial and calculated.
                return this.Channel > 26 && !IsCalculatedChannel;
            }
        }

        public bool IsCalculatedChannel
        {
            get
            {
                return this.Channel >= 100;
            }
        }

        /// <summary>
        /// This strates marks the strat of the stage.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return this.TimeStamp;
            }
        }

        private DateTime? internalEndDate;

        /// <summary>
        /// This strates marks the end of the stage.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                // Until EndDate is assigned, the end of the stage is its start, which makes the
                // duration zero.
                if (internalEndDate == null)
                {
                    return this.TimeStamp;
                }
                return internalEndDate.Value;
            }
            set
            {
                internalEndDate = value;
            }
        }

        public string UnitsString
        {
            get
            {
                // A type with a fixed unit returns that unit literal; all other types fall back to
                // the Units property.
                switch ((SVDataType)DataType)	// If we know the units from the type then the Units property was not populated
                {
                    case SVDataType.Pressure:
                        return "mb";
                    case SVDataType.THIRD_PARTY:
                        return "deg";
                    case SVDataType.AdvWindMaxVane:
                    case SVDataType.VaneV5:
                        return "deg";
                    default:
                        return this.Units;
                }
            }
        }

        public SensorHistory Clone()
        {
            // internalEndDate is not carried over, so the copy's EndDate reads as its copied
            // TimeStamp until a caller sets it.
            var clone = new SensorHistory()
            {
                BoomAngle = this.BoomAngle,
                Channel = this.Channel,
                Description = this.Description,
                Height = this.Height,
                DataType = this.DataType,
                Offset = this.Offset,
                ScaleFactor = this.ScaleFactor,
                SCMType = this.SCMType,
                SerialNumber = this.SerialNumber,
                TimeStamp = this.TimeStamp,
                Units = this.Units,
                VaneMountingAngle = this.VaneMountingAngle
            };

            return clone;
        }

        #region IStageItem Members

        public double DurationInSeconds
        {
            get
            {
                // Yields zero when the start is DateTime.MinValue or the end is DateTime.MaxValue.
                // Otherwise the result is the end minus the start: a TimeStamp of 10:00 with
                // EndDate set to 10:05 gives 300 seconds.
                return (StartDate == DateTime.MinValue || this.EndDate == DateTime.MaxValue) ? 0 : this.EndDate.Subtract(this.StartDate).TotalSeconds;
            }
            // Assignments are ignored, because the value is always derived from StartDate and
            // EndDate.
            set
            {
                // do nothing
            }
        }
        #endregion
    }
}
