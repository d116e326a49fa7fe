using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MarketingPlatform.Client.Common
{
    /// <summary>
    /// Runs every task on a pool thread and never inline, so a service call started from the UI
    /// thread does not run on it.
    /// </summary>
    public class CustomTaskScheduler : TaskScheduler
    {
        public static new CustomTaskScheduler Current { get; } = new CustomTaskScheduler();

        protected override void QueueTask(Task task)
        {
            ThreadPool.QueueUserWorkItem(_ => TryExecuteTask(task));
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return false;
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return Enumerable.Empty<Task>();
        }
    }
}
