using System;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro
{
	/// <summary>
	/// Interface for classes that monitor which devices can be connected to.
	/// </summary>
	public interface IMonitor
	{
		/// <summary>
		/// Builds a device name from the transport and id, the same pair that window messages
		/// report.
		/// </summary>
		string MakeDevName(ConnectionProtocol connectionTransport, uint connectionId);

		/// <summary>
		/// Start an echo test
		/// </summary>
		void StartListenerActiveCheck();

		/// <summary>
		/// Raised when the echo test started by StartListenerActiveCheck finishes.
		/// </summary>
		event EventHandler<ListenerCheckCompletedArgs> ListenerCheckCompleted;
	}
}
