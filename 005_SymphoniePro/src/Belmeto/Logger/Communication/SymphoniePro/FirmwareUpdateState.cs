namespace Belmeto.Logger.Communication.SymphoniePro
{
	/// <summary>
	/// Unknown is 0 and therefore the default value of an uninitialised state.
	/// </summary>
	public enum FirmwareUpdateState
	{
		Unknown,
		UpgradingIPack,
		CancelingUpgrade,
		VerifyingLocal,
		VerifyingInstall,
		RebootingIPack,
		TimedOut,
		// Names 012 uses that the list above lacks.
		DisconnectingFromLogger,
		WaitingToReconnectToLogger,
		Completed
	}
}
