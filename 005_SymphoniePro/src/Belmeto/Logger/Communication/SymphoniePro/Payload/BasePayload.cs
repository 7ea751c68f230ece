using System;
using System.Linq;
using System.Text;
using Belmeto.Logger.Communication.SymphoniePro.Constants;

namespace Belmeto.Logger.Communication.SymphoniePro.Payload
{
    /// <inheritdoc />
    internal abstract class BasePayload<TPayloadStructure> : IFlitCodec<TPayloadStructure>
    {
        /// <summary>
        /// Returns the current data structure.
        /// </summary>
        public abstract TPayloadStructure ReadValue();

        /// <summary>
        /// Stores the given data structure.
        /// </summary>
        public abstract void WriteValue(TPayloadStructure value);

        #region Protected
        /// <summary>
        /// Protected, so payloads are only created through concrete subclasses.
        /// </summary>
        protected BasePayload()
        {
        }

        #endregion

        #region Payload Decoding

        /// <summary>
        /// This method decodes a response from the surveyor into the payload dataStructure..
        /// </summary>
        /// <param name="cmd">The command that send a response to this command</param>
        /// <param name="returnCommand">The flatetGppi between sym and surveyor</param>
        /// <returns>only the dataStructure Information</returns>
        public TPayloadStructure DecodeFlit(FlitCommands.LegacyCommand cmd, GPPIFlit returnCommand)
        {
            // The reply must carry the flit command that matches the legacy command sent; any
            // other reply is rejected before its payload is read.
            if (FlitCommands.ConvertLegacyToFlitCommand(cmd) != returnCommand.Command)
            {
                throw new Exception(ResourceStrings.GetString(192497684));
            }
            // The stored structure is replaced by the decoded payload first, then read back, so
            // the returned value and the stored state agree.
            WriteValue(StructSerializer.Deserialize<TPayloadStructure>(returnCommand.Payload));
            return ReadValue();
        }

        /// <summary>
        /// This methos is just a helper for testing reasons.
        /// </summary>
        /// <param name="payload">The Payload informatio.</param>
        /// <returns>Structure</returns>
        public TPayloadStructure DecodeBytes(byte[] payload)
        {
            // Decodes only; unlike DecodeFlit it leaves the stored structure untouched.
            return StructSerializer.Deserialize<TPayloadStructure>(payload);
        }

        /// <summary>
        /// Encode one dataStructure.
        /// </summary>
        /// <returns>bytes of data</returns>
        public byte[] EncodeToBytes()
        {
            return StructSerializer.Serialize<TPayloadStructure>(ReadValue());
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Helper method that cleans the given byte array of null characters and trims the results.
        /// This is necessary because .NET will pad strings with null characters.
        /// </summary>
        /// <param name="data">The raw bytes</param>
        /// <returns>A trimmed and cleaned ASCII string</returns>
        public string DecodeString(byte[] data)
        {
            // A null array throws; an empty array decodes to an empty string.
            if (data == null)
                throw new ArgumentNullException(ResourceStrings.GetString(192497721));

            // Everything from the first zero byte on is cleared, so bytes after a terminator never
            // reach the text.
            if (data.Any(p => p.Equals((byte)0)))
            {
                var firstNullCharacterIndex = data.Length;
                for (var i = 0; i < data.Length; i++)
                {
                    if (data[i] != 0) continue;
                    firstNullCharacterIndex = i;
                    break;
                }
                // For example, bytes "AB",0,"C" become "AB",0,0 and decode to "AB".
                Array.Clear(data, firstNullCharacterIndex, data.Length - firstNullCharacterIndex);
            }

            return Encoding.ASCII.GetString(data).Trim('\0');
        }

        /// <summary>
        /// This method does the opposite of the DecodeString. It fills the payload
        /// with 0 before it is sent to the slave. Normally it is sending char arrays padded
        /// with 0 (also known as null termination for strings)
        /// </summary>       
        /// <param name="aux">String info, Notice that if the data size is bigger than the array sent no exception is tossed.
        /// and the array is cut to Data size</param>
        /// <param name="size">Size of fields. WARNING! Do not send '0 size'.</param>
        /// <returns>bytes of data</returns>
        public byte[] EncodeString(string aux, int size)
        {
            // Only a size of exactly 0 is rejected; a longer string is cut to the field size.
            if (size.Equals(0))
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(192499652));
            }
            // A null string is treated as empty and comes out as size zero bytes; characters
            // outside ASCII are written as '?'.
            return Encoding.ASCII.GetBytes((aux ?? string.Empty).PadRight(size, '\0').Substring(0, size));
        }     
        #endregion
    }
}
