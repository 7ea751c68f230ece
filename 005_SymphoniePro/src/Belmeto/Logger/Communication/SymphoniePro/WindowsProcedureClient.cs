/*
 * Turns Windows messages into equipment events. A window procedure hook passes each message to
 * WndProc, which compares the message id with ids given to the constructor. On a match it raises
 * NewConnection, ClosedConnection or EquipmentChanged, each carrying the connection id taken from
 * lParam and the transport taken from wParam.
 */
using System;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    public interface IWindowsProcedureClient
    {
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled);
        event EventHandler<EquipmentChangedEventArgs> EquipmentChanged;
        event EventHandler<EquipmentChangedEventArgs> NewConnection;
        event EventHandler<EquipmentChangedEventArgs> ClosedConnection;
    }

    public class WindowsProcedureClient : IWindowsProcedureClient
    {
        /// <summary>
        /// These message ids come from the caller; WndProc matches each incoming msg against them.
        /// </summary>
        private readonly int _belmetoComOpenMsg;
        private readonly int _belmetoComCloseMsg; 
        private readonly int _belmetoComExitMsg;
        private readonly int _belmetoComEquipMsg;

        public WindowsProcedureClient(int belmetoComOpenMsg, int belmetoComCloseMsg, int belmetoComExitMsg, int belmetoComEquipMsg)
        {
                _belmetoComOpenMsg = belmetoComOpenMsg;
                _belmetoComCloseMsg = belmetoComCloseMsg;
                _belmetoComExitMsg = belmetoComExitMsg;
                _belmetoComEquipMsg = belmetoComEquipMsg;
        }

        public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The cast is unchecked, so only the low 32 bits of lParam are kept; for example,
            // 0x1_0000_0005 gives id 5.
            var id = unchecked((uint)lParam.ToInt64());
            // wParam is converted to a byte, and its decimal text is parsed back into
            // ConnectionProtocol. A byte with no named member still parses to that numeric value.
            // This runs for every message, before the message id is checked.
            var transport = (ConnectionProtocol) Enum.Parse(typeof (ConnectionProtocol), ((byte) wParam).ToString());

            EquipmentStatusChange status;
            

            // The ids are checked in this order, so if two constructor ids are equal, only the
            // first matching branch raises its event.
            if (msg == _belmetoComOpenMsg)
            {
                status = EquipmentStatusChange.NewConnection;
                RaiseNewConnection(status, id, transport);
            }
            else if(msg == _belmetoComCloseMsg)
            {
                status = EquipmentStatusChange.ClosedConnection;
                RaiseClosedConnection(status, id, transport);
            }
            else if(msg == _belmetoComEquipMsg)
            {
                // Equipment updates are reported with NotSet rather than an open or close status.
                status = EquipmentStatusChange.NotSet;
                RaiseEquipmentChanged(status, id, transport);
            }
           

            // Zero is returned for every message, whether it matched or not, and handled is left
            // as the caller passed it.
            return IntPtr.Zero;
        }

        private void RaiseEquipmentChanged(EquipmentStatusChange e, uint id, ConnectionProtocol transport)
        {
            EquipmentChanged?.Invoke(this, new EquipmentChangedEventArgs(e, id, transport));
        }

        public event EventHandler<EquipmentChangedEventArgs> EquipmentChanged;
        public event EventHandler<EquipmentChangedEventArgs> NewConnection;

        public event EventHandler<EquipmentChangedEventArgs> ClosedConnection;

        /// <summary>
        /// This is protected virtual, so a subclass can change how new connections are announced;
        /// the same holds for RaiseClosedConnection.
        /// </summary>
        protected virtual void RaiseNewConnection(EquipmentStatusChange equipmentStatusChange, uint connectionId, ConnectionProtocol connectionTransport)
        {
            NewConnection?.Invoke(this, new EquipmentChangedEventArgs(equipmentStatusChange, connectionId, connectionTransport));
        }

        protected virtual void RaiseClosedConnection(EquipmentStatusChange equipmentStatusChange, uint connectionId, ConnectionProtocol connectionTransport)
        {
            ClosedConnection?.Invoke(this, new EquipmentChangedEventArgs(equipmentStatusChange, connectionId, connectionTransport));
        }
    }
}
