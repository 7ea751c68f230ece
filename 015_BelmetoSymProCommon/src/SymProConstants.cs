namespace Belmeto.SymProCommon
{
    public static class SymProConstants
    {
        /// <summary>
        /// The tunnel wire format version this build writes and reads; the newest the wire classes know.
        /// </summary>
        public const string API_VERSION = "1.1.3.117";
    }
}
