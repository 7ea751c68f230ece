/*
 * Holds ADC constants: the maximum converter reading and the reference value, as two 32-bit
 * fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
	/// <summary>
	/// Pack 1 with sequential layout fixes the struct at eight bytes, with the fields in declared
	/// order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 0x00000001)]
	[Serializable]
	public struct AnalogToDigitalConverterConstants
	{
		public UInt32 MaximumAdcValue;
		public UInt32 AdcRefUv;
	}
}
