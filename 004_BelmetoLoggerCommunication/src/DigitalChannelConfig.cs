/*
 * Keeps three parallel flag arrays for 16 digital channels, where index i describes channel i + 1,
 * and prints them as a table.
 */
using System;
using System.Text;

namespace Belmeto.Logger.Communication
{
	[Serializable]
	public class DigitalChannelConfig : BaseDomainType
	{
		public bool[] PullUpEnabled;
		public bool[] SineNotSquare;
		public bool[] FastFilterEnabled;

		private const int CHANNELS = 16;
		public DigitalChannelConfig()
		{
			PullUpEnabled = new bool[CHANNELS];
			SineNotSquare = new bool[CHANNELS];
			FastFilterEnabled = new bool[CHANNELS];
		}

		public override string ToString()
		{
			// The builder starts with the section title; the following AppendLine ends that line
			// before the header.
			StringBuilder sb = new StringBuilder( "Digital chs\t" );
			sb.AppendLine();
			sb.AppendLine( "#\tPullUpEnabled\tSineWave\tFastFilterEnabled" );

			// Reads index i from all three arrays, so any replacement array needs at least 16
			// entries.
			for ( int i = 0; i < CHANNELS; i++ )
				sb.AppendLine( String.Format( "{0}\t{1}\t\t{2}\t\t{3}",
				                              i + 1,
				                              PullUpEnabled[i],
				                              SineNotSquare[i],
				                              FastFilterEnabled[i]
					               ) );
			return sb.ToString();
		}

	}
}
