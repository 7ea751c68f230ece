/*
 * Groups the rate settings for every channel of a logger: 12 digital, 14 analog, 6 RS-485 and one
 * diagnostic channel, each held in a ChannelRate. The constructor fills all 32 array slots plus
 * the diagnostic entry. ToString prints each group as a tab-separated table with one-based row
 * numbers and reads every field of each entry, so no slot may be null.
 */
using System;
using System.Text;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
	#region Channel Rates structure extensions

	[Serializable]
	public class ChannelRates : BaseDomainType
	{

		public ChannelRate[] ChRatesDigital;
		public ChannelRate[] ChRatesAnalog;
		public ChannelRate[] ChRatesRs485;
		public ChannelRate ChRatesDiagnostic;
		/// <summary>
		/// Length of ChRatesRs485; both the constructor and ToString use it, so changing it resizes
		/// the array and its table together.
		/// </summary>
		const ushort SV_NUM_RS485_CHANNELS = 6;

		#region Constructors
		public ChannelRates()
		{
			ChRatesAnalog = new ChannelRate[14];
			ChRatesDigital = new ChannelRate[12];
			ChRatesRs485 = new ChannelRate[SV_NUM_RS485_CHANNELS];
			ChRatesDiagnostic = new ChannelRate();


			// These loops use each array's Length, so every slot gets filled whatever sizes are
			// set above.
			for ( int i = 0; i < ChRatesAnalog.Length; i++ )
				ChRatesAnalog[i] = new ChannelRate();

			for ( int i = 0; i < ChRatesDigital.Length; i++ )
				ChRatesDigital[i] = new ChannelRate();

			for ( int i = 0; i < ChRatesRs485.Length; i++ )
				ChRatesRs485[i] = new ChannelRate();
		}
		#endregion //Constructors

		#region Methods

		#region public methods
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine();
			sb.AppendLine("ChannelRates");
			sb.AppendLine();

			sb.AppendLine( "Digital chs\t");
			// {3,-12} left-aligns StatsEnabled in twelve characters, so True is followed by eight
			// spaces and False by seven, keeping the Raw column lined up.
			sb.AppendLine( "#\tDataPeriodSec\tSampleRateMs\tStatsEnabled\tRaw\tDataTypes\t\tReserved" );

			// The literal bounds 12 and 14 match the constructor's sizes; if an array is replaced
			// by a shorter one, its loop throws.
			for ( int i = 0; i < 12; i++ )
				sb.AppendLine( String.Format( "{0}\t{1}\t\t{2}\t\t{3,-12}\t{4}\t{5}\t{6}",
				                              i + 1,
				                              ChRatesDigital[i].DataPointPeriodSec,
				                              ChRatesDigital[i].SampleRateMs,
				                              ChRatesDigital[i].IsStatisticalDataEnabled,
				                              ChRatesDigital[i].IsRawSampleEnabled,
				                              ChRatesDigital[i].DataType,
				                              ChRatesDigital[i].Reserved
					               ) );
			sb.AppendLine();

			sb.AppendLine( "Analog chs\t");
			sb.AppendLine( "#\tDataPeriodSec\tSampleRateMs\tStatsEnabled\tRaw\tDataTypes\t\tReserved" );

			for ( int i = 0; i < 14; i++ )
				sb.AppendLine( String.Format( "{0}\t{1}\t\t{2}\t\t{3,-12}\t{4}\t{5}\t{6}",
				                              i + 1,
				                              ChRatesAnalog[i].DataPointPeriodSec,
				                              ChRatesAnalog[i].SampleRateMs,
				                              ChRatesAnalog[i].IsStatisticalDataEnabled,
				                              ChRatesAnalog[i].IsRawSampleEnabled,
				                              ChRatesAnalog[i].DataType,
				                              ChRatesAnalog[i].Reserved
					               ) );
			sb.AppendLine();
			sb.AppendLine( "Rs485 chs\t");
			sb.AppendLine( "#\tDataPeriodSec\tSampleRateMs\tStatsEnabled\tRaw\tDataTypes\t\tReserved" );

			for ( int i = 0; i < SV_NUM_RS485_CHANNELS; i++ )
				sb.AppendLine( String.Format( "{0}\t{1}\t\t{2}\t\t{3,-12}\t{4}\t{5}\t{6}",
				                              i + 1,
				                              ChRatesRs485[i].DataPointPeriodSec,
				                              ChRatesRs485[i].SampleRateMs,
				                              ChRatesRs485[i].IsStatisticalDataEnabled,
				                              ChRatesRs485[i].IsRawSampleEnabled,
				                              ChRatesRs485[i].DataType,
				                              ChRatesRs485[i].Reserved
					               ) );
			sb.AppendLine();
			sb.AppendLine( "Diag ch\t");
			sb.AppendLine( "#\tDataPeriodSec\tSampleRateMs\tStatsEnabled\tRaw\tDataTypes\t\tReserved" );
			// The diagnostic row passes String.Empty for the number column because there is only
			// one such channel.
			sb.AppendLine( String.Format( "{0}\t{1}\t\t{2}\t\t{3,-12}\t{4}\t{5}\t{6}",
				                              String.Empty,
				                              ChRatesDiagnostic.DataPointPeriodSec,
				                              ChRatesDiagnostic.SampleRateMs,
				                              ChRatesDiagnostic.IsStatisticalDataEnabled,
				                              ChRatesDiagnostic.IsRawSampleEnabled,
				                              ChRatesDiagnostic.DataType,
				                              ChRatesDiagnostic.Reserved
					               ) );

			return sb.ToString();
		}
		#endregion //Public methods

		#endregion //Methods
	}//Channel Rates

	#endregion //ChannelRates Structure extensions

}
