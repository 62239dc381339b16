/*
 * TaskScheduler that caps how many tasks run at once. QueueTask appends to a shared linked list
 * and starts a thread-pool worker only while fewer than maxDegreeOfParallelism workers are active.
 * Each worker takes tasks in order until the list is empty, then retires and lowers the count. The
 * list and runningWorkers are guarded by locking the list itself, and a thread-static flag marks
 * worker threads so that inline execution happens only on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PelriBex.XCloud.Infrastructure.ThreadExt
{
    /// <summary>
    /// 限制并发数的任务调度器：同时最多 maxDegreeOfParallelism 个线程池线程执行任务
    /// </summary>
    public class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Task> tasks = new LinkedList<Task>();

        private readonly int maxDegreeOfParallelism;

        /// <summary>
        /// 正在执行任务的工作线程数
        /// </summary>
        private int runningWorkers;

        /// <summary>
        /// 当前线程是否为本调度器的工作线程
        /// </summary>
        [ThreadStatic]
        private static bool isWorkerThread;

        public LimitedConcurrencyLevelTaskScheduler(int maxDegreeOfParallelism)
        {
            if (maxDegreeOfParallelism < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(maxDegreeOfParallelism));
            }
            this.maxDegreeOfParallelism = maxDegreeOfParallelism;
        }

        protected override void QueueTask(Task task)
        {
            lock (tasks)
            {
                tasks.AddLast(task);
                // At the cap the task waits for an existing worker. For example, with a limit of 2
                // and two workers running, a third task is only appended.
                if (runningWorkers >= maxDegreeOfParallelism)
                {
                    return;
                }
                // The count is raised inside the lock before the work item is queued, so
                // concurrent QueueTask calls cannot start more workers than the cap.
                runningWorkers++;
            }
            // UnsafeQueueUserWorkItem does not capture the caller's ExecutionContext for the
            // worker.
            ThreadPool.UnsafeQueueUserWorkItem(_ => RunWorker(), null);
        }

        /// <summary>
        /// 工作线程：依次取出队列中的任务执行，队列空时退出
        /// </summary>
        private void RunWorker()
        {
            isWorkerThread = true;
            while (true)
            {
                Task task;
                lock (tasks)
                {
                    // The count is lowered and the worker exits under the same lock that QueueTask
                    // uses. A task added afterwards therefore sees the lower count and starts a
                    // new worker, so no queued task is left without one.
                    if (tasks.Count == 0)
                    {
                        runningWorkers--;
                        isWorkerThread = false;
                        return;
                    }
                    task = tasks.First.Value;
                    tasks.RemoveFirst();
                }
                // Runs outside the lock so that other threads can queue or dequeue while the task
                // executes.
                TryExecuteTask(task);
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            // 只在本调度器的工作线程上内联执行，以保证并发上限
            if (!isWorkerThread)
            {
                return false;
            }
            // A task that was already queued has to be removed from the list first, so that a
            // worker does not run it a second time. If a worker has already taken it, inlining is
            // refused.
            if (taskWasPreviouslyQueued && !TryDequeue(task))
            {
                return false;
            }
            return TryExecuteTask(task);
        }

        protected override bool TryDequeue(Task task)
        {
            lock (tasks)
            {
                return tasks.Remove(task);
            }
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (tasks)
            {
                // Returns a snapshot copy, so callers never enumerate the live list.
                return tasks.ToArray();
            }
        }
    }
}
