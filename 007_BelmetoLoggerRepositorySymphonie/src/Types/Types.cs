/*
 * Two data point types for one logger: a daily configuration record and one anemometer channel's
 * statistics. The configuration record stores per-channel hardware flags, site details and board
 * identifiers, and maps a channel number to its setting through switch lookups. The anemometer
 * point keeps its five statistics raw and builds scaled copies on request, using the scale factor
 * and offset of a SensorHistory chosen by the caller. Its tabular text methods throw
 * NotSupportedException and point callers to IDataPointFormatter instead. Each type reports a
 * different DataPointClass, so code holding a DataPoint can tell the two apart.
 */
namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    using System;
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;
    
    /// <summary>
    /// Holds one daily configuration snapshot of the logger rather than a measurement. Each
    /// channel's settings are kept as separately numbered properties, and the Get methods below
    /// turn a channel number into the matching property.
    /// </summary>
    public class DailySVLogger : DataPoint
    {
        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            string line = string.Empty;

            return line;
        }

        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            string line = string.Empty;

            return line;
        }

        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            return string.Empty;
        }
        /// <summary>
        /// Reports DailyData, while the anemometer type reports Measurements, so callers switching
        /// on Class can tell a configuration record from a reading.
        /// </summary>
        public override DataPointClass Class { get { return DataPointClass.DailyData; } }

        // ---------------------------------------------------------------------
        // Expansion functions                                                 |                                             
        // ---------------------------------------------------------------------
        public byte GetAnalogMode(byte channel)
        {
            // Only channels 13 to 26 have an analog mode. Any other number, including 1 to 12 and
            // 0, falls through to the default below.
            switch (channel)
            {
                case 13: return AnalogMode13;
                case 14: return AnalogMode14;
                case 15: return AnalogMode15;
                case 16: return AnalogMode16;
                case 17: return AnalogMode17;
                case 18: return AnalogMode18;
                case 19: return AnalogMode19;
                case 20: return AnalogMode20;
                case 21: return AnalogMode21;
                case 22: return AnalogMode22;
                case 23: return AnalogMode23;
                case 24: return AnalogMode24;
                case 25: return AnalogMode25;
                case 26: return AnalogMode26;
            }

            // An unmatched channel returns 0, the same value as a stored mode of 0, so callers
            // cannot use the result to tell whether the channel number was in range.
            return 0;
        }

        public byte GetExcitationMode(byte channel)
        {
            // Excitation settings exist only for channels 13 to 19, a narrower range than analog
            // mode. For example, channel 20 has an AnalogMode20 but GetExcitationMode(20) returns
            // 0.
            switch (channel)
            {
                case 13: return ExcMode13;
                case 14: return ExcMode14;
                case 15: return ExcMode15;
                case 16: return ExcMode16;
                case 17: return ExcMode17;
                case 18: return ExcMode18;
                case 19: return ExcMode19;
            }

            return 0;
        }

        public byte GetExcitationValue(byte channel)
        {
            // Uses the same 13 to 19 range as GetExcitationMode, so for any channel number both
            // lookups either hit a stored property or both return 0.
            switch (channel)
            {
                case 13: return ExcValue13;
                case 14: return ExcValue14;
                case 15: return ExcValue15;
                case 16: return ExcValue16;
                case 17: return ExcValue17;
                case 18: return ExcValue18;
                case 19: return ExcValue19;
            }

            return 0;
        }

        public bool GetSignalType(byte channel)
        {
            // Signal type exists only for channels 1 to 12. Channels 13 and up, and 0, return
            // false, which reads the same as a stored false. The FastFilter flags in the same
            // group have no lookup method and are read directly.
            switch (channel)
            {
                case 1: return SineNotSquare1;
                case 2: return SineNotSquare2;
                case 3: return SineNotSquare3;
                case 4: return SineNotSquare4;
                case 5: return SineNotSquare5;
                case 6: return SineNotSquare6;
                case 7: return SineNotSquare7;
                case 8: return SineNotSquare8;
                case 9: return SineNotSquare9;
                case 10: return SineNotSquare10;
                case 11: return SineNotSquare11;
                case 12: return SineNotSquare12;
            }

            return false;
        }

        public bool GetPullUp(byte channel)
        {
            // Covers the same 1 to 12 range as GetSignalType and returns false outside it.
            switch (channel)
            {
                case 1: return PullUp1;
                case 2: return PullUp2;
                case 3: return PullUp3;
                case 4: return PullUp4;
                case 5: return PullUp5;
                case 6: return PullUp6;
                case 7: return PullUp7;
                case 8: return PullUp8;
                case 9: return PullUp9;
                case 10: return PullUp10;
                case 11: return PullUp11;
                case 12: return PullUp12;

            }

            return false;
        }

        #region Public

        /// <summary>
        /// The channel properties form fixed groups. Channels 1 to 12 each have PullUp,
        /// SineNotSquare and FastFilter. Channels 13 to 19 each have ExcMode and ExcValue. Channels
        /// 13 to 26 each have AnalogMode, and channels 20 to 26 each have SCMStatus. A new channel
        /// property must also be added to the matching Get switch, or its lookup returns the
        /// default.
        /// </summary>
        public int Mode { get; set; }
        public int ADCMaxValue { get; set; }
        public double ADCRefVoltage { get; set; }
        public int ExcPulseDurationMs { get; set; }
        public bool PullUp1 { get; set; }
        public bool SineNotSquare1 { get; set; }
        public bool FastFilter1 { get; set; }
        public bool PullUp2 { get; set; }
        public bool SineNotSquare2 { get; set; }
        public bool FastFilter2 { get; set; }
        public bool PullUp3 { get; set; }
        public bool SineNotSquare3 { get; set; }
        public bool FastFilter3 { get; set; }
        public bool PullUp4 { get; set; }
        public bool SineNotSquare4 { get; set; }
        public bool FastFilter4 { get; set; }
        public bool PullUp5 { get; set; }
        public bool SineNotSquare5 { get; set; }
        public bool FastFilter5 { get; set; }
        public bool PullUp6 { get; set; }
        public bool SineNotSquare6 { get; set; }
        public bool FastFilter6 { get; set; }
        public bool PullUp7 { get; set; }
        public bool SineNotSquare7 { get; set; }
        public bool FastFilter7 { get; set; }
        public bool PullUp8 { get; set; }
        public bool SineNotSquare8 { get; set; }
        public bool FastFilter8 { get; set; }
        public bool PullUp9 { get; set; }
        public bool SineNotSquare9 { get; set; }
        public bool FastFilter9 { get; set; }
        public bool PullUp10 { get; set; }
        public bool SineNotSquare10 { get; set; }
        public bool FastFilter10 { get; set; }
        public bool PullUp11 { get; set; }
        public bool SineNotSquare11 { get; set; }
        public bool FastFilter11 { get; set; }
        public bool PullUp12 { get; set; }
        public bool SineNotSquare12 { get; set; }
        public bool FastFilter12 { get; set; }
        public byte ExcMode13 { get; set; }
        public byte ExcValue13 { get; set; }
        public byte ExcMode14 { get; set; }
        public byte ExcValue14 { get; set; }
        public byte ExcMode15 { get; set; }
        public byte ExcValue15 { get; set; }
        public byte ExcMode16 { get; set; }
        public byte ExcValue16 { get; set; }
        public byte ExcMode17 { get; set; }
        public byte ExcValue17 { get; set; }
        public byte ExcMode18 { get; set; }
        public byte ExcValue18 { get; set; }
        public byte ExcMode19 { get; set; }
        public byte ExcValue19 { get; set; }
        public byte AnalogMode13 { get; set; }
        public byte AnalogMode14 { get; set; }
        public byte AnalogMode15 { get; set; }
        public byte AnalogMode16 { get; set; }
        public byte AnalogMode17 { get; set; }
        public byte AnalogMode18 { get; set; }
        public byte AnalogMode19 { get; set; }
        public byte AnalogMode20 { get; set; }
        public byte AnalogMode21 { get; set; }
        public byte AnalogMode22 { get; set; }
        public byte AnalogMode23 { get; set; }
        public byte AnalogMode24 { get; set; }
        public byte AnalogMode25 { get; set; }
        public byte AnalogMode26 { get; set; }
        public byte SCMStatus20 { get; set; }
        public byte SCMStatus21 { get; set; }
        public byte SCMStatus22 { get; set; }
        public byte SCMStatus23 { get; set; }
        public byte SCMStatus24 { get; set; }
        public byte SCMStatus25 { get; set; }
        public byte SCMStatus26 { get; set; }
        public byte WiringPanelType { get; set; }
        public int SiteNumber { get; set; }
        public string SiteDescription { get; set; }
        public string Location { get; set; }
        public string Project { get; set; }
        public double DegLat { get; set; }
        public double DegLon { get; set; }
        public int AltInMeters { get; set; }
        public int TimeZoneQuarterHour { get; set; }
        
        public byte Units { get; set; }
        public int LoggerPCB { get; set; }
        public int LoggerFG { get; set; }
        public int IPackType { get; set; }
        public int IPackFW { get; set; }
        public int IPackSerial { get; set; }
        public int IPackPCB { get; set; }
        public int IPackFG { get; set; }
        public int CounterFW { get; set; }

        public Package Package { get; set; }

        #endregion Public
    }

    /// <summary>
    /// Statistics of one anemometer channel for one interval. The five values stay as stored, and
    /// GetScaledValues returns scaled copies instead of changing them in place.
    /// </summary>
    public class DataPointsSVAnemometer : SVChannelDataPoint
    {
        public double Gust { get; set; }
        public double Maximum { get; set; }
        public double Minimum { get; set; }
        public double SD { get; set; }
        public double Average { get; set; }

        public Package Package { get; set; }

        /// <summary>No longer supported. See IDataPointFormatter.</summary>
        /// <exception cref="System.NotSupportedException">This overload is no longer supported. Use the new API instead.</exception>
        [Obsolete("GetDPTabularHeader() is no longer supported. Please see IDataPointFormatter.")]
        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            throw new System.NotSupportedException("GetDPTabularHeader() is no longer supported. Please see IDataPointFormatter.");
        }

        /// <summary>No longer supported. See IDataPointFormatter.</summary>
        /// <exception cref="System.NotSupportedException">This overload is no longer supported. Use the new API instead.</exception>
        [Obsolete("GetDPTabularBlank() is no longer supported. Please see IDataPointFormatter.")]
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            throw new System.NotSupportedException("GetDPTabularBlank() is no longer supported. Please see IDataPointFormatter.");
        }

        /// <summary>
        /// Builds the scaled statistics for this data point. It copies the raw values, applies the
        /// history's transfer function unless the export mode's integer value is 1, 2 or 3, and
        /// then passes Sd, Minimum and Maximum through a shared adjustment. The Modbus and scale
        /// parameters have defaults and are not read in this body.
        /// </summary>
        public override ScaledStatisticalValues GetScaledValues(
            SensorHistory history,
            DailySVLogger logger,
            ExportMode exportMode,
            bool applyFilters,
            ModbusDataType modbusData = ModbusDataType.InputRegisters,
            ScaleDivisor scaleDivisor = ScaleDivisor.ModbusSD,
            ScaleDataType scaleDataType = ScaleDataType.ScaleSpeed)
        {
            // Works on a new object, so the data point's own properties stay raw and repeated
            // calls with different histories or export modes do not compound.
            var values = new ScaledStatisticalValues
            {
                Average = this.Average,
                Sd = this.SD,
                Minimum = this.Minimum,
                Maximum = this.Maximum,
                Gust = this.Gust,
            };

            // The decision uses the enum's numeric value, so renumbering ExportMode members
            // changes which exports are scaled. Modes 1 to 3 keep the values raw. For example, a
            // mode value of 0 or 4 sends Average 5.0 through TransferFunction with the history's
            // factor and offset.
            int mode = (int)exportMode;
            bool applyTransferFunction = mode < 1 || mode > 3;

            if (applyTransferFunction)
            {
                values.Average = RawScaling.TransferFunction(values.Average, history.ScaleFactor, history.Offset);
                // Sd gets offset 0 because adding a constant to every sample does not change their
                // spread, so only the scale factor applies. For example, samples 1 and 3 and
                // samples 11 and 13 have the same standard deviation. Average, Minimum, Maximum
                // and Gust are absolute readings, so they take the offset.
                values.Sd = RawScaling.TransferFunction(values.Sd, history.ScaleFactor, 0.0d);
                values.Minimum = RawScaling.TransferFunction(values.Minimum, history.ScaleFactor, history.Offset);
                values.Maximum = RawScaling.TransferFunction(values.Maximum, history.ScaleFactor, history.Offset);
                values.Gust = RawScaling.TransferFunction(values.Gust, history.ScaleFactor, history.Offset);
            }

            // Runs after the branch, so raw and scaled exports both go through this adjustment.
            // Passing values.Sd and the others by ref compiles only while Sd, Minimum and Maximum
            // are fields of ScaledStatisticalValues; turning them into properties would break this
            // call.
            RawScaling.FixSdAndScaleNegativeError(ref values.Sd, ref values.Minimum, ref values.Maximum);

            return values;
        }

        /// <summary>No longer supported. See IDataPointFormatter.</summary>
        /// <exception cref="System.NotSupportedException">This overload is no longer supported. Use the new API instead.</exception>
        [Obsolete("GetScaledTabular() is no longer supported. Please see IDataPointFormatter.")]
        public override string GetScaledTabular(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters)
        {
            throw new System.NotSupportedException("GetScaledTabular() is no longer supported. Please see IDataPointFormatter.");
        }

        /// <summary>No longer supported. See IDataPointFormatter.</summary>
        /// <exception cref="System.NotSupportedException">This overload is no longer supported. Use the new API instead.</exception>
        [Obsolete("GetRawTabular() is no longer supported. Please see IDataPointFormatter.")]
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            throw new System.NotSupportedException("GetRawTabular() is no longer supported. Please see IDataPointFormatter.");
        }

        /// <summary>
        /// Marks this point as a measurement, unlike DailySVLogger, which reports DailyData.
        /// </summary>
        public override DataPointClass Class { get { return DataPointClass.Measurements; } }

    }
}
