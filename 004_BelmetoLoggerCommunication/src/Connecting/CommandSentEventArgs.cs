using System;

namespace Belmeto.Logger.Communication.Connecting
{
	/// <summary>
	/// Event to join logging calls to connectors
	/// </summary>
	public class CommandSentEventArgs : EventArgs
	{
	    /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="deviceName">Name of site</param>
		/// <param name="command">Command sent to device</param>
		/// <param name="timeBlockedByLock">Time attempting to gain a lock on the device so another command is not interefering</param>
		/// <param name="timeToExecuteCommand">Time to execute command on the raw connection and return the raw results</param>
		/// <param name="executeRawMsgCalled">If true ExecuteRawMsg or similar was used to send a command, false means ExecuteSyncMsgRawAck or other similar call that does not retry on non-acks </param>
		/// <param name="errorNumber">Error code that the call returned</param>
		public CommandSentEventArgs( string deviceName,
		                             string command,
		                             long timeBlockedByLock,
		                             long timeToExecuteCommand,
		                             bool executeRawMsgCalled,
		                             uint errorNumber)
		{
			// Stores the values unchanged; both times come in as longs and the unit is not
			// converted.
			DeviceName = deviceName;
			Command = command;
			TimeBlockedByLock = timeBlockedByLock;
			TimeToExecuteCommand = timeToExecuteCommand;
			ExecuteRawMsgCalled = executeRawMsgCalled;
			ErrorNumber = errorNumber;
		}

		/// <summary>
		/// Device name
		/// </summary>
		public string DeviceName
		{
			get
			{
				return deviceName;
			}
			set
			{
				deviceName = value;
			}
		}

		/// <summary>
		/// <c> True</c> if ExecuteRawMsg called, <c>false</c> if ExecuteSyncMsgRawAck called
		/// </summary>
		public bool ExecuteRawMsgCalled
		{
			get
			{
				return executeRawMsgCalled;
			}
			set
			{
				executeRawMsgCalled = value;
			}
		}

		/// <summary>
		/// Command sent to device
		/// </summary>
		public string Command
		{
			get
			{
				return command;
			}
			set
			{
				command = value;
			}
		}

		/// <summary>
		/// Time spent trying to gain a lock for a device so no other commands are executing while this is sent
		/// </summary>
		public long TimeBlockedByLock
		{
			get
			{
				return timeBlockedByLock;
			}
			set
			{
				timeBlockedByLock = value;
			}
		}

		/// <summary>
		/// Time to execute the command on the device and get back the raw bytes, does not keep retrying if a ACK is received, and/or does not keep retrying for a total time if no response
		/// </summary>
		public long TimeToExecuteCommand
		{
			get
			{
				return timeToExecuteCommand;
			}
			set
			{
				timeToExecuteCommand = value;
			}
		}

		/// <summary>
		/// Error number returned from the command
		/// </summary>
		public uint ErrorNumber
		{
			get
			{
				return errorNumber;
			}
			set
			{
				errorNumber = value;
			}
		}

		private string deviceName;
		private bool executeRawMsgCalled;
		private string command;
		private long timeBlockedByLock;
		private long timeToExecuteCommand;
		private uint errorNumber;
		
	}
}
