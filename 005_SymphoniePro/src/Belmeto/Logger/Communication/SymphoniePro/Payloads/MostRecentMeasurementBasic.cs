using System;
using System.Collections;
using System.Text;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
	using Belmeto.SymProCommon;

	/// <summary>
	/// Basic measurement record
	/// </summary>
	public class MostRecentMeasurementBasic
	{
		#region Public properties

		/// <summary>
		/// Time of measurement
		/// </summary>
		public DateTime MeasureTime;

		/// <summary>
		/// Mili seconds of measurement
		/// </summary>
		public ushort MeasureTimeMs;

		/// <summary>
		/// Error code
		/// </summary>
		public ushort ECode;

		/// <summary>
		/// Analog in readings
		/// </summary>
		public ushort[] AnalogSamples;

		/// <summary>
		/// Digital in readings
		/// </summary>
		public decimal[] DigitalSamples;

		/// <summary>
		/// Board temperature
		/// </summary>
		public double BoardTemp;

		/// <summary>
		/// 12v battery
		/// </summary>
		public double Batt12V;

		/// <summary>
		/// 12v Sensor
		/// </summary>
		public double SensorCurr12V;

		/// <summary>
		/// 2v battery
		/// </summary>
		public double Batt2V;

		/// <summary>
		/// 5v sensor
		/// </summary>
		public double SensorCurr5V;

		/// <summary>
		/// 3.3v rail
		/// </summary>
		public double Rail33V;

		/// <summary>
		/// 5.2v rail
		/// </summary>
		public double Rail52V;

		/// <summary>
		/// 5v reference
		/// </summary>
		public double Ref5V;

		/// <summary>
		/// 2.5v reference
		/// </summary>
		public double Ref25V;

		/// <summary>
		/// 3v measurement reference
		/// </summary>
		public double Ref3V;

		/// <summary>
		/// current channel outputs in centigrade
		/// </summary>
		public bool[] AnaUnitsDegNotVolts;
		#endregion Public properties

		#region CTor

		/// <summary>
		/// Ctor from bytes
		/// </summary>
		/// <param name="Bytes">
		///     Bytes to be parsed
		/// </param>
		public MostRecentMeasurementBasic(byte[] Bytes)
			: this(Bytes, 0)
		{
		}

		// Number of analog unit flags
		private readonly ushort analogUnitFlagCount = 16;

		/// <summary>
		/// Ctor from bytes
		/// </summary>
		/// <param name="Bytes">
		///     Bytes to be parsed
		/// </param>
		/// <param name="start">
		///     Starting offset
		/// </param>
		public MostRecentMeasurementBasic(byte[] Bytes, int start)
		{
			// Record layout from start: time 4 bytes, milliseconds 2, error code 2, 14 analog
			// samples of 2 bytes, 12 digital samples of 4 bytes, then ten readings of 2 bytes and
			// a 2-byte unit flag word, 106 bytes in all.
			MeasureTime = Conversion.FourByteToDate(Bytes, start);
			MeasureTimeMs = Conversion.TwoByteToUShort(Bytes, start + 4);
			ECode = Conversion.TwoByteToUShort(Bytes, start + 6);
			AnalogSamples = new ushort[14];
			int sample;
			for (sample = 0; sample < 14; sample++)
				AnalogSamples[sample] = Conversion.TwoByteToUShort(Bytes, start + 8 + sample * 2);
			int index;
			var digitalStart = start + 8 + 28;
			DigitalSamples = new decimal[12];
			for (index = 0; index < 12; index++)
				DigitalSamples[index] = Conversion.FourByteToUInt(Bytes, digitalStart + index * 4);
			var readingsStart = digitalStart + 48;
			// Scaling: temperature in hundredths (signed), voltages in thousandths, sensor
			// currents in tenths; for example a raw 12345 battery value gives 12.345.
			BoardTemp = Conversion.TwoByteToShort(Bytes, readingsStart) / 100.0;
			Batt12V = Conversion.TwoByteToUShort(Bytes, readingsStart + 2) / 1000.0;
			SensorCurr12V = Conversion.TwoByteToUShort(Bytes, readingsStart + 4) / 10.0;
			Batt2V = Conversion.TwoByteToUShort(Bytes, readingsStart + 6) / 1000.0;
			SensorCurr5V = Conversion.TwoByteToUShort(Bytes, readingsStart + 8) / 10.0;
			Rail33V = Conversion.TwoByteToUShort(Bytes, readingsStart + 10) / 1000.0;
			Rail52V = Conversion.TwoByteToUShort(Bytes, readingsStart + 12) / 1000.0;
			Ref5V = Conversion.TwoByteToUShort(Bytes, readingsStart + 14) / 1000.0;
			Ref25V = Conversion.TwoByteToUShort(Bytes, readingsStart + 16) / 1000.0;
			Ref3V = Conversion.TwoByteToUShort(Bytes, readingsStart + 18) / 1000.0;
			AnaUnitsDegNotVolts = new bool[analogUnitFlagCount];
			// BitConverter gives the bytes in machine order, so on little-endian hosts bit 0 of
			// the array is the lowest bit of the value.
			var unitFlags = new BitArray(BitConverter.GetBytes(Conversion.TwoByteToUShort(Bytes, readingsStart + 20)));
			// The loop stops at flag count minus one, so only flags 0 to 14 are read and the last
			// stays false.
			for (index = 0; index < analogUnitFlagCount - 1; index++)
				AnaUnitsDegNotVolts[index] = unitFlags.Get(index);
		}

		#endregion

		#region Public

		/// <summary>
		/// turn 32 bit value to decimal
		/// </summary>
		/// <param name="sample">
		/// raw 32 bit value from logger
		/// </param>
		/// <returns>
		/// Converted nicely to a decimal
		/// </returns>
		public decimal ConvertDigitalSampleToDecimal(uint sample)
		{
			// The upper 16 bits are the whole part and the lower 16 bits are counted in tenths;
			// for example 0x0003_0007 gives 3 + 0.7 = 3.7.
			var bpWhole = (ushort)(sample >> 16);
			// Shifting left then right by 16 on a uint clears the upper half, leaving only the low
			// 16 bits.
			var bpFrac = (ushort)((sample << 16) >> 16);
			var dFrac = bpFrac / 10.0;
			var d = Convert.ToDecimal(bpWhole + dFrac);
			return d;
		}

		#endregion Public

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
			sb.AppendLine("MeasureTime: " + MeasureTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + " 0x" + "0x" + MeasureTimeMs);
			sb.AppendLine("ECode: " + SymphoniePro.Constants.ErrorCodes.GetName(ECode));
			for (var i = 0; i < 14; i++)
				sb.AppendLine(string.Format("Analog{0:00}: 0x{1:X4}", i + 1, AnalogSamples[i]));
			for (var i = 0; i < 12; i++)
				sb.AppendLine(string.Format("Digital{0:00}: 0x{1:X8}", i + 1, (uint)DigitalSamples[i]));
			sb.AppendLine(string.Format("Board Temp: {0}", BoardTemp));
			sb.AppendLine(string.Format("12v Batt: {0}", Batt12V));
			sb.AppendLine(string.Format("12b Sensor Input: {0}", SensorCurr12V));
			sb.AppendLine(string.Format("2v Batt: {0}", Batt2V));
			sb.AppendLine(string.Format("5v Sensor Input: {0}", SensorCurr5V));
			sb.AppendLine(string.Format("3.3v Rail Voltage: {0}", Rail33V));
			sb.AppendLine(string.Format("5.2v Rail Voltage: {0}", Rail52V));
			sb.AppendLine(string.Format("5v Reference: {0}", Ref5V));
			sb.AppendLine(string.Format("2.5v Referemce: {0}", Ref25V));
			sb.AppendLine(string.Format("3v Measurement Referemce: {0}", Ref3V));
			return sb.ToString();
		}

		#endregion Default methods
	}
}
