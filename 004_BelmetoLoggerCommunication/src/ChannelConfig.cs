/*
 * Holds a logger's per-channel setup and renders it as tab-separated text tables. ChannelConfig
 * owns one DigitalChannelConfig and seven AnalogChannelConfig entries. ChannelDescriptors owns
 * twelve digital and fourteen analog descriptors, and ChannelRate holds the timing and data-type
 * settings for a single channel. The constructors fill their arrays with fresh objects so the
 * ToString methods can index every slot without null checks.
 */
using System;
using System.Text;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
	#region Channel Calibration(Config) structure extensions

	[Serializable]
	public class ChannelConfig : BaseDomainType
	{
		public uint ExcPulseDurationMs;

		public DigitalChannelConfig Digital;
		public AnalogChannelConfig[] AnalogBuiltIn;
		/// <summary>
		/// Sized to 14, though ToString prints only indexes 0 to 6; each element starts at the
		/// enum's zero value.
		/// </summary>
		public SVAnalogMode[] AnalogModes;
		/// <summary>
		/// Count of built-in analog channels; the constructor allocates and fills exactly this many
		/// AnalogBuiltIn entries.
		/// </summary>
		private const int ANALOG_BUILTIN_CHANNELS = 7;

		public ChannelConfig()
		{
			Digital = new DigitalChannelConfig();
			AnalogBuiltIn = new AnalogChannelConfig[ANALOG_BUILTIN_CHANNELS];
			AnalogModes = new SVAnalogMode[14];
			// Filling every slot matters because ToString reads ExcMode and ExcValue from each of
			// the first seven entries and would throw on a null slot.
			for ( int i = 0; i < ANALOG_BUILTIN_CHANNELS; i++ )
				AnalogBuiltIn[i] = new AnalogChannelConfig();
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine();
			sb.AppendLine("ChannelConfig\tV21+");
			sb.AppendLine();
			sb.AppendLine("ExcPulseDurationMs: " + ExcPulseDurationMs);
			sb.AppendLine();
			sb.AppendLine("Built-in analog chs\t");
			sb.AppendLine("#\tExcMode\tExcValSms\tAnalogMode");
			// Uses a literal 7 rather than ANALOG_BUILTIN_CHANNELS, so AnalogBuiltIn and
			// AnalogModes each need at least seven entries or this throws
			// IndexOutOfRangeException.
			for ( int i = 0; i < 7; i++ )
				sb.AppendLine( String.Format( "{0}\t{1}\t{2}\t\t\t{3}",
				                              i + 1,
				                              AnalogBuiltIn[i].ExcMode,
				                              AnalogBuiltIn[i].ExcValue,
				                              AnalogModes[i]) );

			sb.AppendLine();

			sb.AppendLine( "Digital chs\t");
			sb.AppendLine( "#\tPullUpEnabled\tSineWave\tFastFilterEnabled" );

			// Walks indexes 0 to 11 of the digital flag arrays, which DigitalChannelConfig sizes
			// to 16, so only channels 1 to 12 appear in this table; row numbers are one-based, so
			// index 0 prints as 1.
			for ( int i = 0; i < 12; i++ )
				sb.AppendLine( String.Format( "{0}\t{1}\t\t{2}\t\t{3}",
				                              i + 1,
				                              Digital.PullUpEnabled[i],
				                              Digital.SineNotSquare[i],
				                              Digital.FastFilterEnabled[i]
					               ) );
			return sb.ToString();
		}
	}

	#endregion //Channel Config

	#region ChannelDescriptors
	[Serializable]
	public class ChannelDescriptors : BaseDomainType
	{
		private DigitalChannelDescriptor[] digitalDescriptors;
		private AnalogChannelDescriptor[] analogDescriptors;

		/// <summary>
		/// Pre-fills all 26 descriptor slots so ToString can read each one's Sensor without null
		/// checks.
		/// </summary>
		public ChannelDescriptors()
		{
			digitalDescriptors = new DigitalChannelDescriptor[12];
			for ( int i = 0; i < 12; i++ )
				digitalDescriptors[i] = new DigitalChannelDescriptor();

			analogDescriptors = new AnalogChannelDescriptor[14];
			for ( int i = 0; i < 14; i++ )
				analogDescriptors[i] = new AnalogChannelDescriptor();
		}

		public DigitalChannelDescriptor[] DigitalDescriptors
		{
			get
			{
				return digitalDescriptors;
			}
			// Stores the array as given; ToString then expects at least 12 entries, each with a
			// non-null Sensor, or it throws.
			set
			{
				digitalDescriptors = value;
			}
		}


		public AnalogChannelDescriptor[] AnalogDescriptors
		{
			get 
			{
				return analogDescriptors;
			}
			// Stores the array as given; ToString then expects at least 14 entries, each with a
			// non-null Sensor, or it throws.
			set 
			{
				analogDescriptors = value;
			}
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine();
			sb.AppendLine("ChannelDescriptors");
			sb.AppendLine();
			sb.AppendLine( "Digital chs\t");
			sb.AppendLine( "#\tHeight\tBearing\tS\tO\tDescription\t\t\t\t\tSerNo");

			// {4:0.00} prints a numeric Offset with two decimals, so 1.5 becomes 1.50.
			for ( int i = 0; i < 12; i++ )
				sb.AppendLine( String.Format( "{0}\t{1}\t{2}\t{3}\t{4:0.00}\t{5}\t{6}",
				                              i + 1,
				                              digitalDescriptors[i].Sensor.Height,
				                              digitalDescriptors[i].Sensor.Bearing,
				                              digitalDescriptors[i].Sensor.Slope,
				                              digitalDescriptors[i].Sensor.Offset,
				                              digitalDescriptors[i].Sensor.Description,
				                              digitalDescriptors[i].Sensor.SerialNum
					               ) );
			sb.AppendLine();

			sb.AppendLine( "Analog chs\t");
			// {9,3} right-aligns the west dead band in three characters, so 5 prints as two spaces
			// then 5; the east value follows unpadded.
			sb.AppendLine( "#\tHeight\tBearing\tS\tO\tDescription\t\t\t\tSerNo\t\tScmType\tUnits\tDeadBandWest\tDeadBandEast" );

			// The header lists DeadBandWest before DeadBandEast, and the arguments pass WestSide
			// first, then EastSide.
			for ( int i = 0; i < 14; i++ )
				sb.AppendLine( String.Format( "{0}\t{1}\t{2}\t{3}\t{4:0.00}\t{5}\t{6}\t{7}\t{8}\t{9,3}\t{10}",
				                              i + 1,
				                              analogDescriptors[i].Sensor.Height,
				                              analogDescriptors[i].Sensor.Bearing,
				                              analogDescriptors[i].Sensor.Slope,
				                              analogDescriptors[i].Sensor.Offset,
				                              analogDescriptors[i].Sensor.Description,
				                              analogDescriptors[i].Sensor.SerialNum,
				                              analogDescriptors[i].ScmType,
				                              analogDescriptors[i].Units,
				                              analogDescriptors[i].VaneDeadBand.WestSide,
				                              analogDescriptors[i].VaneDeadBand.EastSide
					               ) );
			// Removes every occurrence of one fixed marker text from the finished table, whichever
			// field it came from.
			return sb.ToString().Replace("(TODO)fix - V 3.2: CS_ChanDesc_t.unSerialNumber",String.Empty);
		}
	}
	#endregion //ChannelDescriptors

	#region Channel Rate

	[Serializable]
	public class ChannelRate : BaseDomainType
	{
		#region Properties

		/// <summary>
		/// Period between data points in seconds; as a ushort it ranges from 0 to 65535.
		/// </summary>
		public ushort DataPointPeriodSec{ get; set;} 
		public ushort SampleRateMs{ get; set;} 
		public bool IsStatisticalDataEnabled{ get; set;} 
		public bool IsRawSampleEnabled { get; set; } 
		public SVDataType DataType { get; set; } 
		public byte Reserved { get; set; } 

		#endregion //Properties


		#region Constructor

		/// <summary>
		/// Leaves every property at its default: zero period and rate, both flags false, DataType
		/// at the enum's zero value.
		/// </summary>
		public ChannelRate()
		{
		}

		#endregion //Constructor

		#region Methods

		#region public methods
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			// Writes one tab-indented setting per line with no heading or channel number.
			sb.AppendLine( "\tDataPointSec:" + DataPointPeriodSec );
			sb.AppendLine( "\tSampleRateMs:" + SampleRateMs );
			sb.AppendLine( "\tStatsEnabled:" + IsStatisticalDataEnabled.ToString());
			sb.AppendLine( "\tRawEnabled:  " + IsRawSampleEnabled.ToString());
			sb.AppendLine( "\tDataType:    " + DataType );
			return sb.ToString();
		}
		#endregion //Public methods

		#endregion //Methods

	}//Channel Rate
	#endregion //Channel Rate structure extensions
}
