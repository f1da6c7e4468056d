/*
 * Schedules tasks on the thread pool while keeping at most a fixed number of them running at once.
 * QueueTask appends each task to a shared linked list and starts a pool work item only while fewer
 * than the limit are active. Each work item drains the list front to back, running tasks one after
 * another, and ends when it finds the list empty. The list and the active-worker count change only
 * under a lock on the list, and a thread-static flag allows inline execution only on those worker
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELDARIA.CommonLib.Linq;
using MELDARIA.CommonLib.Properties;

namespace MELDARIA.CommonLib.Threading.Tasks
{
    //*************************************************************************
    /// <summary>
    /// 並行して実行できるタスクの最大数を制限するタスク スケジューラを提供します。
    /// </summary>
    //*************************************************************************
    public sealed class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        #region Constants

        //*********************************************************************
        /// <summary>
        /// 最小の並列処理レベルを表現する値。
        /// </summary>
        //*********************************************************************
        private const int MINIMUM_CONCURRENCY_LEVEL = 1;

        #endregion

        #region Fields

        private readonly int _maximumConcurrencyLevel;

        /// <summary>
        /// True only on a pool thread while it runs the drain loop. Each thread sees its own value,
        /// which tells TryExecuteTaskInline whether the caller already holds one of the limited
        /// slots.
        /// </summary>
        [ThreadStatic]
        private static bool _isProcessing;

        /// <summary>
        /// First-in, first-out queue of tasks waiting for a worker; it also serves as the lock
        /// object for itself and for _concurrencyLevel.
        /// </summary>
        private readonly LinkedList<Task> _tasks;

        /// <summary>
        /// Number of drain work items currently queued or running. It never exceeds
        /// _maximumConcurrencyLevel because it is incremented only after the check in QueueTask.
        /// </summary>
        private int _concurrencyLevel;

        #endregion

        #region Properties

        //*********************************************************************
        /// <summary>
        /// 並行して実行できるタスクの最大数を取得します。
        /// </summary>
        /// <value>
        /// 並行して実行できるタスクの最大数。
        /// </value>
        //*********************************************************************
        public sealed override int MaximumConcurrencyLevel
        {
            get
            {
                return this._maximumConcurrencyLevel;
            }
        }

        #endregion

        #region Constructors/Destructors

        //*********************************************************************
        /// <summary>
        /// <see cref="LimitedConcurrencyLevelTaskScheduler"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="maximumConcurrencyLevel">
        /// 並行して実行できるタスクの最大数。
        /// </param>
        //*********************************************************************
        public LimitedConcurrencyLevelTaskScheduler(int maximumConcurrencyLevel)
            : base()
        {
            this._tasks = new LinkedList<Task>();
            this._maximumConcurrencyLevel = int.MaxValue;

            // A limit below 1 would let no task run; for example, 0 throws
            // ArgumentOutOfRangeException carrying the rejected value.
            if (maximumConcurrencyLevel < MINIMUM_CONCURRENCY_LEVEL)
            {
                var message = string.Format(Resources.ErrorMaximumConcurrencyLevel, MINIMUM_CONCURRENCY_LEVEL);
                throw new System.ArgumentOutOfRangeException(
                    LinqUtility.GetMemberName(() => maximumConcurrencyLevel),
                    (object)maximumConcurrencyLevel,
                    message);
            }

            this._maximumConcurrencyLevel = maximumConcurrencyLevel;
        }

        #endregion

        #region Methods

        //*********************************************************************
        /// <summary>
        /// コンストラクタで指定した並行して実行できる最大数を超えないという条件で、指定した1つのタスクをスケジュールします。
        /// </summary>
        /// <param name="task">スケジュールするタスク。</param>
        //*********************************************************************
        protected sealed override void QueueTask(Task task)
        {
            lock (this._tasks)
            {
                this._tasks.AddLast(task);

                // With a limit of 2 and three tasks queued at once, the first two calls raise the
                // count to 2 and start workers. The third task is only appended and is picked up
                // by whichever worker finishes first.
                if (this._concurrencyLevel < this._maximumConcurrencyLevel)
                {
                    this._concurrencyLevel++;
                    this.NotifyThreadPoolOfPendingWork();
                }
            }
        }

        //*********************************************************************
        /// <summary>
        /// <see cref="Task"/> を現在のスレッドで駆動を試みます。
        /// </summary>
        /// <param name="task">スケジューラによって実行される <see cref="Task"/>。</param>
        /// <param name="taskWasPreviouslyQueued">
        /// <see cref="Task"/> が以前に、<see cref="GetScheduledTasks"/> を介して公開されたキューの後段にキューに入れられていたかどうか。
        /// </param>
        /// <returns>
        /// <see cref="Task"/> が現在のスレッドで進められた場合は <c>true</c>; それ以外のスレッドの場合は <c>false</c>。
        /// </returns>
        //*********************************************************************
        protected sealed override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            // 現在のスレッドで実行されているスレッドでなければ失敗を返却。
            if (!_isProcessing)
                return (false);

            // Removing the task first keeps a worker from dequeuing it. If a worker already took
            // it, only one of the two TryExecuteTask calls runs it and the other returns false.
            if (taskWasPreviouslyQueued)
                this.TryDequeue(task);

            return this.TryExecuteTask(task);
        }

        //*********************************************************************
        /// <summary>
        /// 以前に入っていた <see cref="Task"/> を <see cref="TaskScheduler"/> のキューから削除を試みます。
        /// </summary>
        /// <remarks>
        /// 当メソッドはコンストラクタで指定した並行して実行できる最大数に影響を与えることはありません。削除に成功した場合、キュー上の実行タスクを扱うタスクの数
        /// が変わり、処理速度に影響が出ます。
        /// </remarks>
        /// <param name="task">
        /// 削除する <see cref="Task"/>。
        /// </param>
        /// <returns>
        /// <see cref="Task"/> の削除が成功した場合は <c>true</c>; それ以外の場合は <c>false</c>。
        /// </returns>
        //*********************************************************************
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1806:DoNotIgnoreMethodResults",
            Justification = "当メソッドはコンストラクタで指定した並行して実行できる最大数には関係ない処理であるため。")]
        protected sealed override bool TryDequeue(Task task)
        {
            lock (this._tasks)
            {
                // Returns false when the task is not in the list, for example because a worker
                // already took it. The worker count is left alone because workers exit on their
                // own when the list runs empty.
                return this._tasks.Remove(task);
            }
        }

        //*********************************************************************
        /// <summary>
        /// 現在タスクキューの実行をサポートしている <see cref="TaskScheduler"/> 上でスケジュールを実行する、
        /// <see cref="Task"/> にある <see cref="IEnumerable{T}"/> を生成します。
        /// </summary>
        /// <returns>
        /// <see cref="Task"/> のコレクション。列挙型は、デバッガーのサポートが可能な UI へと適合していなければなりません。
        /// </returns>
        //*********************************************************************
        protected sealed override IEnumerable<Task> GetScheduledTasks()
        {
            bool lockTaken = false;

            try
            {
                // Does not wait for the lock; if another thread holds it, NotSupportedException
                // tells the caller that a snapshot cannot be taken now.
                Monitor.TryEnter(this._tasks, ref lockTaken);
                if (!lockTaken)
                    throw new System.NotSupportedException();

                // Returns a copy, so callers can enumerate it without holding the lock while the
                // list keeps changing.
                return this._tasks.ToArray();
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this._tasks);
            }
        }

        //*********************************************************************
        /// <summary>
        /// 指定した <see cref="ThreadPool"/> 上に、新しいスレッドをキューイングします。
        /// </summary>
        //*********************************************************************
        private void NotifyThreadPoolOfPendingWork()
        {
            // UnsafeQueueUserWorkItem does not capture the caller's execution context for the
            // worker.
            ThreadPool.UnsafeQueueUserWorkItem(_ =>
            {
                _isProcessing = true;

                try
                {
                    while (true)
                    {
                        Task task;
                        // The lock covers only the dequeue; the task runs after the lock is
                        // released so QueueTask and other workers are not blocked.
                        lock (this._tasks)
                        {
                            // The decrement happens under the same lock QueueTask holds when it
                            // checks the count. A task appended after this point therefore sees a
                            // free slot and starts a new worker, so no task is left waiting.
                            if (this._tasks.Count == 0)
                            {
                                this._concurrencyLevel--;
                                break;
                            }

                            // Takes the oldest task, so tasks start in queue order.
                            task = this._tasks.First.Value;
                            this._tasks.RemoveFirst();
                        }

                        // タスクの実行
                        TryExecuteTask(task);
                    }
                }
                finally
                {
                    // Cleared on exit so the pool thread, when reused for other work, no longer
                    // counts as a worker for inlining.
                    _isProcessing = false;
                }
            }, null);
        }

        #endregion
    }
}
