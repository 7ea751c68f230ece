/*
 * Holds the settings for one data series of a report as plain get/set properties with no
 * validation. FrequencyDistributionReport reads SensorType to pick which data store query to run,
 * Channel to filter the returned points, and DataType to pick which scaled value is counted.
 * DisplayName, Height, Units and ColorGroup are not read there.
 */
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Reporting.SymPro
{
  public class DataSeriesDescriptor
  {
    #region Variables

    private string displayName;
    /// <summary>
    /// A byte, so channel numbers run from 0 to 255, and points are kept only when their Channel
    /// equals this value.
    /// </summary>
    private byte channel;
    private SVDataType sensorType;
    private decimal? height;
    private ChannelDataType dataType;
    private string units;
    private int colorGroup;

    #endregion


    #region Constructors and Destructors

    #endregion // Constructors and Destructors


    #region Public Methods and Operators

    public string DisplayName
    {
      get { return this.displayName; }

      set { this.displayName = value; }
    }

    public byte Channel
    {
      get { return this.channel; }

      set { this.channel = value; }
    }

    public SVDataType SensorType
    {
      get { return this.sensorType; }

      set { this.sensorType = value; }
    }

    public decimal? Height
    {
      get { return this.height; }

      set { this.height = value; }
    }

    public ChannelDataType DataType
    {
      get { return this.dataType; }

      set { this.dataType = value; }
    }

    public string Units
    {
      get { return this.units; }

      set { this.units = value; }
    }

    public int ColorGroup
    {
      get { return this.colorGroup; }

      set { this.colorGroup = value; }
    }

    #endregion // Public Methods and Operators
  }
}
