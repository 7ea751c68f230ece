using System;

namespace Belmeto.Logger.Communication.Connecting
{
	/// <summary>
	/// Event args that holds a updated state for the local collection of connectors
	/// </summary>
	public class CollectionConnectionStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Plain data holder; State and Message are set after construction.
		/// </summary>
		private SiteConnectorCollectionState state;
		private string message;

		/// <summary>
		/// Default constructor
		/// </summary>
		public CollectionConnectionStateChangedEventArgs()
		{
		}

		/// <summary>
		/// Sate of the connetor collection 
		/// </summary>
		public SiteConnectorCollectionState State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		}

		/// <summary>
		/// Optional message for the state
		/// </summary>
		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}
	}
}
