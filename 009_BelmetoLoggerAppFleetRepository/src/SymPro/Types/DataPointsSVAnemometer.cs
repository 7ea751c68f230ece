using System;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    /// <summary>
    /// Holds one interval of wind-sensor statistics: average, standard deviation, minimum, maximum
    /// and gust. Raw values are stored, and GetScaledValues turns them into export values on
    /// request.
    /// </summary>
    public class DataPointsSVAnemometer : SVChannelDataPoint
    {
        /// <summary>
        /// Gets/sets the gust value
        /// </summary>
        private double gust;

        /// <summary>
        /// Gets/sets the maximum value
        /// </summary>
        private double maximum;

        /// <summary>
        /// Gets/sets the minimum value
        /// </summary>
        private double minimum;

        /// <summary>
        /// Gets/sets the standard deviation value
        /// </summary>
        private double sD;

        /// <summary>
        /// Gets/sets the average value
        /// </summary>
        private double average;

        /// <summary>
        /// Gets/sets the package associated with this data point
        /// </summary>
        private Package package;

        /// <summary>
        /// Initializes a new instance of the DataPointsSVAnemometer class.
        /// </summary>
        public DataPointsSVAnemometer()
        {
        }

        /// <summary>
        /// Gets or Sets Gust
        /// </summary>
        /// <value> 
        /// The Gust.
        /// </value>
        public Double Gust
        {
            get
            {
                return this.gust;
            }

            set
            {
                this.gust = value;
            }
        }
        /// <summary>
        /// Gets or Sets Maximum
        /// </summary>
        /// <value> 
        /// The Maximum.
        /// </value>
        public Double Maximum
        {
            get
            {
                return this.maximum;
            }

            set
            {
                this.maximum = value;
            }
        }
        /// <summary>
        /// Gets or Sets Minimum
        /// </summary>
        /// <value> 
        /// The Minimum.
        /// </value>
        public Double Minimum
        {
            get
            {
                return this.minimum;
            }

            set
            {
                this.minimum = value;
            }
        }
        /// <summary>
        /// Gets or Sets SD
        /// </summary>
        /// <value> 
        /// The SD.
        /// </value>
        public Double SD
        {
            get
            {
                return this.sD;
            }

            set
            {
                this.sD = value;
            }
        }

        /// <summary>
        /// Gets or Sets Average
        /// </summary>
        /// <value> 
        /// The Average.
        /// </value>
        public Double Average
        {
            get
            {
                return this.average;
            }

            set
            {
                this.average = value;
            }
        }
        /// <summary>
        /// Gets or Sets Package
        /// </summary>
        /// <value> 
        /// The Package.
        /// </value>
        public Package Package
        {
            get
            {
                return this.package;
            }

            set
            {
                this.package = value;
            }
        }

        /// <summary>
        /// No longer supported; always throws.
        /// </summary>
        [Obsolete("GetDPTabularHeader() is no longer supported. Please see IDataPointFormatter.")]
        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No longer supported; always throws.
        /// </summary>
        [Obsolete("GetDPTabularBlank() is no longer supported. Please see IDataPointFormatter.")]
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the scaled values for this datapoint
        /// </summary>
        /// <param name="History"></param>
        /// <returns>GetScaledValuesResponse</returns>
        public override GetScaledValuesResponse GetScaledValues(SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            // The stored values are copied into the response first, so the raw modes return them
            // unchanged and the stored fields are never altered.
            GetScaledValuesResponse values = new GetScaledValuesResponse();
            values.Average = this.Average;
            values.SD = this.SD;
            values.Minimum = this.Minimum;
            values.Maximum = this.Maximum;
            values.Gust = this.Gust;

            // Only the two raw modes skip scaling. Every other export mode goes through the
            // transfer function. History is dereferenced only in that branch, so it may be null in
            // the skipped modes.
            switch (exportMode)
            {
                case ExportMode.Raw_Filtered:
                case ExportMode.Raw_NotFiltered:
                    break;
                default:
                    values.Average = RawScaling.TransferFunction(values.Average, History.ScaleFactor, History.Offset);
                    // SD gets an offset of zero. A deviation measures spread, and shifting every
                    // reading by the same offset leaves the spread the same. Only the scale factor
                    // applies.
                    values.SD = RawScaling.TransferFunction(values.SD, History.ScaleFactor, 0.0);
                    values.Minimum = RawScaling.TransferFunction(values.Minimum, History.ScaleFactor, History.Offset);
                    values.Maximum = RawScaling.TransferFunction(values.Maximum, History.ScaleFactor, History.Offset);
                    // Gust is scaled with the same factor and offset as the average, so all the
                    // speed values stay in the same units.
                    values.Gust = RawScaling.TransferFunction(values.Gust, History.ScaleFactor, History.Offset);
                    break;
            }
            
            // Runs in every mode, including raw, and always after scaling. Passing by ref means
            // SD, Minimum and Maximum must be fields of the response, not properties, and they are
            // corrected in place.
            RawScaling.FixSdAndScaleNegativeError(ref values.SD, ref values.Minimum, ref values.Maximum);
            
            return values;
        }
        
        /// <summary>
        /// No longer supported; always throws.
        /// </summary>
        /// <param name="History"></param>
        /// <param name="Logger"></param>
        /// <param name="exportMode"></param>
        /// <returns>String</returns>
        [Obsolete("GetScaledTabular() is no longer supported. Please see IDataPointFormatter.")]
        public override string GetScaledTabular(SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No longer supported; always throws.
        /// </summary>
        /// <param name="exportMode"></param>
        /// <returns>String</returns>
        [Obsolete("GetRawTabular() is no longer supported. Please see IDataPointFormatter.")]
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            throw new NotSupportedException();
        }

	    /// <summary>
        /// Gets the DataPointClass
        /// </summary>
        /// <value>
        /// The DataPointClass.
        /// </value>
        public override DataPointClass Class
        {
            // Always Measurements, which separates these data points from the DailyData settings
            // record.
            get { return DataPointClass.Measurements; }
        }
    }
}
