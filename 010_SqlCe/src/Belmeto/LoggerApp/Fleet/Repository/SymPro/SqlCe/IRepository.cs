/*
 * Generic data-access contract over reference types: removal, query, full listing, and single or
 * bulk insertion.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System.Collections.Generic;
    using System.Linq;

    public interface IRepository<T> where T : class
    {
        void Delete(T item);
        IQueryable<T> Find();
        IList<T> FindAll();
        void Add(T item);
        void AddAll(IEnumerable<T> item);
    }
}
