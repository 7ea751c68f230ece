namespace Belmeto.SymProCommon
{
	/// <summary>
	/// Specifies the configuration type of an instrument. This represents the 'Input Method' from the Config tab for latest instruments 
	/// </summary>
	public enum ConfigurationType : int
	{
		///<summary>Configured input method is unknown</summary>
		Unknown = 0,

		///<summary>Standard input method</summary>
		Standard = 1,

		/// <summary>Instrument configured with the ModbusRTU input method</summary>
		ModbusRTU = 2,

		/// <summary>Instrument configured for non-serial analog support</summary>
		NonSerialAnalog = 3,

		/// <summary>Instrument configured for non-serial digital support</summary>
		NonSerialDigital = 4,

		// Kinds of sensor configuration file (*config.json) the export (002) reads.
		Analog = 5,
		Serial = 6,
		SDI12 = 7,
		ModbusRtu = 8,
		// Names 012 uses that the list above lacks.
		DIGITAL
	}
}
