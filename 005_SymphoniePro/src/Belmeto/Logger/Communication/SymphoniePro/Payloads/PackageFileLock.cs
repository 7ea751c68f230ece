using System.Runtime.InteropServices;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
	/// <summary>
	/// Package file lock, this causes the logger to start a new file, and disallow changes to the current file package layout
	/// </summary>
	public class PackageFileLock
	{
		#region Ctor

		/// <summary>
		/// Constructor
		/// </summary>
		public PackageFileLock()
		{
		}

		#endregion Ctor

		/// <summary>
		/// Lock mode to use, should this file be locked?
		/// </summary>
		private uint lock_;

		/// <summary>
		/// Proposed file name, only applies if locking
		/// </summary>
		private string filename_;

		/// <summary>
		/// Did the request succeed?
		/// </summary>
		private bool success_;

		/// <summary>
		/// Does the logger support file locking?
		/// </summary>
		private bool isSupported_;

		#region Public Properties

		/// <summary>
		/// Lock mode to use, should this file be locked?
		/// </summary>
		public uint Lock
		{
			get
			{
				return lock_;
			}

			set
			{
				lock_ = value;
			}
		}

		/// <summary>
		/// Proposed file name, only applies if locking
		/// </summary>
		public string Name
		{
			get
			{
				return filename_;
			}

			set
			{
				filename_ = value;
			}
		}

		/// <summary>
		/// Did the request succeed?
		/// </summary>
		public bool Success
		{
			get
			{
				return success_;
			}

			set
			{
				success_ = value;
			}
		}

		/// <summary>
		/// Does the logger support file locking?
		/// </summary>
		public bool IsLockingSupported
		{
			get
			{
				return isSupported_;
			}
			
			set
			{
				isSupported_ = value;
			}
		}

		/// <summary>
		/// Internal coommand and control structure for file lock package
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct CC
		{
			/// <summary>
			/// Pack = 1 keeps the wire layout at a 4-byte lock word followed directly by a
			/// 20-character name field with no padding.
			/// </summary>
			public uint Lock;

			/// <summary>
			/// ByValTStr with SizeConst 20 truncates longer names to fit the fixed field.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
			public string Name;
		}
		#endregion Public Properties
		
		#region Public
		internal void fromCC(CC cc)
		{
			Lock = cc.Lock;
			Name = cc.Name;
		}

		internal byte[] toCC()
		{
			CC c;
			c.Lock = Lock;
			c.Name = Name;
			// The serialized size and byte order come from the marshalled struct, so the field
			// order of CC is the wire order.
			return RawSerializer.RawSerialize(c);
		}
		#endregion Public
	}
}
