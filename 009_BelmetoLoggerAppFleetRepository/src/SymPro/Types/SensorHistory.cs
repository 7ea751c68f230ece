/*
 * Records one sensor's configuration at a point in time and derives display text from it. DataType
 * is cast to SVDataType to choose a units label, a type label, and the data point classes the
 * entry applies to. BoomAngle is bucketed into a 16-point compass label. Display strings are
 * constants imported statically from PortalStrings.Strings. Clone yields an independent copy.
 */
using Belmeto.SymProCommon;
using System;
using static PortalStrings.Strings;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class SensorHistory
    {
        private DateTime timeStamp;
        private double? boomAngle;
        private string description;
        private byte channel;
        private double scaleFactor;
        private double offset;
        private double vaneOffset;
        private byte? sCMType;
        private string serialNumber;
        private string units;
        /// <summary>
        /// Holds an SVDataType value as a short. Every switch below casts it, and values with no
        /// matching member fall to the default branches.
        /// </summary>
        private short dataType;

        private decimal? height;

        public SensorHistory()
        {
        }

        public DateTime TimeStamp { get => timeStamp; set => timeStamp = value; }
        public double? BoomAngle { get => boomAngle; set => boomAngle = value; }
        public string Description { get => description; set => description = value; }
        public byte Channel { get => channel; set => channel = value; }
        public double ScaleFactor { get => scaleFactor; set => scaleFactor = value; }
        public double Offset { get => offset; set => offset = value; }
        public double VaneOffset { get => vaneOffset; set => vaneOffset = value; }
        public byte? SCMType { get => sCMType; set => sCMType = value; }
        public string SerialNumber { get => serialNumber; set => serialNumber = value; }
        public string Units { get => units; set => units = value; }
        public short DataType { get => dataType; set => dataType = value; }

        /// <summary>
        /// Fixed display precisions: these do not depend on the stored values and are the same for
        /// every instance.
        /// </summary>
        public Int32 HeightDecimals { get => 2; }

        public Int32 BearingDecimals { get => 1; }

        public Int32 ScaleFactorDecimals { get => 5; }

        public Int32 OffsetDecimals { get => 5; }

        public Int32 VaneDecimals { get => 1; }

        /// <summary>
        /// Empty when Height is null; otherwise the value is formatted with E2 and wrapped between
        /// BS and ES. HeightStringRounded differs only in using C2.
        /// </summary>
        public string HeightString { get => Height.HasValue ? $"{BS}{Height.Value.ToString(E2)}{ES}" : string.Empty; }

        public decimal? Height { get => height; set => height = value; }

        public string HeightStringRounded { get => Height.HasValue ? $"{BS}{Height.Value.ToString(C2)}{ES}" : string.Empty; }

        /// <summary>
        /// Counter speed, totalizer and simple types get fixed unit labels. All other types,
        /// including unknown values, fall back to the stored Units text.
        /// </summary>
        public string UnitsString
        {
            get
            {
                switch ((Belmeto.SymProCommon.Enums.SVDataType)DataType)
                {
                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_COUNTERSPEED:
                        return SMS;

                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_TOTALIZER:
                        return SMI;

                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_SIMPLE:
                        return ENDASH;

                    default:
                        return Units;
                }
            }
        }

        /// <summary>
        /// RPT_TYPE_RMT_COMM has no case here, so it reports UNKNOWN, as does any value outside the
        /// enum.
        /// </summary>
        public string TypeString
        {
            get
            {
                switch ((Belmeto.SymProCommon.Enums.SVDataType)DataType)
                {
                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_COUNTERSPEED:
                        return CNTRSPD;

                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_TOTALIZER:
                        return CPR;

                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_SIMPLE:
                        return REMOTE;

                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_GENERIC:
                        return GENERIC;

                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_DIRECTION:
                        return DIR;

                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_VANE:
                        return VANE;

                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_STATUS:
                        return STATUS;
                    case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_UNKNOWN:
                    default:
                        return UNKNOWN;
                }
            }
        }

        public string DirectionString
        {
            get
            {
                var retBearing = string.Empty;
                if (this.BoomAngle != null)
                {
                    // Adding 11.25, half of a 22.5-degree sector, centres each sector on its
                    // compass point. The modulo wraps 360 back to 0, and the int cast truncates to
                    // a sector index. For 100 degrees, 111.25 / 22.5 = 4.94 gives 4 (E). For 350
                    // degrees, 361.25 % 360 = 1.25 gives 0 (N).
                    int retVal = (int)((((this.BoomAngle + 11.25) % 360) / 22.5));

                    // Non-negative angles always give 0 through 15, because the modulo keeps the
                    // sum below 360. An angle of -33.75 or less yields a negative index, matches
                    // no case and leaves the empty string, as does a null BoomAngle.
                    switch (retVal)
                    {
                        case 0:
                            retBearing = N;
                            break;

                        case 1:
                            retBearing = NNE;
                            break;

                        case 2:
                            retBearing = NE;
                            break;

                        case 3:
                            retBearing = ENE;
                            break;

                        case 4:
                            retBearing = E;
                            break;

                        case 5:
                            retBearing = ESE;
                            break;

                        case 6:
                            retBearing = SE;
                            break;

                        case 7:
                            retBearing = SSE;
                            break;

                        case 8:
                            retBearing = S;
                            break;

                        case 9:
                            retBearing = SSW;
                            break;

                        case 10:
                            retBearing = SW;
                            break;

                        case 11:
                            retBearing = WSW;
                            break;

                        case 12:
                            retBearing = W;
                            break;

                        case 13:
                            retBearing = WNW;
                            break;

                        case 14:
                            retBearing = NW;
                            break;

                        case 15:
                            retBearing = NNW;
                            break;
                    }
                }
                return retBearing;
            }
        }

        /// <summary>
        /// Tells whether a data point is the concrete class matching this entry's DataType. Counter
        /// speed maps to anemometer, totalizer to totalizer, and simple to vane points. Generic,
        /// direction and remote comm map to either generic or simple points. Vane, status, unknown
        /// and any other value return false, and a null dp returns false in every case.
        /// </summary>
        public bool AppliesTo(DataPoint dp)
        {
            switch ((Belmeto.SymProCommon.Enums.SVDataType)this.DataType)
            {
                case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_COUNTERSPEED:
                    if (dp is DataPointsSVAnemometer)
                        return true;
                    else return false;
                case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_TOTALIZER:
                    if (dp is DataPointsSVTotalizer)
                        return true;
                    else return false;
                case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_SIMPLE:
                    if (dp is DataPointsSVVane)
                        return true;
                    else return false;
                case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_GENERIC:
                case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_DIRECTION:
                case Belmeto.SymProCommon.Enums.SVDataType.RPT_TYPE_RMT_COMM:
                    if (dp is DataPointsSVGeneric || dp is DataPointsSVSimple)
                        return true;
                    else return false;
                default:
                    return false;
            }

        }

        /// <summary>
        /// Copies all twelve fields. Each is a value type or an immutable string, so changing the
        /// copy never affects the original.
        /// </summary>
        public SensorHistory Clone()
        {
            return new SensorHistory()
            {
                BoomAngle = this.boomAngle,
                Channel = this.channel,
                Description = this.description,
                Height = this.height,
                DataType = this.dataType,
                Offset = this.offset,
                VaneOffset = this.vaneOffset,
                ScaleFactor = this.scaleFactor,
                SCMType = this.sCMType,
                SerialNumber = this.serialNumber,
                TimeStamp = this.timeStamp,
                Units = this.units
            };
        }
    }
}
