/*
 * Generic repository over a SymphonieContext that finds the LINQ to SQL table for T by its runtime
 * type and queues inserts and deletes on it. Add, AddAll and Delete only stage changes, and
 * nothing reaches the database until the context's changes are submitted. Every method wraps a
 * failure in DataAccessException with a message naming the connection's database. It passes on the
 * caught exception's inner exception when there is one, and otherwise the caught exception itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Belmeto.Logger.Repository.SymphoniePro;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    public class Repository<T> : IRepository<T> where T : class
    {
        private readonly SymphonieContext _DataContext;
        public Repository(SymphonieContext dataContext)
        {
            _DataContext = dataContext;
        }

        public void Delete(T item)
        {
            try 
            {
                _GetTable(typeof(T)).DeleteOnSubmit(item);
            }
            catch(Exception ex)
            {
                // Same unwrapping as the other methods, written with ?? instead of an if.
                throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex.InnerException ?? ex);
            }
        }

        public IQueryable<T> Find()
        {
            try
            {
                // Cast<T> only composes the query and it runs when enumerated, so errors from the
                // database surface at the caller rather than in this catch.
                return _GetTable(typeof(T)).Cast<T>();
            }
            catch (Exception ex)
            {
                if (ex.InnerException == null)
                    throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex);
                throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex.InnerException);
            }
        }



        public IList<T> FindAll()
        {
            try
            {
                // ToList runs the query here, so a database failure is caught and wrapped inside
                // this method, unlike Find.
                return _GetTable(typeof(T)).Cast<T>().ToList();
            }
            catch (Exception ex)
            {
                if(ex.InnerException == null)
                    throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex);
                throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex.InnerException );
            }
        }
        public void Add(T item)
        {
                try 
            {
                _GetTable(typeof(T)).InsertOnSubmit(item);
            }
            catch(Exception ex)
            {
                if(ex.InnerException == null)
                    throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex);
                else
                    throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex.InnerException);
            }
        }
        public void AddAll(IEnumerable<T> items)
        {
            try
            {
                // Each item in the sequence is queued for insert, and an empty sequence queues
                // nothing.
                _GetTable(typeof(T)).InsertAllOnSubmit(items);
            }
            catch(Exception ex)
            {
                if(ex.InnerException == null)
                    throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex);
                else
                    throw new Belmeto.Logger.Repository.SymphoniePro.DataAccessException("Unable to Delete Object from " + _DataContext.Connection.Database, ex.InnerException);
                
            }
        }


        private ITable _GetTable(Type toFetch)
        {
            // GetTable(Type) returns the non-generic ITable. It throws when T is not an entity
            // mapped by the context, which the callers' catch blocks turn into
            // DataAccessException.
            return _DataContext.GetTable(toFetch);
        }

    }
}
