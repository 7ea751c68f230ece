/*
 * Runs async work to completion on the calling thread by installing a private single-queue
 * synchronization context and pumping it until the work finishes. Each RunSync overload saves the
 * current context, installs a new ExclusiveSynchronizationContext, posts a wrapper delegate that
 * awaits the task, then calls BeginLoop. The wrapper records any exception in InnerException and
 * calls EndLoop in its finally. Afterwards the saved context is put back. Continuations of the
 * awaited task are posted to the same queue, so they run on the thread that called RunSync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    public static partial class AsyncHelpers
    {
        /// <summary>
        /// Call an async function synchronously on the UI main app.
        /// </summary>
        /// <param name="task">The Action, Task, lambda.</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This utility method is intended to block")]
        public static void RunSync(Func<Task> task)
        {
            var oldContext = SynchronizationContext.Current;
            var syncContext = new ExclusiveSynchronizationContext();
            // Installed before Post so that awaits inside the task capture this context and queue
            // their continuations here.
            SynchronizationContext.SetSynchronizationContext(syncContext);
            syncContext.Post(async _ =>
            {
                try
                {
                    await task();
                }
                catch (Exception e)
                {
                    syncContext.InnerException = e;
                    throw;
                }
                finally
                {
                    // In finally so that EndLoop is called whether the task completes or throws.
                    syncContext.EndLoop();
                }
            }, null);
            syncContext.BeginLoop();

            // Puts back whatever context the caller had, which may be null.
            SynchronizationContext.SetSynchronizationContext(oldContext);
        }

        /// <summary>
        /// Call an async function synchronously in the UI thread.
        /// See post http://stackoverflow.com/questions/5095183/how-would-i-run-an-async-taskt-method-synchronously 
        /// to see other options.
        /// </summary>
        /// <typeparam name="T">Type to return from task.</typeparam>
        /// <param name="task">function to test.</param>
        /// <returns>object of type T.</returns>
        public static T RunSync<T>(Func<Task<T>> task)
        {
            T result = default(T);
            var oldContext = SynchronizationContext.Current;
            var syncContext = new ExclusiveSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(syncContext);
            
            // The lambda assigns the captured local, which is read only after BeginLoop returns.
            syncContext.Post(async _ =>
            {
                try
                {
                    result = await task();
                }
                catch (Exception e)
                {
                    syncContext.InnerException = e;
                    throw;
                }
                finally
                {
                    syncContext.EndLoop();
                }
            }, null);
            syncContext.BeginLoop();

            SynchronizationContext.SetSynchronizationContext(oldContext);

            // Stays default(T) if the task never assigned a value.
            return result;
        }

        #region Exclusive Synchronization Context
        /// <summary>
        /// The exclusive synchronization context.
        /// Taken from: http://blogs.msdn.com/b/pfxteam/archive/2012/01/20/10259049.aspx
        /// </summary>
        private sealed partial class ExclusiveSynchronizationContext : SynchronizationContext
        {
            /// <summary>
            /// Shared between the posting and looping sides; not set by any code in this class.
            /// </summary>
            bool m_done;
            Exception m_exception;
            /// <summary>
            /// Auto-reset, so each Set wakes at most one wait.
            /// </summary>
            readonly AutoResetEvent m_workItemsWaiting = new AutoResetEvent(false);
            /// <summary>
            /// Work items in FIFO order, guarded by locking on the queue itself.
            /// </summary>
            readonly Queue<Tuple<SendOrPostCallback, object>> m_items = new Queue<Tuple<SendOrPostCallback, object>>();

            public override void Send(SendOrPostCallback d, object state)
            {
                // Synchronous sends would block on this single pumped thread, so only Post is
                // allowed.
                throw new NotSupportedException("No synchronous sends.");
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (m_items)
                {
                    m_items.Enqueue(Tuple.Create(d, state));
                }

                // Signalled outside the lock, after the item is already queued.
                m_workItemsWaiting.Set();
            }

            /// <summary>
            /// Inners the exception.
            /// </summary>
            public Exception InnerException
            {
                // Private getter, so other classes can set the exception but cannot read it back.
                private get { return m_exception; }
                set { m_exception = value; }
            }

            public override SynchronizationContext CreateCopy()
            {
                // Returning the same instance keeps every captured copy posting into one queue.
                return this;
            }
        }
        #endregion
    }
}
