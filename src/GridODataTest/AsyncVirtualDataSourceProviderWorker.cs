using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GridODataTest
{
    /// <summary>
    /// Holds configuration data for AsyncVirtualDataSourceDataProviderWorker
    /// </summary>
    [DontHide]
    public class AsyncVirtualDataSourceDataProviderWorkerSettings
    {
        /// <summary>
        /// Number of records to request per page.
        /// </summary>
        public int PageSizeRequested { get; set; }
        /// <summary>
        /// How much time to wait for a background task to complete before trying another.
        /// </summary>
        public int TimeoutMilliseconds { get; set; }
        /// <summary>
        /// When a page is loaded, this delegate should be called with the page.
        /// </summary>
        public Infragistics.Controls.DataSource.DataSourcePageLoadedCallback PageLoaded { get; set; }
        /// <summary>
        /// Gets or sets the execution context.
        /// </summary>
        /// <value>The execution context.</value>
        /// <remarks>
        /// Needed to be able to call back on execution context after a delay if
        /// we encounter an error and want to retry.
        /// </remarks>
        public Infragistics.Controls.DataSource.IDataSourceExecutionContext ExecutionContext { get; set; }
    }

    /// <summary>
    /// Provides a class to hold data that may need to be gathered back on the UI thread for background threads
    /// </summary>
    [DontHide]
    public class AsyncVirtualDataSourceProviderTaskDataHolder
    {
    }

    /// <summary>
    /// Provides a simple container for holding the task access in a storage independent manner.
    /// </summary>
    [DontHide]
    public class AsyncDataSourcePageTaskHolder
    {
        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        /// <value>The task.</value>
        public System.Threading.Tasks.Task Task { get; set; }
    }

    /// <summary>
    /// Holds all the data for a single page request
    /// </summary>
    [DontHide]
    public class AsyncDataSourcePageRequest
    {
        private int _index;
        private int _retryDelay;
        private AsyncDataSourcePageTaskHolder _pageTask;
        private bool _isDone;

        /// <summary>
        /// Creates a page request item with the provided index and retry delay.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="retryDelay">The retry delay.</param>
        public AsyncDataSourcePageRequest(int index, int retryDelay)
        {
            _index = index;
            _retryDelay = retryDelay;
        }
        /// <summary>
        /// Gets or sets the index of the page.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get { return _index; } set { _index = value; } }
        /// <summary>
        /// Gets or sets the retry delay for this request.
        /// </summary>
        /// <value>The retry delay.</value>
        public int RetryDelay { get { return _retryDelay; } set { _retryDelay = value; } }
        /// <summary>
        /// Gets or sets the batch-local parallel task holder.
        /// </summary>
        /// <value>The task holder.</value>
        public AsyncDataSourcePageTaskHolder TaskHolder { get { return _pageTask; } set { _pageTask = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether this request is done or not.
        /// </summary>
        /// <value><c>true</c> if this request is done, otherwise <c>false</c>.</value>
        public bool IsDone { get { return _isDone; } set { _isDone = value; } }
    }

    /// <summary>
    /// A class that will simultaneously request up to 2 items from a background task simultaneously.
    /// </summary>
    [DontHide]
    public class AsyncVirtualDataSourceProviderWorker
    {
        /// <summary>
        /// One thread is a redirection from last thread.  But we should never need more than 2 concurrent.
        /// </summary>
        protected const int MaxSimultaneousExecutingTasks = 2;
        /// <summary>
        /// The maximum wait time between tries if a page request fails, in milliseconds
        /// </summary>
        protected const int MaxRetryDelay = 20000;
        /// <summary>
        /// The initial wait time between retries if a page request fails, in milliseconds
        /// </summary>
        protected const int InitialRetryDelay = 200;

        private int _pageSizeRequested;
        private int _actualPageSize;
        private int _actualCount = -1;
        private System.Collections.Generic.LinkedList<AsyncDataSourcePageRequest> _requests =
            new System.Collections.Generic.LinkedList<AsyncDataSourcePageRequest>();
        private System.Collections.Generic.IList<AsyncDataSourcePageRequest> _tasks =
            new System.Collections.Generic.List<AsyncDataSourcePageRequest>();
        private System.Threading.Tasks.TaskCompletionSource<bool> _waitForChanges;
        /// <summary>
        /// The object used to synchronize access to the pending requests and tasks.
        /// </summary>
        protected object SyncLock = new object();
        private int _timeoutMilliseconds;
        private bool _running = true;
        private Infragistics.Controls.DataSource.IDataSourceSchema _actualSchema;
        private WeakReference _pageLoaded;
        private WeakReference _executionContext;
        private bool _populatedActualPageSize;

        /// <summary>
        /// Creates a class to pull pages in the background with the provided settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public AsyncVirtualDataSourceProviderWorker(AsyncVirtualDataSourceDataProviderWorkerSettings settings)
        {
            _running = true;
            _pageSizeRequested = settings.PageSizeRequested;
            _actualPageSize = _pageSizeRequested;
            _timeoutMilliseconds = settings.TimeoutMilliseconds;
            _pageLoaded = new WeakReference(settings.PageLoaded);
            _executionContext = new WeakReference(settings.ExecutionContext);
        }

        /// <summary>
        /// Gets the tasks currently pending.
        /// </summary>
        /// <value>The tasks.</value>
        protected System.Collections.Generic.IList<AsyncDataSourcePageRequest> Tasks { get { return _tasks; } }
        /// <summary>
        /// Gets the page loaded.
        /// </summary>
        /// <value>The page loaded.</value>
        protected Infragistics.Controls.DataSource.DataSourcePageLoadedCallback PageLoaded
        {
            get { return null == _pageLoaded ? null : (Infragistics.Controls.DataSource.DataSourcePageLoadedCallback)_pageLoaded.Target; }
        }
        /// <summary>
        /// Gets the execution context.
        /// </summary>
        /// <value>The execution context.</value>
        protected Infragistics.Controls.DataSource.IDataSourceExecutionContext ExecutionContext
        {
            get { return null == _executionContext ? null : (Infragistics.Controls.DataSource.IDataSourceExecutionContext)_executionContext.Target; }
        }
        /// <summary>
        /// Gets or sets the size of the actual page.
        /// </summary>
        /// <value>The size of the actual page.</value>
        protected int ActualPageSize
        {
            get { return _actualPageSize; }
            set { _actualPageSize = value; }
        }
        /// <summary>
        /// Gets or sets the actual count.
        /// </summary>
        /// <value>The actual count.</value>
        protected int ActualCount
        {
            get { return _actualCount; }
            set { _actualCount = value; }
        }
        /// <summary>
        /// Gets or sets the actual schema.
        /// </summary>
        /// <value>The actual schema.</value>
        protected Infragistics.Controls.DataSource.IDataSourceSchema ActualSchema
        {
            get { return _actualSchema; }
            set { _actualSchema = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the actual page size was populated.
        /// </summary>
        /// <value><c>true</c> if [populated actual page size]; otherwise, <c>false</c>.</value>
        protected bool PopulatedActualPageSize
        {
            get { return _populatedActualPageSize; }
            set { _populatedActualPageSize = value;  }
        }
                
        /// <summary>
        /// Gets a value indicating whether this worker is running.
        /// </summary>
        /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
        public bool IsRunning { get { return _running; } protected set { _running = value; } }
              
        /// <summary>
        /// Adds a page to request in the background.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="priority">The priority of the request.</param>
        /// <returns>true if the worker can accept the request, false if it cannot</returns>
        public virtual bool AddPageRequest(int pageIndex, Infragistics.Controls.DataSource.DataSourcePageRequestPriority priority)
        {
            return AddPageRequestWithRetry(pageIndex, priority, InitialRetryDelay);
        }

        /// <summary>
        /// Signals that some asynchronous management function had an impact on results.
        /// </summary>
        protected virtual void SignalChangesOcurred()
        {
            System.Threading.Tasks.TaskCompletionSource<bool> signal = _waitForChanges;
            if (null != signal)
                signal.SetResult(true);
            _waitForChanges = null;
        }

        /// <summary>
        /// Awaits the next time SignalChangesOccurred is called OR timeout occurs.
        /// </summary>
        protected virtual void AwaitChanges()
        {
            var tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
            lock(SyncLock)
            {
                _waitForChanges = tcs;            
            }
            try
            {
                tcs.Task.Wait(_timeoutMilliseconds);
            }
            catch (System.Exception)
            {
                // this may fail if cancelled since we do not support cancel.
            }
        }
        /// <summary>
        /// Adds a page to request in the background with initial delay
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="retryDelay">The initial delay for the request.</param>
        /// <returns>true if the worker can accept the request, false if it cannot</returns>
        public bool AddPageRequestWithRetry(int pageIndex, Infragistics.Controls.DataSource.DataSourcePageRequestPriority priority, int retryDelay)
        {
            lock (SyncLock)
            {
                if (this.IsShutdown)
                    return false;
                if (priority == Infragistics.Controls.DataSource.DataSourcePageRequestPriority.High)
                    _requests.AddFirst(new AsyncDataSourcePageRequest(pageIndex, retryDelay));
                else
                    _requests.AddLast(new AsyncDataSourcePageRequest(pageIndex, retryDelay));
                SignalChangesOcurred();
            }
            return true;
        }
        /// <summary>
        /// Removes pending page requests.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        public virtual void RemovePageRequest(int pageIndex)
        {
            lock (SyncLock)
            {
                System.Collections.Generic.LinkedListNode<AsyncDataSourcePageRequest> current = null;
                for (var i = _requests.First; i != null; i = i.Next)
                {
                    if (i.Value.Index == pageIndex)
                    {
                        current = i;
                        break;
                    }
                }
                if(current != null)
                    _requests.Remove(current);
                SignalChangesOcurred();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the worker is shutting down.
        /// </summary>
        /// <value><c>true</c> if this instance is shut down; otherwise, <c>false</c>.</value>
        public bool IsShutdown { get; set; }
        /// <summary>
        /// Removes all the pending and pages scheduled for retry.
        /// </summary>
        public void RemoveAllPageRequests()
        {
            lock (SyncLock)
            {
                _requests.Clear();
                SignalChangesOcurred();
            }
        }
        /// <summary>
        /// Tells the worker that it can stop running and release it's background thread.
        /// </summary>
        public void Shutdown()
        {
            lock (SyncLock)
            {
                _pageLoaded = null;
                _executionContext = null;
                this.IsShutdown = true;
                _running = false;
                SignalChangesOcurred();
            }
        }

        /// <summary>
        /// Initialize portion of the background work
        /// </summary>
        protected virtual void Initialize()
        {
        }
        /// <summary>
        /// Gets a task data holder.
        /// </summary>
        protected virtual AsyncVirtualDataSourceProviderTaskDataHolder GetTaskDataHolder()
        {
            return null;
        }
        /// <summary>
        /// Gets the control task data.
        /// </summary>
        /// <param name="holder">The holder.</param>
        protected virtual void GetTasksData(AsyncVirtualDataSourceProviderTaskDataHolder holder)
        {
        }
        /// <summary>
        /// Removes the completed task.
        /// </summary>
        /// <param name="taskDataHolder">The task data holder.</param>
        /// <param name="completed">The completed index.</param>
        protected virtual void RemoveCompletedTaskData(AsyncVirtualDataSourceProviderTaskDataHolder taskDataHolder, int completed)
        {
        }
        /// <summary>
        /// Gets the current completed task data
        /// </summary>
        /// <param name="taskDataHolder">The task data holder to gather data into.</param>
        /// <param name="completed">The ndex that has completed.</param>
        protected virtual void GetCompletedTaskData(AsyncVirtualDataSourceProviderTaskDataHolder taskDataHolder, int completed)
        {
        }
        /// <summary>
        /// Checks and potentially waits for tasks.
        /// </summary>
        /// <param name="currentTasks">The current tasks.</param>
        protected virtual int CheckAndPotentiallyWaitOnTasks(AsyncDataSourcePageRequest[] currentTasks)
        {
            return System.Threading.Tasks.Task.WaitAny(
                currentTasks.Select<AsyncDataSourcePageRequest, System.Threading.Tasks.Task>((AsyncDataSourcePageRequest t) =>
                {
                    return t.TaskHolder.Task;
                }
                ).ToArray(), _timeoutMilliseconds );
        }

        /// <summary>
        /// Does the work of the background task
        /// </summary>
        protected void DoWork()
        {
            this.Initialize();
            do
            {
                AsyncDataSourcePageRequest[] currentTasks = null;
                AsyncVirtualDataSourceProviderTaskDataHolder taskDataHolder = null;
                lock (SyncLock)
                {
                    int taskCount = _tasks.Count;
                    if (null != _requests.First && taskCount < MaxSimultaneousExecutingTasks)
                    {
                        var next = _requests.First;
                        _requests.RemoveFirst();
                        MakeTaskForRequest(next.Value, next.Value.RetryDelay);
                        taskCount = _tasks.Count;
                    }
                    if (taskCount > 0)
                    {
                        currentTasks = new AsyncDataSourcePageRequest[taskCount];
                        for (int i = 0; i < taskCount; ++i)
                            currentTasks[i] = _tasks[i];
                        taskDataHolder = this.GetTaskDataHolder();
                        GetTasksData(taskDataHolder);
                    }
                }
                if (null != currentTasks && currentTasks.Length > 0)
                {
                    int completed = CheckAndPotentiallyWaitOnTasks(currentTasks);
                    if (!_running)
                        break;
                    if (completed >= 0)
                    {
                        AsyncDataSourcePageRequest r = currentTasks[completed];
                        GetCompletedTaskData(taskDataHolder, completed);
                        lock (SyncLock)
                        {
                            _tasks.Remove(r);
                            RemoveCompletedTaskData(taskDataHolder, completed);
                        }
                        ProcessCompletedTask(r.TaskHolder, r.RetryDelay, r.Index, taskDataHolder);
                    }
                }
                else
                {                    
                    AwaitChanges();
                }
            } while (_running);
        }
        /// <summary>
        /// Makes the task for request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="retryDelay">The retry delay.</param>
        protected virtual void MakeTaskForRequest(AsyncDataSourcePageRequest request, int retryDelay)
        {
        }
        /// <summary>
        /// Processes the completed task.
        /// </summary>
        /// <param name="task">The completed request.</param>
        /// <param name="retryDelay">The retry delay.</param>
        /// <param name="index">The index.</param>
        /// <param name="taskDataHolder">The task data holder.</param>
        protected virtual void ProcessCompletedTask(AsyncDataSourcePageTaskHolder task, int retryDelay, int index, AsyncVirtualDataSourceProviderTaskDataHolder taskDataHolder)
        {
        }
        /// <summary>
        /// Retries the index after the current delay, scheduling the next attempt with double that delay.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="currentDelay">The current delay.</param>
        protected void RetryIndex(int pageIndex, int currentDelay)
        {
            int nextDelay = currentDelay * 2;
            if (currentDelay > MaxRetryDelay)
            {
                RemovePageRequest(pageIndex);
                return;
            }
            if (_executionContext == null)
            {
                this.Shutdown();
                return;
            }
            var context = _executionContext.Target as Infragistics.Controls.DataSource.IDataSourceExecutionContext;
            if (context == null)
            {
                this.Shutdown();
                return;
            }
            context.ExecuteDelayed(() =>
                {
                    AddPageRequestWithRetry(pageIndex, Infragistics.Controls.DataSource.DataSourcePageRequestPriority.Low, nextDelay);
                }, currentDelay);
        }
        /// <summary>
        /// Determines whether the action is for the last page.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        protected bool IsLastPage(int pageIndex)
        {
            if (this._actualCount < 0)
            {
                // Actual count is unknown - so we don't know.
                return false;
            }
            if (this._actualCount - pageIndex * this._actualPageSize <= this._actualPageSize)
                return true;
            return false;
        }
    }
}
