using System;
using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    public static partial class GenericQueries
    {
        /// <summary>
        /// Groups the given query into buckets of neighbouring items that share the same grouping key
        /// </summary>
        /// <typeparam name="T0">The type of the items in the query</typeparam>
        /// <typeparam name="T1">The type that defines a grouping key</typeparam>
        /// <param name="query">The collection to group</param>
        /// <param name="groupingString">The selector that determines how records are grouped</param>
        /// <param name="comparer">The comparer that decides whether two grouping keys are equal</param>
        /// <returns>An IEnumerable of groups of neighbouring items with equal keys</returns>
        public static IEnumerable<IGrouping<T1, T0>> BucketGroupBy<T0, T1>(this IEnumerable<T0> query, Func<T0, T1> groupingString, IEqualityComparer<T1> comparer)
        {
            // Every bucket is handed this same enumerator, so the source is enumerated only once.
            // Runs are found by moving forward through the items, never by rereading them.
            using (var enumerator = query.GetEnumerator())
            {
                // An empty source yields no groups at all.
                if (!enumerator.MoveNext())
                    yield break;

                while (true)
                {
                    // The key comes from the first item of the run, and every later item is
                    // compared against this key, not against its neighbour. For example, keys A,
                    // A, B, A give three groups: [A, A], [B], [A].
                    var key = groupingString(enumerator.Current);
                    var groupBatch = new Bucket<T1, T0>(key, enumerator, item => comparer.Equals(key, groupingString(item)));

                    yield return groupBatch;

                    // ReadRemaining is called after the consumer has had the bucket, so items of
                    // this run that were not read are skipped before the next key is taken. A true
                    // result ends the sequence.
                    if (groupBatch.ReadRemaining())
                        yield break;
                }
            }
        }
    }
}
