namespace Belmeto.SymProCommon
{
	/// <summary>
	/// The possible baud rate specifications as required for configuration of SymPRO instruments with a serial 
	/// port. The names of these constants are the same as those specified for the SymPRO instruments serial port.
	/// </summary>
	public enum BaudRateSpecs : byte
	{
		/// <summary>
		/// 19,200 baud rate, 8 bit word length, No parity, 1 stop bit.
		/// </summary>
		[ResourceKey("EnumBaudRate19200")]
		BDPS19200_8_N_1 = 0,

		/// <summary>
		/// 19,200 baud rate, 8 bit word length, Even parity, 1 stop bit.
		/// </summary>
		[ResourceKey("EnumBaudRate19200Even")]
		BDPS19200_8_E_1 = 1,
	}
}
