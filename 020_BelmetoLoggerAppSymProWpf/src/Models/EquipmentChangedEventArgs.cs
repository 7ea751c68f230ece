/*
 * Carries one equipment status change together with the connection id and connection protocol it
 * applies to. The constructor fills all three values; the internal setters let code in this
 * assembly change them afterwards.
 */
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// Pass this responder object (based on EventArgs object) back up to motherboard application.
    /// </summary>
    internal class EquipmentChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Values are stored as given, with no checks.
        /// </summary>
        public EquipmentChangedEventArgs(EquipmentStatusChange equipChange, uint connectionId,
            ConnectionProtocol connectionTransport)
        {
            EquipChange = equipChange;
            ConnectionId = connectionId;
            ConnectionTransport = connectionTransport;
        }

        #region properties

        internal EquipmentStatusChange EquipChange { get; set; }

        internal uint ConnectionId { get; set; }

        internal ConnectionProtocol ConnectionTransport { get; set; }

        #endregion properties
    }
}
