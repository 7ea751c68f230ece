/*
 * Sends session, error and connection log records asynchronously, one method per
 * DataRetrieverLogType kind.
 */
namespace Belmeto.Common.Fusion.Logging.DataRetriever
{
    using System.Threading.Tasks;

    public interface IDataRetrieverLog
    {
        Task SendSessionLogAsync(SessionLog log);

        Task SendErrorLogAsync(ErrorLog log);

        Task SendConnectionLogAsync(ConnectionLog log);
    }
}
