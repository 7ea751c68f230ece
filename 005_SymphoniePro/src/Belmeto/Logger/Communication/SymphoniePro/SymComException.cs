/*
 * Carries the command text, the optional handle and the numeric status of a failed native or
 * tunnel call, and builds a readable message from them. Both constructors build the message as
 * "{handle}: {command} returns error status :{name}." and store the same four values, and one of
 * them also keeps an inner exception. The status is narrowed to ushort only for the name lookup,
 * so Error keeps the full value while ErrorText names only its low 16 bits; an error of 70000 is
 * looked up as 4464. A null handle leaves the message starting with ": ". An extension method
 * sorts errors into a fixed group by comparing Error against a set of codes.
 */
using System;

using Belmeto.Logger.Communication.SymphoniePro.Constants;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    public class SymComException : Exception
    {
        private string _command;
        /// <summary>
        /// Nullable so that a failure with no connection handle can still be reported.
        /// </summary>
        private uint? _handle;
        private uint _error;
        private string _errorText;

        public SymComException(string command, uint? handle, uint error) : base(
            $"{handle}: "
            + command
            + $" returns error status :{ErrorCodes.GetName((ushort)error)}"
            + ".")
        {
            SetCommand(command);
            SetHandle(handle);
            SetError(error);
            SetErrorText(ErrorCodes.GetName((ushort)error));
        }

        /// <summary>
        /// Same message and fields as the other constructor, plus the inner exception passed to the
        /// base class.
        /// </summary>
        public SymComException(string command, Exception inner, uint? handle, uint error) : base(
            $"{handle}: "
            + command
            + $" returns error status :{ErrorCodes.GetName((ushort)error)}"
            + ".", inner)
        {
            SetCommand(command);
            SetHandle(handle);
            SetError(error);
            SetErrorText(ErrorCodes.GetName((ushort)error));
        }

        public string Command
        {
            get { return _command; }
        }
        private void SetCommand(string value)
        {
            _command = value;
        }

        public uint? Handle
        {
            get { return _handle; }
        }

        private void SetHandle(uint? value)
        {
            _handle = value;
        }

        public uint Error
        {
            get { return _error; }
        }

        private void SetError(uint value)
        {
            _error = value;
        }

        public string ErrorText
        {
            get { return _errorText; }
        }

        private void SetErrorText(string value)
        {
            _errorText = value;
        }
    }
    public static class SymComExceptionExtentions
    {
        /// <summary>
        /// Returns true only when Error equals one of five distinct fixed codes; any other value,
        /// including 0, returns false.
        /// </summary>
        public static bool IsUSBUnpluggedError(this SymComException ex)
        {
            return ex.Error == 30703
            || ex.Error == 30803
            || ex.Error == 30801
            || ex.Error == 30704
            || ex.Error == 30803
            || ex.Error == 30707;
        }
    }
}
