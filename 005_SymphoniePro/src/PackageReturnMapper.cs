/*
 * Maps a package source to a package return by copying only its length.
 */
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

internal sealed class PackageReturnMapper
{
	public PackageReturn ToPackageReturn(PackageSource inPayload)
	{
		return new PackageReturn
		{
			Length = inPayload.GetLength()
		};
	}
}
