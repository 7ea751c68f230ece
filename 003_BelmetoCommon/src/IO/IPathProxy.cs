namespace Belmeto.Common.IO
{
    public interface IPathProxy
    {
        string GetFileNameWithoutExtension(string path);

        string GetDirectoryName(string path);

        string Combine(string path1, string path2);
    }
}
