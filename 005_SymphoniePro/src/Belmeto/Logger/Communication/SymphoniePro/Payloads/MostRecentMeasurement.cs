using System.Text;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
	using Belmeto.SymProCommon;

	/// <summary>
	///     Most recent measurement content
	/// </summary>
	public class MostRecentMeasurement
	{
		#region Public Properties

		/// <summary>
		/// Basic content.
		/// </summary>
		public MostRecentMeasurementBasic Basic;

		/// <summary>
		/// Analog input in hex format.
		/// </summary>
		public ushort[] AnalogSamplesRaw;

		/// <summary>
		/// Board temperature in hex format
		/// </summary>
		public short BoardTemp;

		/// <summary>
		/// 12v battery in hex format in hex file
		/// </summary>
		public ushort Batt12V;

		/// <summary>
		/// 12b sensor input in hex format
		/// </summary>
		public ushort SensorCurr12V;

		/// <summary>
		/// 2v battery in hex format
		/// </summary>
		public ushort Batt2V;

		/// <summary>
		/// 5v sensor input in hex format
		/// </summary>
		public ushort SensorCurr5V;

		/// <summary>
		/// 3.3v rail voltage in hex format
		/// </summary>
		public ushort Rail33V;

		/// <summary>
		/// 5.2v rail voltage in hex format
		/// </summary>
		public ushort Rail52V;

		/// <summary>
		/// 5v reference in hex format
		/// </summary>
		public ushort Ref5V;

		/// <summary>
		/// 2.5v reference in hex format
		/// </summary>
		public ushort Ref25V;

		/// <summary>
		/// 3v measurement reference in hex format
		/// </summary>
		public ushort Ref3V;

		/// <summary>
		/// communication board 2.5v reference in hex format
		/// </summary>
		public ushort Ref25VComm;
		#endregion Public Properties

		#region Ctor

		/// <summary>
		/// Constructs most recent measurement package.
		/// </summary>
		/// <param name="Bytes">
		///     Bytes to be parsed
		/// </param>
		public MostRecentMeasurement(byte[] Bytes)
			: this(Bytes, 0)
		{
		}

		/// <summary>
		/// Constructs most recent measurement package.
		/// </summary>
		/// <param name="Bytes">
		///     Bytes to be parsed
		/// </param>
		/// <param name="start">
		///     Start offset
		/// </param>
		public MostRecentMeasurement(byte[] Bytes, int start)
		{
			// The basic record covers the first 106 bytes after start; the raw samples follow it.
			Basic = new MostRecentMeasurementBasic(Bytes, start);
			var rawStart = start + 106;
			// Raw analog samples take 14 two-byte slots, 28 bytes, so the unscaled voltages start
			// at start + 134.
			AnalogSamplesRaw = new ushort[14];
			for (var sample = 0; sample < 14; sample++)
				AnalogSamplesRaw[sample] = Conversion.TwoByteToUShort(Bytes, rawStart + sample * 2);
			var readingsStart = rawStart + 28;
			// BoardTemp is read signed, unlike the other readings, so temperatures below zero keep
			// their sign.
			BoardTemp = Conversion.TwoByteToShort(Bytes, readingsStart + 0);
			Batt12V = Conversion.TwoByteToUShort(Bytes, readingsStart + 2);
			SensorCurr12V = Conversion.TwoByteToUShort(Bytes, readingsStart + 4);
			Batt2V = Conversion.TwoByteToUShort(Bytes, readingsStart + 6);
			SensorCurr5V = Conversion.TwoByteToUShort(Bytes, readingsStart + 8);
			Rail33V = Conversion.TwoByteToUShort(Bytes, readingsStart + 10);
			Rail52V = Conversion.TwoByteToUShort(Bytes, readingsStart + 12);
			Ref5V = Conversion.TwoByteToUShort(Bytes, readingsStart + 14);
			Ref25V = Conversion.TwoByteToUShort(Bytes, readingsStart + 16);
			// Ref25VComm is never filled here and stays zero; the last read ends at start + 154,
			// so Bytes must hold at least that much after start.
			Ref3V = Conversion.TwoByteToUShort(Bytes, readingsStart + 18);
		}

		#endregion Ctor

		#region Public

		#region Default methods

		/// <summary>
		/// Describe this structure
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.AppendLine();
			sb.AppendLine("=======================================================");
			sb.AppendLine();
			// Time, error code and samples printed here come from Basic, the scaled record; the
			// readings after them come from the raw fields of this class.
			sb.AppendLine("MeasureTime: " + Basic.MeasureTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + " 0x" + "0x" + Basic.MeasureTimeMs);
			sb.AppendLine("ECode: " + SymphoniePro.Constants.ErrorCodes.GetName(Basic.ECode));
			for (var i = 0; i < 14; i++)
				sb.AppendLine(string.Format("Analog{0:00}: 0x{1:X4}", i + 1, Basic.AnalogSamples[i]));
			for (var i = 0; i < 12; i++)
				sb.AppendLine(string.Format("Digital{0:00}: 0x{1:X8}", i + 1, (uint)Basic.DigitalSamples[i]));
			sb.AppendLine(string.Format("Board Temp: 0x{0:X4}", BoardTemp));
			sb.AppendLine(string.Format("12v Batt: 0x{0:X4}", Batt12V));
			sb.AppendLine(string.Format("12b Sensor Input: 0x{0:X4}", SensorCurr12V));
			sb.AppendLine(string.Format("2v Batt: 0x{0:X4}", Batt2V));
			sb.AppendLine(string.Format("5v Sensor Input: 0x{0:X4}", SensorCurr5V));
			sb.AppendLine(string.Format("3.3v Rail Voltage: 0x{0:X4}", Rail33V));
			sb.AppendLine(string.Format("5.2v Rail Voltage: 0x{0:X4}", Rail52V));
			sb.AppendLine(string.Format("5v Reference: 0x{0:X4}", Ref5V));
			sb.AppendLine(string.Format("2.5v Referemce: 0x{0:X4}", Ref25V));
			sb.AppendLine(string.Format("3v Measurement Referemce: 0x{0:X4}", Ref3V));
			return sb.ToString();
		}

		#endregion Default methods

		#endregion Public
	}
}
