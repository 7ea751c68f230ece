/*
 * Declares the delegate signatures used for events that report percent progress, disconnection,
 * flits sent or received, a range of bad bytes within a buffer, error text, and per-file download
 * progress.
 */
using System;

namespace Belmeto.Logger.Communication.SymphoniePro
{
	/// <summary>
	/// Signatures of events raised in the CommManager
	/// </summary>
	public delegate void DelegateProgress(byte percent);
	public delegate void DelegateDisconnect();
	public delegate void DelegateGotFlit(IGppiSV sender, GPPIFlit flit);
	/// <summary>
	/// The start and length arguments mark a slice of the bytes array, so handlers read only that
	/// range.
	/// </summary>
	public delegate void DelegateGotBadBytes(IGppiSV sender, Byte[] bytes, Int32 start, Int32 length);
	public delegate void DelegateSentFlit(IGppiSV sender, GPPIFlit flit);
	public delegate void DelegateErrorMessage(IGppiSV sender, string message);

	public delegate void DelegateFileDownloadProgress(int fileNumber, int fileSize, int bytesDownloaded, double millisecondsSpentDownloading);
}
