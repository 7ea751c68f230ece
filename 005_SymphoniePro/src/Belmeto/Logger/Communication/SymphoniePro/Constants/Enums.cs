using System;

namespace Belmeto.Logger.Communication.SymphoniePro.Constants
{
	public static partial class Enums
	{
		/// <summary>
		/// Each of the formats that are available for memory-cards that are 
		/// connected to an iPack.
		/// </summary>
		[Serializable]
		public enum CardFormats : byte
		{
			/// <summary>
			/// Memory device utilizes FAT with undetermined bit-size, 
			/// or has a standard format that is not based on the FAT format
			/// </summary>
			GSSD_FORMAT_FAT_UNM = 0,

			/// <summary>
			/// Format for FF1.0 is 12-bit FAT
			/// </summary>
			GSSD_FORMAT_FAT_12,
			/// <summary>
			/// Format for FF2.0 is 16-bit FAT
			/// </summary>
			GSSD_FORMAT_FAT_16,
			/// <summary>
			/// Format for FF3.0 is 32-bit FAT
			/// </summary>
			GSSD_FORMAT_FAT_32,

			/// <summary>
			/// Sits after the FAT values, so it takes the next number in sequence (4). Inserting a
			/// member before it shifts that number.
			/// </summary>
			Unknown,
		}

		/// <summary>
		/// Available card types that can plug into an iPack.
		/// </summary>
		[Serializable]
		public enum CardTypes : byte
		{
			/// <summary>
			/// SD card (Secure Digital)
			/// </summary>
			GSSD_CARD_TYPE_SD = 1,

			/// <summary>
			/// MMC card (Multimedia card)
			/// </summary>
			GSSD_CARD_TYPE_MMC,

			/// <summary>
			/// Follows MMC implicitly (3). SD starts at 1, so 0 is not a named card type.
			/// </summary>
			Unknown
		}

		/// <summary>
		/// See FW spec or GFFI\src\gffi_sd\gffi_sd.h
		/// GSSD_Op_t	firmware.
		/// GSSD_Card_t RemovableCard;
		/// </summary>
		public enum FwStoreResult : byte
		{
			/// <summary>
			/// GSSD_OP_SUCCESS	0x00000001	Operation succeeded
			/// </summary>
			Success = 0,

			/// <summary>
			/// GSSD_OP_CARD_MEMORY_FULL	0x0000000A	There is not enough free space on the iPack memory device.
			/// </summary>
			MemoryFull = 1,

			/// <summary>
			/// any other GSSD_OP_ERROR_
			/// </summary>
			Error = 2
		}
	}
}
