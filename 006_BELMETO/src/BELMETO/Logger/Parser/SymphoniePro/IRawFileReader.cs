/*
 * Parses a logger file, given as a string or as bytes, into a read result, or reads just its
 * header, or one package starting at an offset.
 */
namespace Belmeto.Logger.Parser.SymphoniePro
{
    public interface IRawFileReader
    {
        IFileReadResult ReadFile(string fileString, bool roundTimestamp, bool removeDuplicates, uint[] key);

        IFileReadResult ReadFile(byte[] bytes, bool roundTimestamp, bool removeDuplicates, uint[] key);

        IFileHeader ReadFileHeaderOnly(string fileString);

        IPackage ReadPackage(byte[] bytes, int start);
    }
}
