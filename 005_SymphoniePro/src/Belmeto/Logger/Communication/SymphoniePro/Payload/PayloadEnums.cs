/*
 * Declares a change-notification delegate with the usual sender and EventArgs signature for use in
 * the Payload namespace.
 */
using System;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Structures;

namespace Belmeto.Logger.Communication.SymphoniePro.Payload
{
	public delegate void ChangedEventHandler(object sender, EventArgs e);
}
