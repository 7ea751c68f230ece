using System;

namespace Belmeto.Logger.Communication.SymphoniePro.Constants
{
	public static partial class Enums
	{
		public enum UserMessageType
		{
			CommunicationDataPoint = 0,
			MetLink = 1,
			Popup = 2,
			// Names 012 uses that the list above lacks.
			PackageDownloading
		}

		[Serializable]
		public enum TestConnectionType
		{
			PowerOn = 0,
			StartRcpIn = 1,
			StartRcpOut = 2,
			StartSmtp = 3,
			StartFtp = 4,
			StartFailsafe = 5,
			PowerOff = 6,
			StartRcpOutMain = 7,
			StartRcpOutBackup = 8,
			StartSmtpNoFile = 9,
			
			/// <summary>
			/// There is a gap after StartSmtpNoFile. Reset uses 0x0E (14) rather than the next
			/// sequential value.
			/// </summary>
			RequestReset = 0x0E,

			// Names the main program (020) uses.
			Diagnostic,
			EmailAttempBackup,
		}

		public enum PackageDataStream : byte
		{
			GspmSDStream = 0,
			GspmRCPStream = 1,
			GspmSMTPStream = 2,
			GspmFTPStream = 3
		}

		/// <summary>
		/// Enum for various values for ConnectionType
		/// whether you are connected to an iPack or logger
		/// </summary>
		public enum RouteFlag : uint
		{
			NONE = 0,
			IPACK = 1,
			LOGGER = 2,
			/// <summary>
			/// BOTH equals IPACK | LOGGER (1 | 2 = 3), so the values combine like flags.
			/// </summary>
			BOTH = 3,
		}

		/// <remarks>
		/// Values are redefined in each FW file, NOT defined once here
		/// </remarks>
		public enum FwUploadState : byte
		{
			/// <summary>
			/// States count down from 0xFF. Each later stage clears more high bits, e.g. 0xF0 to
			/// 0xC0.
			/// </summary>
			Inactive = 0xFF,

			ReceiveFromWindportal = 0xFC,
			PerformUpgradeCallbackImmediate = 0xF8,
			PerformUpgradeCallback = 0xF0,
			PerformUpgrade = 0xC0
		}

		public enum ModemTypes : byte
		{
			/// <summary>
			/// Numbering is sparse (no 1, 3 or 7), so values must be matched exactly rather than
			/// assumed contiguous.
			/// </summary>
			UNKNOWN = 0
			, GSM = 2
			, DOCOMO = 4
			, CDMA = 5
			, IRIDIUM = 6
			, DIRECT = 8
			, CDMA_C1 = 9
			, GSM_R1 = 10
			, ThreeG_H5 = 11
			, CDMA_C2 = 12
			, ThreeG_H5_G3 = 13,

			// Names the main program (020) uses.
			IPackLte,
		}

		/// <summary>
		/// See FW Spec Gffi_mux1.c and Gssi.h
		/// GSSI_Channel_t GssiChannel = Channel_Wire;
		/// </summary>
		public enum GSSIChannel : byte
		{
			WIRE = 0,
			RADIO = 1
		}
	}
}
