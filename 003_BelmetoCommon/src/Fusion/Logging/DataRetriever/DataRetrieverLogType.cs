/*
 * Names three data retriever log kinds, each numbered from one.
 */
namespace Belmeto.Common.Fusion.Logging.DataRetriever
{
    public enum DataRetrieverLogType
    {
        Session = 1,
        Error = 2,
        Connection = 3
    }
}
