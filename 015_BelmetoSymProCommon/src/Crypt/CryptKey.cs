using System;

namespace Belmeto.SymProCommon.Crypt
{
    public class CryptKey
    {
        public static uint[] Parse(string value)
        {
            return ParseGuidToUIntArray(value);
        }

        private static UInt32[] ParseGuidToUIntArray(string uidStr)
        {
            Guid target;

            // check see if the entire string can be parsed as a uid (i.e. "17c62e39-0e9e-44db-afcd-6bf558375b82")
            if (Guid.TryParse(uidStr, out target))
            {
                byte[] testBytes = target.ToByteArray();

                UInt32[] retGuid32Array = new UInt32[testBytes.Length / 4];

                int iii = 0;

                for (int jjj = 0; jjj < testBytes.Length; jjj += 4)
                {
                    retGuid32Array[iii] = BitConverter.ToUInt32(testBytes, jjj);
                    iii++;
                }

                return retGuid32Array;
            }
            else
            {
                // if it could not be converted to a Guid, return a blank uint array
                return new UInt32[0];
            }
        }
    }
}
