/*
 * Exposes only a file's length and name as read-only properties.
 */
namespace Belmeto.Common.IO
{
    public interface IFileInfoProxy
    {
        long Length { get; }

        string Name { get; }
    }
}
