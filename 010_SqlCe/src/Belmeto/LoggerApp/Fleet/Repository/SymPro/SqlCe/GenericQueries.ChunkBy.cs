using System;
using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    public static partial class GenericQueries
    {
        /// <summary>
        /// Groups neighbouring items that share a key, with the key type's default equality; for
        /// example keys A, A, B, A give three runs.
        /// </summary>
        public static IEnumerable<IGrouping<TKey, TSource>> ChunkBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            return source.BucketGroupBy(keySelector, EqualityComparer<TKey>.Default);
        }
    }
}
