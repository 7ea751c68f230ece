using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

using System;
using System.Text;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
	/// <summary>
	/// Structure of IPack status responses
	/// </summary>
	[Serializable]
	public class IPackStatus
	{
		#region Member Data

		/// <summary>
		/// Current IPack run state
		/// </summary>
		public byte RunState;

		/// <summary>
		/// Current IPack run mode
		/// </summary>
		public byte RunMode;

		/// <summary>
		/// Pointer to most recent error
		/// </summary>
		public ushort LastError;

		/// <summary>
		/// Count of clients currently active (bits sum)
		/// </summary>
		public byte ClientCount;

		/// <summary>
		/// client count for modbus
		/// </summary>
		public int ModbusClientCount;

		/// <summary>
		/// if modbus is enabled
		/// </summary>
		public bool IsModbusEnabled;

		/// <summary>
		/// modbus server state
		/// </summary>
		public ModbusServerState ModbusServerState;

		/// <summary>
		/// server_v communication state
		/// </summary>
		public int ComState;

		/// <summary>
		/// server_v command mode
		/// </summary>
		public int CommandMode;

		/// <summary>
		/// server_v control mode
		/// </summary>
		public int ControlMode;

		/// <summary>
		/// Optional server_v info bytes
		/// </summary>
		public byte[] SVComBytes = new byte[2];

		/// <summary>
		/// modbus flags
		/// </summary>
		public byte ModbusFlags;

		#endregion Member Data

		#region Ctor

		/// <summary>
		/// empty class just for indicating empty status
		/// </summary>
		[NonSerialized]
		private static readonly IPackStatus EmptyStatus = new IPackStatus
									  {
										  RunState = 34,
										  RunMode = 10,
										  IsModbusEnabled = false,
										  ModbusServerState = ModbusServerState.InvalidState
									  };

		/// <summary>
		/// Constructor
		/// </summary>
		public IPackStatus()
		{
		}

		/// <summary>
		/// Parse the supplied bytes into a status structure
		/// </summary>
		/// <param name="bytes">Bytes to be parsed</param>
		public IPackStatus(byte[] bytes)
			: this(bytes, 0)
		{
		}

		/// <summary>
		/// Parse the supplied bytes into a status structure, starting at the specified offset
		/// </summary>
		/// <param name="bytes">Bytes to be parsed</param>
		/// <param name="start">Starting offset</param>
		public IPackStatus(byte[] bytes, int start)
		{
			// A fresh array per parse keeps SVComBytes at two zero bytes when the optional trailer
			// is absent, so ToBytes can always copy both.
			SVComBytes = new byte[2];
			RunState = bytes[start];
			RunMode = bytes[start + 1];
			LastError = Conversion.TwoByteToUShort(bytes, start + 2);
			ClientCount = bytes[start + 4];
			ModbusFlags = bytes[start + 5];

			// Byte 5 is read both whole into ModbusFlags and as bit fields here. BitPackToUInt counts
			// bits from the most significant end and BitToBool from the least, so the client count is
			// bits 7-5, the enable flag bit 4 and the server state bits 3-1; they do not overlap.
			ModbusClientCount = (int)Conversion.BitPackToUInt(bytes, start + 5, 0, 3);
			IsModbusEnabled = Conversion.BitToBool(bytes, start + 5, 4);
			var ms = (byte)Conversion.BitPackToUInt(bytes, start + 5, 4, 3);
			// Values outside the enum map to InvalidState, so a new device state shows as invalid
			// rather than as an undefined enum value.
			ModbusServerState = Enum.IsDefined(typeof(ModbusServerState), ms) ? (ModbusServerState)ms : ModbusServerState.InvalidState;

			// optional server_v info
			if (bytes.Length >= start + 8)
			{
				SVComBytes[0] = bytes[start + 6];
				SVComBytes[1] = bytes[start + 7];
				// These fields are taken as bit ranges across the two bytes at start + 6, not from
				// SVComBytes.
				ComState = (int)Conversion.BitPackToUInt(bytes, start + 6, 0, 6);
				CommandMode = (int)Conversion.BitPackToUInt(bytes, start + 6, 7, 4);
				ControlMode = (int)Conversion.BitPackToUInt(bytes, start + 6, 12, 4);
			}
		}

		#endregion Ctor

		#region Public Properties

		/// <summary>
		/// Return bytes that can be used for C&C
		/// </summary>
		/// <returns>Bytes containing status information</returns>
		public byte[] ToBytes()
		{
			// Always eight bytes, matching the longest layout the constructor accepts; a status
			// parsed from six bytes is written back with two zero trailer bytes.
			var b = new byte[8];
			b[0] = RunState;
			b[1] = RunMode;
			// LastError is widened to uint here, but only the first two bytes of the result are
			// kept.
			var lBytes = Conversion.UIntToBytes(LastError);
			b[2] = lBytes[0];
			b[3] = lBytes[1];
			b[4] = ClientCount;
			b[5] = ModbusFlags;
			b[6] = SVComBytes[0];
			b[7] = SVComBytes[1];
			return b;
		}

		/// <summary>
		/// empty class just for indicating empty status
		/// </summary>
		public static IPackStatus Empty
		{
			get
			{
				// A single shared instance: changing its fields changes what every caller sees as
				// Empty.
				return EmptyStatus;
			}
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
			sb.AppendLine("RunState:        " + RunState);
			sb.AppendLine("RunMode:         " + RunMode);
			sb.AppendLine("LastError:       " + LastError);
			sb.AppendLine("ClientCount:     " + ClientCount);
			sb.AppendLine("ModbusClientCount:" + ModbusClientCount);
			sb.AppendLine("IsModbusEnabled: " + IsModbusEnabled);
			sb.AppendLine("ModbusState:     " + ModbusServerState);
			sb.AppendLine("ComState:        " + ComState);
			sb.AppendLine("CommandMode:     " + CommandMode);
			sb.AppendLine("ControlMode:     " + ControlMode);
			return sb.ToString();
		}

		#endregion Default methods
	}
}
