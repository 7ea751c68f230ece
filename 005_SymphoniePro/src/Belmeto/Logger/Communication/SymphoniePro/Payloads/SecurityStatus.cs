/*
 * Reads two flag bytes from start, the first for PIN and the second for encryption, each true when
 * nonzero. The class has no method that writes them back.
 */
using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    [Serializable()]
    public class SecurityStatus
    {
        public bool PINEnabled;
        public bool EncryptionEnabled;

        public SecurityStatus()
        {
        }

        public SecurityStatus(byte[] bytes) :
            this(bytes, 0)
        { }

        public SecurityStatus(byte[] bytes, int start)
        {
            PINEnabled = bytes[start] != 0 ? true : false;
            EncryptionEnabled = bytes[start + 1] != 0 ? true : false;
        }  
    }
}
