/*
 * Predicts which pages of a paged data source will soon be shown and reports them to an
 * IPageCandidatesSink as fetch candidates, withdrawing them when the prediction changes. Setting
 * the visible index range or the execution context queues an Update on the ExecutionContext. Each
 * Update records the first visible index in a DataSourceVelocityTracker, reads a scroll velocity
 * in items per second from it, and then evaluates pages. Visible pages are evaluated at High
 * priority and pages ahead in the scroll direction at Normal priority, and held candidates are
 * re-checked against time thresholds, the page range and a candidate cap. Changing FullCount or
 * PageSize clears the velocity history and withdraws every candidate.
 */
namespace Infragistics.Controls.DataSource.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Each property setter raises PropertyChanged and runs PropertyUpdatedOverride only when the
    /// new value differs from the old one.
    /// </summary>
    internal class PagePredictionEngine : INotifyPropertyChanged
    {
        /// <summary>
        /// -1 means unset for both _pageSize and _fullCount; Update returns without doing anything
        /// until both have been assigned.
        /// </summary>
        private int _pageSize = -1;
        private int _fullCount = -1;
        /// <summary>
        /// The two millisecond settings are turned into item displacements by multiplying their
        /// value in seconds by the current velocity.
        /// </summary>
        private int _pageVisibilityDisplayThresholdMilliseconds = 500;
        private int _fetchAheadMilliseconds = 1000;
        private int _maximumPageCandidates = 8;

        /// <summary>
        /// Pages currently held as candidates, keyed and valued by page number; a page is added
        /// here only after the sink accepts it.
        /// </summary>
        private FastIterationDictionary<object, int> _candidates = new FastIterationDictionary<object, int>();
        private List<int> _toRemove = new List<int>();
        private List<int> _toConsider = new List<int>();
        /// <summary>
        /// Records the first visible index over time; its Y velocity drives the look-ahead walk and
        /// both threshold checks.
        /// </summary>
        private DataSourceVelocityTracker _velocityTracker = new DataSourceVelocityTracker();
        
        internal const string ExecutionContextPropertyName = "ExecutionContext";
        private IDataSourceExecutionContext _executionContext;
        public IDataSourceExecutionContext ExecutionContext
        {
            get
            {
                return this._executionContext;
            }

            set
            {
                IDataSourceExecutionContext oldValue = this._executionContext;
                this._executionContext = value;
                if (oldValue != this._executionContext)
                {
                    this.OnPropertyUpdated(ExecutionContextPropertyName, oldValue, this._executionContext);
                }
            }
        }

        internal const string FirstVisibleIndexRequestedPropertyName = "FirstVisibleIndexRequested";
        private int _firstVisibleIndexRequested;
        public int FirstVisibleIndexRequested
        {
            get
            {
                return this._firstVisibleIndexRequested;
            }

            set
            {
                int oldValue = this._firstVisibleIndexRequested;
                this._firstVisibleIndexRequested = value;
                // A new value queues a fresh Update through OnDesiredVisibleRangeChanged;
                // assigning the same value does nothing.
                if (oldValue != this._firstVisibleIndexRequested)
                {
                    this.OnPropertyUpdated(FirstVisibleIndexRequestedPropertyName, oldValue, this._firstVisibleIndexRequested);
                }
            }
        }

        internal const string LastVisibleIndexRequestedPropertyName = "LastVisibleIndexRequested";
        private int _lastVisibleIndexRequested;
        public int LastVisibleIndexRequested
        {
            get
            {
                return this._lastVisibleIndexRequested;
            }

            set
            {
                int oldValue = this._lastVisibleIndexRequested;
                this._lastVisibleIndexRequested = value;
                if (oldValue != this._lastVisibleIndexRequested)
                {
                    this.OnPropertyUpdated(LastVisibleIndexRequestedPropertyName, oldValue, this._lastVisibleIndexRequested);
                }
            }
        }
        
        internal const string PageSizePropertyName = "PageSize";
        public int PageSize
        {
            get
            {
                return this._pageSize;
            }

            set
            {
                int oldValue = this._pageSize;
                this._pageSize = value;
                if (oldValue != this._pageSize)
                {
                    this.OnPropertyUpdated(PageSizePropertyName, oldValue, this._pageSize);
                }
            }
        }

        internal const string FullCountPropertyName = "FullCount";
        public int FullCount
        {
            get
            {
                return this._fullCount;
            }

            set
            {
                int oldValue = this._fullCount;
                this._fullCount = value;
                if (oldValue != this._fullCount)
                {
                    this.OnPropertyUpdated(FullCountPropertyName, oldValue, this._fullCount);
                }
            }
        }

        internal const string PageVisibilityDisplayThresholdMillisecondsPropertyName = "PageVisibilityDisplayThresholdMilliseconds";
        public int PageVisibilityDisplayThresholdMilliseconds
        {
            get
            {
                return this._pageVisibilityDisplayThresholdMilliseconds;
            }

            set
            {
                int oldValue = this._pageVisibilityDisplayThresholdMilliseconds;
                this._pageVisibilityDisplayThresholdMilliseconds = value;
                // Only read during the next Update; changing this, FetchAheadMilliseconds or
                // MaximumPageCandidates raises PropertyChanged but triggers no re-evaluation by
                // itself.
                if (oldValue != this._pageVisibilityDisplayThresholdMilliseconds)
                {
                    this.OnPropertyUpdated(PageVisibilityDisplayThresholdMillisecondsPropertyName, oldValue, this._pageVisibilityDisplayThresholdMilliseconds);
                }
            }
        }

        internal const string FetchAheadMillisecondsPropertyName = "FetchAheadMilliseconds";
        public int FetchAheadMilliseconds
        {
            get
            {
                return this._fetchAheadMilliseconds;
            }

            set
            {
                int oldValue = this._fetchAheadMilliseconds;
                this._fetchAheadMilliseconds = value;
                if (oldValue != this._fetchAheadMilliseconds)
                {
                    this.OnPropertyUpdated(FetchAheadMillisecondsPropertyName, oldValue, this._fetchAheadMilliseconds);
                }
            }
        }

        internal const string MaximumPageCandidatesPropertyName = "MaximumPageCandidates";
        public int MaximumPageCandidates
        {
            get
            {
                return this._maximumPageCandidates;
            }

            set
            {
                int oldValue = this._maximumPageCandidates;
                this._maximumPageCandidates = value;
                if (oldValue != this._maximumPageCandidates)
                {
                    this.OnPropertyUpdated(MaximumPageCandidatesPropertyName, oldValue, this._maximumPageCandidates);
                }
            }
        }

        internal const string PageCandidatesSinkPropertyName = "PageCandidatesSink";
        private IPageCandidatesSink _pageCandidatesSink;
        public IPageCandidatesSink PageCandidatesSink
        {
            get
            {
                return this._pageCandidatesSink;
            }

            set
            {
                IPageCandidatesSink oldValue = this._pageCandidatesSink;
                this._pageCandidatesSink = value;
                // Swapping the sink does not move existing candidates to the new one; AddCandidate
                // and RemoveCandidate talk to whichever sink is set at the time.
                if (oldValue != this._pageCandidatesSink)
                {
                    this.OnPropertyUpdated(PageCandidatesSinkPropertyName, oldValue, this._pageCandidatesSink);
                }
            }
        }

        public SectionMap SectionMap
        {
            get;
            internal set;
        }

        /// <summary>
        /// Raises PropertyChanged first and then lets PropertyUpdatedOverride react, so listeners
        /// are notified before ResetState runs.
        /// </summary>
        protected void OnPropertyUpdated(string propertyName, object oldValue, object newValue)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

            this.PropertyUpdatedOverride(propertyName, oldValue, newValue);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Page count computed by ResetState; it stays 0 until FullCount and PageSize are both
        /// positive.
        /// </summary>
        int _maxPage = 0;
        /// <summary>
        /// Range changes queue Update, a new execution context queues a coalesced update, and
        /// FullCount or PageSize changes reset prediction state synchronously.
        /// </summary>
        protected virtual void PropertyUpdatedOverride(string propertyName, object oldValue, object newValue)
        {
            if (propertyName == PagePredictionEngine.FirstVisibleIndexRequestedPropertyName ||
                propertyName == PagePredictionEngine.LastVisibleIndexRequestedPropertyName)
            {
                this.OnDesiredVisibleRangeChanged();
            }
            else if (propertyName == PagePredictionEngine.ExecutionContextPropertyName)
            {
                this.OnExecutionContextChanged();
            }
            else if (propertyName == PagePredictionEngine.FullCountPropertyName)
            {
                this.ResetState();
                return;
            }
            else if (propertyName == PagePredictionEngine.PageSizePropertyName)
            {
                this.ResetState();
            }
        }

        private void ResetState()
        {
            this._velocityTracker.Clear();
            this._currentVelocity = 0;
            // Page numbers are copied first because RemoveCandidate removes entries from
            // _candidates; slots flagged in RemovedList are skipped.
            List<int> toRemove = new List<int>();
            for (int i = 0; i < this._candidates.ValueList.Count; i++)
            {
                if (!this._candidates.RemovedList[i])
                {
                    toRemove.Add(this._candidates.ValueList[i]);
                }
            }

            for (int i = 0; i < toRemove.Count; i++)
            {
                this.RemoveCandidate(toRemove[i]);
            }

            // Guarded against division by zero; if either value is not positive, _maxPage keeps
            // its previous value. Example: FullCount 250 and PageSize 100 give ceil(2.5) = 3
            // pages, numbered 0 to 2.
            if (this.FullCount > 0 && this.PageSize > 0)
            {
                this._maxPage = (int)Math.Ceiling((double)this.FullCount / (double)this.PageSize);
            }
        }

        private void OnExecutionContextChanged()
        {
            this.EnqueueUpdate();
        }

        bool _updateEnqueued = false;

        /// <summary>
        /// Queues at most one pending NormalUpdate at a time; without an ExecutionContext nothing
        /// is queued and the flag stays clear, so a later call can still queue.
        /// </summary>
        public void EnqueueUpdate()
        {
            if (this._updateEnqueued)
            {
                return;
            }

            if (this.ExecutionContext != null)
            {
                this._updateEnqueued = true;
                this.ExecutionContext.EnqueueAction(this.NormalUpdate);
            }
        }

        private void NormalUpdate()
        {
            // The flag is cleared before Update runs so a request made during this update can
            // queue another one.
            this._updateEnqueued = false;
            this.Update();
        }

        private void Update()
        {
            if (this._fullCount == -1 || this._pageSize == -1)
            {
                return;
            }

            // Order matters: the current position must be tracked before the velocity is read, and
            // the velocity must be current before pages are evaluated against it.
            this.EnqueueTopPosition();
            this.UpdateCurrentVelocity();
            this.UpdatePageCandidates();

            // While the view is moving, another update is scheduled so velocity is re-measured and
            // candidates adjust without further range changes; this stops once the tracker reports
            // zero.
            if (this._currentVelocity != 0)
            {
                EnqueueSpeedCheck();
            }
        }

        bool _speedCheckEnqueued = false;
        private void SpeedCheckUpdate()
        {
            this._speedCheckEnqueued = false;
            this.Update();
        }

        /// <summary>
        /// Like EnqueueUpdate but through ExecuteDelayed with a zero delay and its own flag, so a
        /// speed check and a normal update can be pending together.
        /// </summary>
        private void EnqueueSpeedCheck()
        {
            if (this._speedCheckEnqueued)
            {
                return;
            }

            if (this.ExecutionContext != null)
            {
                this._speedCheckEnqueued = true;
                this.ExecutionContext.ExecuteDelayed(this.SpeedCheckUpdate, 0);
            }
        }

        /// <summary>
        /// Evaluates visible pages at High priority, walks pages ahead in the scroll direction at
        /// Normal priority until one is rejected, then re-checks all held candidates.
        /// </summary>
        private void UpdatePageCandidates()
        {
            int firstPage = this.GetFirstVisiblePage();
            int lastPage = this.GetLastVisiblePage();

            bool keepChecking = true;
            int currentPage;
            for (int i = firstPage; i <= lastPage; i++)
            {
                currentPage = i;
                    // keepChecking ends holding only the result for lastPage, and that single
                    // result gates the walk in either direction.
                    keepChecking = this.EvaluatePage(currentPage, DataSourcePageRequestPriority.High);
            }

            if (this._currentVelocity > 0)
            {
                currentPage = lastPage;

                // The walk always ends: pages past the last page or below 0 are rejected by
                // EvaluatePage, as is any page once the candidate cap is reached.
                while (keepChecking)
                {
                    currentPage++;
                    keepChecking = this.EvaluatePage(currentPage, DataSourcePageRequestPriority.Normal);
                }
            }
            else if (this._currentVelocity < 0)
            {
                currentPage = firstPage;

                while (keepChecking)
                {
                    currentPage--;
                    keepChecking = this.EvaluatePage(currentPage, DataSourcePageRequestPriority.Normal);
                }
            }

            // With zero velocity there is no walk, and this re-check drops held pages starting
            // after the last visible index or ending before the first, since the threshold tests
            // reject them.
            this.ReEvaluateCandidates();
        }

        private void ReEvaluateCandidates()
        {
            // Page numbers are snapshotted into _toConsider because EvaluatePage may remove
            // entries from _candidates during the loop.
            this._toConsider.Clear();

            var keys = this._candidates.KeyList;
            var count = this._candidates.KeyList.Count;
            var removed = this._candidates.RemovedList;
            for (int i = 0; i < count; i++)
            {

                if (!removed[i])
                {
                    int candidateIndex = (int)keys[i];
                    this._toConsider.Add(candidateIndex);
                }
            }

            for (int i = 0; i < this._toConsider.Count; i++)
            {
                // Re-evaluation uses Normal priority, but AddCandidate ignores pages already held,
                // so a kept page keeps the priority it was first given.
                this.EvaluatePage(this._toConsider[i], DataSourcePageRequestPriority.Normal);
            }
        }

        /// <summary>
        /// Returns true when the page passes every check; each rejection also removes the page if
        /// held, so the sink learns it is no longer wanted. True does not mean the sink accepted
        /// the page.
        /// </summary>
        private bool EvaluatePage(int currentPage, DataSourcePageRequestPriority priority)
        {
            // Math.Max keeps page 0 valid while _maxPage is still 0.
            if (currentPage < 0 || currentPage > Math.Max(this._maxPage - 1, 0))
            {
                return false;
            }

            if (this.PageWillBeVisibleTooShortATime(currentPage))
            {
                this.RemoveCandidate(currentPage);
                return false;
            }

            if (this.PageWontBeVisibleWithinTimeFrame(currentPage, this.FetchAheadMilliseconds))
            {
                this.RemoveCandidate(currentPage);
                return false;
            }

            if (this.TooManyPageCandidates())
            {
                this.RemoveCandidate(currentPage);
                return false;
            }

            this.AddCandidate(currentPage, priority);
            return true;
        }

        /// <summary>
        /// The short-circuit order means the sink is only asked about pages not already held, and
        /// the page is recorded only if the sink returns true.
        /// </summary>
        private void AddCandidate(int currentPage, DataSourcePageRequestPriority priority)
        {
            if (!this._candidates.ContainsKey(currentPage) &&
                this._pageCandidatesSink != null &&
                this._pageCandidatesSink.AddCandidate(currentPage, priority))
            {
                this._candidates.Add(currentPage, currentPage);
            }
        }

        /// <summary>
        /// The sink is notified only for pages held here, so removing a page that is not held does
        /// nothing.
        /// </summary>
        public void RemoveCandidate(int currentPage)
        {
            if (this._candidates.ContainsKey(currentPage))
            {
                this._candidates.Remove(currentPage);

                if (this._pageCandidatesSink != null)
                {
                    this._pageCandidatesSink.RemoveCandidate(currentPage);
                }
            }
        }

        /// <summary>
        /// The count includes the page being evaluated if it is already held, so at the cap that
        /// page is dropped too. Example: with the default 8 held, re-checking any of them removes
        /// it, leaving 7.
        /// </summary>
        private bool TooManyPageCandidates()
        {
            return this._candidates.Count >= this.MaximumPageCandidates;
        }

        private bool PageWontBeVisibleWithinTimeFrame(int currentPage, int fetchAheadMilliseconds)
        {
            // Displacement is how many items the view moves in the fetch-ahead time. Example: 1000
            // ms at 300 items per second gives 300; with PageSize 100 and
            // LastVisibleIndexRequested 150 the view reaches 450, so page 4 (start 400) is kept
            // and page 5 (start 500) is not.
            double displacement = (double)fetchAheadMilliseconds / 1000 * this._currentVelocity;

            if (this.PageIsVisible(currentPage))
            {
                return false;
            }

            if (displacement > 0)
            {
                if (displacement + this.LastVisibleIndexRequested >= currentPage * this.PageSize)
                {
                    return false;
                }
            }
            else
            {
                // Zero or negative displacement: the page is reachable unless it ends above where
                // the top will be. Example: FirstVisibleIndexRequested 500 moving -300 reaches
                // 200, so page 1 (ending 200) passes and page 0 (ending 100) does not.
                if (this.FirstVisibleIndexRequested + displacement <= (currentPage * this.PageSize) + this.PageSize)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Treats the page as spanning start through start + PageSize inclusive, so it also counts
        /// as visible when the first visible index is exactly the next page's start.
        /// </summary>
        private bool PageIsVisible(int currentPage)
        {
            int firstPageIndex = currentPage * this.PageSize;
            int lastPageIndex = firstPageIndex + this.PageSize;

            if (this.LastVisibleIndexRequested < firstPageIndex ||
                this.FirstVisibleIndexRequested > lastPageIndex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects pages the view will move past within the threshold time. Example: 500 ms at 1000
        /// items per second gives 500; with FirstVisibleIndexRequested 120 and PageSize 100 the top
        /// reaches 620, so page 1 (ending 200) is rejected while page 6 (ending 700) is not.
        /// </summary>
        private bool PageWillBeVisibleTooShortATime(int currentPage)
        {
            double displacement = (double)this.PageVisibilityDisplayThresholdMilliseconds / 1000 * this._currentVelocity;

            if (displacement > 0)
            {
                if (displacement + this.FirstVisibleIndexRequested > (currentPage * this.PageSize) + this.PageSize)
                {
                    return true;
                }
            }
            else
            {
                // Zero velocity also lands here, so any page starting after
                // LastVisibleIndexRequested is treated as too short-lived.
                if (this.LastVisibleIndexRequested + displacement < currentPage * this.PageSize)
                {
                    return true;
                }
            }

            return false;
        }

        private int GetFirstVisiblePage()
        {
            // Example: index 250 with PageSize 100 is page 2.
            return (int)Math.Floor((double)this.FirstVisibleIndexRequested / (double)this.PageSize);
        }

        private int GetLastVisiblePage()
        {
            return (int)Math.Floor((double)this.LastVisibleIndexRequested / (double)this.PageSize);
        }

        /// <summary>
        /// Items per second along the index axis; positive means indexes are increasing, negative
        /// decreasing, 0 at rest.
        /// </summary>
        double _currentVelocity = 0;
        private void UpdateCurrentVelocity()
        {
            this._currentVelocity = this._velocityTracker.GetVelocity().Y;
        }

        private void EnqueueTopPosition()
        {
            // Only Y carries data; X is fixed at 0 and ignored by the engine.
            this._velocityTracker.TrackPoint(new System.Windows.Point(0, this.FirstVisibleIndexRequested));
        }

        /// <summary>
        /// A Callback which is run when the <see cref="FirstVisibleIndexRequested"/> and <see cref="LastVisibleIndexRequested"/> properties are changed.
        /// </summary>
        protected virtual void OnDesiredVisibleRangeChanged()
        {
            // re-evaluate candidates if the desired visible range changes
            if (this.ExecutionContext != null)
            {
                // Unlike EnqueueUpdate this is not coalesced, so each change of either index
                // queues its own Update.
                this.ExecutionContext.EnqueueAction(this.Update);
            }
        }
    }

    class PredictionEnginePageCandidate
    {

    }

    /// <summary>
    /// One timestamped position; Time is in milliseconds since the owning tracker was constructed.
    /// </summary>
    class DataSourceVelocityReading
    {
        public DataSourceVelocityReading(Point position, int time)
        {
            this.Position = position;
            this.Time = time;
        }

        public Point Position
        {
            get;
            set;
        }

        public int Time
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Estimates velocity from the last six tracked points held in a ring buffer, using only points
    /// from the last 300 ms.
    /// </summary>
    public class DataSourceVelocityTracker
    {
        public DataSourceVelocityTracker()
        {
            // Reading times are measured from _beginning, which keeps them small enough to store
            // as int milliseconds.
            this._beginning = this.GetCurrentTime();
            this._lastTimestamp = 0;
            this.Readings = new DataSourceVelocityReading[this._ringBufferLength];
        }

        DataSourceVelocityReading[] Readings { get; set; }

        long _beginning = 0;
        int _currentPosition = 0;
        int _lastTimestamp = 0;
        int _ringBufferLength = 6;
        public void TrackPoint(Point position)
        {
            int time = this.GetEventTime();
            this.Readings[this._currentPosition] = new DataSourceVelocityReading(position, time);
            this._currentPosition++;

            // Wraps to slot 0 after slot 5, overwriting the oldest reading.
            if (this._currentPosition > this._ringBufferLength - 1)
            {
                this._currentPosition = 0;
            }
        }

        /// <summary>
        /// Nulls every reading but leaves _currentPosition where it was; GetVelocity skips null
        /// slots, so velocity reads 0 until two recent readings differ in position.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < this._ringBufferLength; i++)
            {
                this.Readings[i] = null;
            }
        }

        /// <summary>
        /// Takes the oldest and newest recent readings and divides the position change by the time
        /// between them in seconds. Example: Y 100 at 1000 ms and Y 250 at 1100 ms give 150 / 0.1 =
        /// 1500 items per second.
        /// </summary>
        public Point GetVelocity()
        {
            int minTimestamp = int.MaxValue;
            int maxTimestamp = int.MinValue;

            double headX = 0;
            double headY = 0;

            double tailX = 0;
            double tailY = 0;
            long currentTimestamp = this.GetEventTime();
            for (int i = 0; i < this._ringBufferLength; i++)
            {
                if (this.Readings[i] != null)
                {
                    // Readings older than 300 ms are ignored; if none remain, head and tail both
                    // stay 0 and the result is 0.
                    if (currentTimestamp - this.Readings[i].Time > 300)
                    {
                        continue;
                    }

                    if (this.Readings[i].Time < minTimestamp)
                    {
                        minTimestamp = this.Readings[i].Time;
                        headX = this.Readings[i].Position.X;
                        headY = this.Readings[i].Position.Y;
                    }

                    if (this.Readings[i].Time > maxTimestamp)
                    {
                        maxTimestamp = this.Readings[i].Time;
                        tailX = this.Readings[i].Position.X;
                        tailY = this.Readings[i].Position.Y;
                    }

                }
            }

            // The span is at least 16 ms, which bounds the result for readings taken close
            // together; a single reading has equal head and tail and yields 0.
            double timespan = Math.Max(maxTimestamp - minTimestamp, 16) / 1000d;
            if (timespan == 0)
            {
                return new Point(headX, headY);
            }
            return new Point((tailX - headX) / timespan, (tailY - headY) / timespan);
        }

        //DateTime.Now.Ticks in milliseconds
        private long GetCurrentTime()
        {
            return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        }

        private int GetEventTime()
        {
            // Milliseconds since construction, truncated to int.
            int time = (int)(this.GetCurrentTime() - this._beginning);

            // Two readings in the same millisecond get distinct times by bumping the later one by
            // 1.
            if (time == this._lastTimestamp)
            {
                time++;
            }

            this._lastTimestamp = time;
            return time;
        }
    }
}
