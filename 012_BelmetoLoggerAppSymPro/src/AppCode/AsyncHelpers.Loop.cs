using System;
using System.Threading;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    public static partial class AsyncHelpers
    {
        private sealed partial class ExclusiveSynchronizationContext
        {
            /// <summary>
            /// Ends the pump once the queue holds nothing more: queued as the last work item.
            /// </summary>
            public void EndLoop()
            {
                Post(_ => m_done = true, null);
            }

            /// <summary>
            /// Runs the queued work items on the calling thread until EndLoop; an exception the
            /// task stored is thrown here.
            /// </summary>
            public void BeginLoop()
            {
                while (!m_done)
                {
                    Tuple<SendOrPostCallback, object> task = null;
                    lock (m_items)
                    {
                        if (m_items.Count > 0)
                        {
                            task = m_items.Dequeue();
                        }
                    }
                    if (task != null)
                    {
                        task.Item1(task.Item2);
                        if (InnerException != null)
                        {
                            throw new AggregateException("AsyncHelpers.RunSync method threw an exception.", InnerException);
                        }
                    }
                    else
                    {
                        m_workItemsWaiting.WaitOne();
                    }
                }
            }
        }
    }
}
