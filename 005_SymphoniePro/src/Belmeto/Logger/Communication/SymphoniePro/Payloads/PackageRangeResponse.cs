using System.Text;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
	using Belmeto.SymProCommon;

	/// <summary>
	/// Structure representing a package folder range response
	/// </summary>
	public class PackageRangeResponse
	{
		#region Member Data

		/// <summary>
		/// Starting package number
		/// </summary>
		public readonly uint BeginPackageNum;

		/// <summary>
		/// Ending package number
		/// </summary>
		public readonly uint EndPackageNum;

		#endregion Member Data

		#region Ctor

		/// <summary>
		/// Constructor from supplied bytes
		/// </summary>
		/// <param name="Bytes">
		///     Bytes to be parsed
		/// </param>
		public PackageRangeResponse(byte[] Bytes)
		{
			// Two four-byte package numbers; Bytes must hold at least eight.
			BeginPackageNum = Conversion.FourByteToUInt(Bytes, 0);
			EndPackageNum = Conversion.FourByteToUInt(Bytes, 4);
		}

		#endregion Ctor

		#region Public

		/// <summary>
		/// Calculate range
		/// </summary>
		public uint PackageCount
		{
			get
			{
				// uint.MaxValue in either bound marks no packages and yields zero; otherwise the
				// range is inclusive, so 5 to 9 gives 5.
				return BeginPackageNum == uint.MaxValue || EndPackageNum == uint.MaxValue ? 0 : EndPackageNum - BeginPackageNum + 1;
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
			sb.AppendLine("BeginPackageNum: " + BeginPackageNum);
			sb.AppendLine("EndPackageNum: " + EndPackageNum);
			sb.AppendLine("PackageCount: " + PackageCount);
			return sb.ToString();
		}

		#endregion Default methods
	}
}
