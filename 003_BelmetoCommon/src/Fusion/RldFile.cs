/*
 * One file taken from a downloaded archive: its path inside the archive and its bytes.
 */
namespace Belmeto.Common.Fusion
{
    public class RldFile
    {
        public string FileName { get; set; }
        public byte[] FileBytes { get; set; }
    }
}
