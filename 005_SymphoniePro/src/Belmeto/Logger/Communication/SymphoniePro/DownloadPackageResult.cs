namespace Belmeto.Logger.Communication.SymphoniePro
{
	/// <summary>
	/// Results of DownloadPackage(*)
	/// </summary>
	public enum DownloadPackageResult
	{
		/// <summary>
		/// Package was downloaded
		/// </summary>
		Success = 0,

		/// <summary>
		/// An error occurred while getting lock, or lock checksum was invalid.
		/// </summary>
		ErrorGettingLock = 1,

		/// <summary>
		/// Package is currently locked by someone else
		/// </summary>
		CurrentlyLocked = 2,

		/// <summary>
		/// FW version doesn't support the lock mechanism
		/// </summary>
		LockUnsupported = 3,

		/// <summary>
		/// There was an error downloading a chunk of the file, or merging all the chunks into a
		/// single file.
		/// </summary>
		ErrorPreparingPackage = 4,

		/// <summary>
		/// Couldn't find or open the prepared package.
		/// </summary>
		PackageNotFound = 5,

		/// <summary>
		/// An error occurred while attempting to open or read the prepared package.
		/// </summary>
		ErrorReadingPackage = 6
	}
}
