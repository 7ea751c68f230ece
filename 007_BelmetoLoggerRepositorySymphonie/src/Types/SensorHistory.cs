/*
 * Holds one sensor configuration record for a channel and derives display values from it. Plain
 * auto-properties carry the stored settings, while read-only properties compute from them:
 * DataMode and DataModeDisplay come from the two enable flags; UnitsString, TypeString and
 * AppliesTo come from DataType cast to SVDataType; and DirectionString comes from BoomAngle.
 * ExportChannel falls back to Channel while its backing field is zero. Clone builds a new instance
 * and copies this one's properties into it through the Reflection helper.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Structures;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    /// <summary>
    /// POCO that represents a sensor/measurment record.  
    /// </summary>
    [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification="NOTE TO FUTURE:  we put them in a folder anyway.")]
    [Serializable]
    public class SensorHistory
    {
        /// <summary>
        /// Zero means not set, and the ExportChannel getter then returns Channel instead.
        /// </summary>
        private byte _exportChannel;

        /// <summary>
        /// Default ctor sets the ScaleFactor to 1
        /// </summary>
        public SensorHistory()
        {
            // Starts at 1.0 rather than the double default of 0.0. Clone also goes through this
            // constructor before it copies properties.
            ScaleFactor = 1.0;
        }

        public DateTime TimeStamp { get; set; }

        public double? BoomAngle { get; set; }

        public string Description { get; set; }

        public byte Channel { get; set; }

        /// <summary>
        /// the default ExportChannel is the ordinary Channel value
        /// </summary>
        public byte ExportChannel
        {
            // Setting 0 makes the value follow Channel again. For example, Channel 5 with export 0
            // reads 5, while export 7 reads 7 whatever Channel is.
            get { return _exportChannel.Equals(0) ? Channel : _exportChannel; }
            set { _exportChannel = value; }
        }

        public double Offset { get; set; }

        public double ScaleFactor { get; set; }

        public byte? SCMType { get; set; }

        public string SerialNumber { get; set; }

        public string Units { get; set; }

        public Int16 DataType { get; set; }

        public byte Voltage { get; set; }

        public byte MathType { get; set; }

        public double VaneMountingAngle { get; set; }

        public double DeadBandEastSide { get; set; }

        public double DeadBandWestSide { get; set; }

        public double ThermistorA { get; set; }

        public double ThermistorB { get; set; }

        public double ThermistorC { get; set; }
        /// <summary>
        /// Together with StatDataEnable, this flag drives DataMode.
        /// </summary>
        public bool RawSampleEnable { get; set; }

        public bool StatDataEnable { get; set; }


        /// <summary>
        /// This is not actually a database field, but a convenience
        /// method that makes it easier to work with off a screen.
        /// </summary>
        public SVDataMode DataMode
        {
            get
            {
                // Maps the two flags onto four modes: stat only gives Stat, raw only gives Raw,
                // both gives Both, and neither falls through to None.
                if (StatDataEnable && !RawSampleEnable)
                    return SVDataMode.Stat;
                if (!StatDataEnable && RawSampleEnable)
                    return SVDataMode.Raw;
                if (StatDataEnable && RawSampleEnable)
                    return SVDataMode.Both;

                return SVDataMode.None;
            }
        }

        /// <summary>
        /// Provides a nicely formatted Data Mode for large screens that
        /// may take up more width in the Gui.
        /// </summary>
        public string DataModeDisplay
        {
            get
            {
                // Puts a space before every capital letter and then trims the leading one. The
                // four modes DataMode returns are single capitalised words, so they come back
                // unchanged; a name with inner capitals would be split into words.
                return
                    System.Text.RegularExpressions.Regex.Replace(DataMode.ToString(), "([A-Z])", " $1")
                        .Trim();
            }
        }

        /// <summary>
        /// ANALOG MODE Choose single ended or differental.
        /// Set this to BinaryChannelModes.Single or BinaryChannelModes.Differential
        /// This only applies to Vane and Anemometer type sensors
        /// </summary>	
        public byte AnalogMode { get; set; }

        /// <summary>
        /// 1-6 Obsolete.  Prior to SP 3.0 the EXCITATION MODE was determined by the following
        /// numbers.
        /// 1 - -2.5000
        /// 2 - 5 V to CPU
        /// 3 - 10 V to CPU
        /// 4 - 2.5 V to CPU
        /// 5 - -2.5 V to CPU
        /// 6 - -5 V to CPU
        /// </summary>		
        public byte ExcitationMode { get; set; }

        public byte ExcitationValue { get; set; }

        /// <summary>
        /// Choose modulated or unmodulated output
        /// this only applies to Vane and Anemometer type serial sensors
        /// </summary>		
        public bool SignalType { get; set; }

        public bool EnabledInternalPullUp { get; set; }

        public int DeviceId { get; set; }

        public byte SlaveAddress { get; set; }

        public int RegisterAddress { get; set; }

        public byte CommPort { get; set; }

        public CalculatedMathFunction CalculatedFunction { get; set; }

        public CalculatedDataType CalculatedType { get; set; }
        public int CalculatedGHIChannel { get; set; }
        public int CalculatedDIFChannel { get; set; }

        public int NumeratorChannel { get; set; }

        public int DenominatorChannel { get; set; }

        public int InputChannel { get; set; }

        #region Display Formatting

        /// <summary>
        /// These decimal-place counts are constants and do not depend on the record's data.
        /// </summary>
        public int HeightDecimals
        {
            get { return 2; }
        }

        public int BearingDecimals
        {
            get { return 1; }
        }

        public int ScaleFactorDecimals
        {
            get { return 5; }
        }

        public int OffsetDecimals
        {
            get { return 5; }
        }

        public int VaneDecimals
        {
            get { return 1; }
        }


        public string HeightString
        {
            // Wraps Height in parentheses with one decimal, formatted in the current culture; for
            // example, 42.36 gives "(42.4)". A null Height gives an empty string.
            get { return Height.HasValue ? "(" + Height.Value.ToString("F1") + ")" : string.Empty; }
        }

        /// <summary>
        /// Nullable, so the height can be absent; the string properties around it format it.
        /// </summary>
        public decimal? Height { get; set; }

        public string HeightStringRounded
        {
            // Same as HeightString but with no decimals, so 42.36 gives "(42)".
            get { return Height.HasValue ? "(" + Height.Value.ToString("F0") + ")" : string.Empty; }
        }

        public string UnitsString
        {
            get
            {
                // DataType is stored as Int16 and cast to SVDataType. Anem, Vane and
                // VaneWithOffset share the metres-per-second resource, and any type not listed
                // falls back to the free-text Units value, which may be null.
                switch ((SVDataType) DataType)
                {
                    case SVDataType.Anem:
                        return BelmetoStrings.Generic_MeterPerSecond;

                    case SVDataType.Totalizer:
                        return BelmetoStrings.SensorHistory_Revolutions;

                    case SVDataType.Vane:
                    case SVDataType.VaneWithOffset:
                        return BelmetoStrings.Generic_MeterPerSecond;

                    default:
                        return Units;
                }
            }
        }

        public string TypeString
        {
            get
            {
                // StatusResponse shares the vane label and VaneWithOffset gets the
                // standard-deviation label. Any value with no case, including numbers outside the
                // enum, gets the unknown label.
                switch ((SVDataType) DataType)
                {
                    case SVDataType.Anem:
                        return BelmetoStrings.SensorHistory_Anemometer;

                    case SVDataType.Totalizer:
                        return BelmetoStrings.SensorHistory_Totalizer;

                    case SVDataType.Vane:
                    case SVDataType.StatusResponse:
                        return BelmetoStrings.SensorHistory_Vane;

                    case SVDataType.RangeCheckStatus:
                        return BelmetoStrings.SensorHistory_RangeCheckStatus;

                    case SVDataType.Temperature:
                        return BelmetoStrings.SensorHistory_Temperature;

                    case SVDataType.Humidity:
                        return BelmetoStrings.SensorHistory_Humidity;

                    case SVDataType.Pressure:
                        return BelmetoStrings.SensorHistory_Pressure;

                    case SVDataType.HeaterStatus:
                        return BelmetoStrings.SensorHistory_HeaterStatus;

                    case SVDataType.Intensity:
                        return BelmetoStrings.SensorHistory_Intensity;

                    case SVDataType.VaneWithOffset:
                        return BelmetoStrings.SensorHistory_VaneWithStandardDeviation;

                    case SVDataType.Other:
                        return BelmetoStrings.SensorHistory_Other;

                    default:
                        return BelmetoStrings.SensorHistory_Unknown;
                }
            }
        }

        public string DirectionString
        {
            get
            {
                string stringVal = string.Empty;

                // Without a boom angle, the result stays empty.
                if (BoomAngle != null)
                {
                    var val = BoomAngle;
                    // Adds half a 22.5-degree sector so each of the 16 compass points is centred
                    // on its bearing, wraps at 360 and divides by the sector width; the cast then
                    // truncates. For example, 350 gives 361.25, then 1.25, then 0.06, so sector 0
                    // (north); 100 gives 111.25 / 22.5 = 4.94, so sector 4 (east).
                    val = val + (22.5 / 2);
                    val = val % 360.0;
                    val = val / 22.5;

                    // Because % keeps the sign of a negative angle and the cast truncates toward
                    // zero, -30 gives -0.83 and sector 0. By contrast, -360 gives -15.5 and then
                    // -15, which hits the default and returns an empty string.
                    int Octant = (int) val.Value;
                    switch (Octant)
                    {
                        case 0:
                            stringVal = BelmetoStrings.SensorHistory_North;
                            break;

                        case 1:
                            stringVal = BelmetoStrings.SensorHistory_NorthNorthEast;
                            break;

                        case 2:
                            stringVal = BelmetoStrings.SensorHistory_NorthEast;
                            break;

                        case 3:
                            stringVal = BelmetoStrings.SensorHistory_EastNortheast;
                            break;

                        case 4:
                            stringVal = BelmetoStrings.SensorHistory_East;
                            break;

                        case 5:
                            stringVal = BelmetoStrings.SensorHistory_EastSoutheast;
                            break;

                        case 6:
                            stringVal = BelmetoStrings.SensorHistory_SouthEast;
                            break;

                        case 7:
                            stringVal = BelmetoStrings.SensorHistory_SouthSoutheast;
                            break;

                        case 8:
                            stringVal = BelmetoStrings.SensorHistory_South;
                            break;

                        case 9:
                            stringVal = BelmetoStrings.SensorHistory_SouthSouthWest;
                            break;

                        case 10:
                            stringVal = BelmetoStrings.SensorHistory_SouthWest;
                            break;

                        case 11:
                            stringVal = BelmetoStrings.SensorHistory_WestSouthwest;
                            break;

                        case 12:
                            stringVal = BelmetoStrings.SensorHistory_West;
                            break;

                        case 13:
                            stringVal = BelmetoStrings.SensorHistory_WestNorthwest;
                            break;

                        case 14:
                            stringVal = BelmetoStrings.SensorHistory_NorthWest;
                            break;

                        case 15:
                            stringVal = BelmetoStrings.SensorHistory_NorthNorthWest;
                            break;

                        default:
                            stringVal = string.Empty;
                            break;
                    }
                }
                return stringVal;
            }
        }

        #endregion Display Formatting

        /// <summary>
        /// Tells whether a data point's runtime type fits this sensor's DataType using as-casts; a
        /// null dp fails every cast and returns false. Intensity is the broadest, accepting
        /// generic, simple, vane or totalizer points, while Humidity accepts only generic points.
        /// Types without a case, such as RangeCheckStatus and HeaterStatus, never match.
        /// </summary>
        public bool AppliesTo(DataPoint dp)
        {
            switch ((SVDataType) DataType)
            {
                case SVDataType.Anem:
                    return (dp as DataPointsSVAnemometer) != null;

                case SVDataType.Totalizer:
                    return (dp as DataPointsSVTotalizer) != null;

                case SVDataType.Vane:
                case SVDataType.VaneWithOffset:
                case SVDataType.StatusResponse:
                    return (dp as DataPointsSVVane) != null;

                case SVDataType.Temperature:
                case SVDataType.Pressure:
                case SVDataType.Other:
                    return (dp as DataPointsSVGeneric) != null || (dp as DataPointsSVSimple) != null;

                case SVDataType.Intensity:
                    return (dp as DataPointsSVGeneric) != null || (dp as DataPointsSVSimple) != null || (dp as DataPointsSVVane) != null || (dp as DataPointsSVTotalizer) != null;

                case SVDataType.Humidity:
                    return (dp as DataPointsSVGeneric) != null;

                default: return false;
            }
        }

        /// <summary>
        /// Clones this object into a new object
        /// </summary>
        public SensorHistory Clone()
        {
            // The new instance passes through the constructor first, and then
            // Reflection.CopyPropertiesTo copies this record's properties onto it.
            var sh = new SensorHistory();
            Reflection.CopyPropertiesTo(this, sh);
            return sh;
        }
    }
}
