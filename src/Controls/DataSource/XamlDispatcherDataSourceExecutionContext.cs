/*
 * Runs data source callbacks on a WPF Dispatcher. Immediate work is posted with BeginInvoke at
 * Normal priority, and delayed work runs on a growing pool of reused DispatcherTimers. Each timer
 * is tracked in two index-aligned lists that share one lock.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Infragistics.Controls.DataSource
{
    class XamlDispatcherDataSourceExecutionContext : IDataSourceExecutionContext
    {

        private Dispatcher _dispatcher = null;

        /// <summary>
        /// Entries are never removed, so the pool grows to the largest number of delays pending at
        /// once.
        /// </summary>
        private List<DispatcherTimer> _timers = new List<DispatcherTimer>();
        private List<bool> _inUse = new List<bool>();
        private object _timersLock = new object();

        public XamlDispatcherDataSourceExecutionContext(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public void Execute(DataSourceExecutionContextExecuteCallback handler)
        {
            _dispatcher.BeginInvoke(handler, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Claims a free timer or creates one while holding the lock. Each tick handler runs once:
        /// it stops the timer, detaches itself and frees the slot.
        /// </summary>
        public void ExecuteDelayed(DataSourceExecutionContextExecuteCallback callback, int delayMilliseconds)
        {
            DispatcherTimer toUse = null;
            lock (_timersLock)
            {
                for (int i = 0; i < _inUse.Count; i++)
                {
                    if (!(_inUse[i]))
                    {
                        _inUse[i] = true;
                        toUse = _timers[i];
                        break;
                    }
                }

                if (toUse == null)
                {
                    toUse = new DispatcherTimer(DispatcherPriority.Normal, _dispatcher);
                    _inUse.Add(true);
                    _timers.Add(toUse);
                }
            }

            // The timer is configured outside the lock; it is already marked in use, so no other
            // call can claim it.
            toUse.Interval = TimeSpan.FromMilliseconds(delayMilliseconds);
            EventHandler tickHandler = null;
            tickHandler = new EventHandler(
                delegate(object o, EventArgs e)
                {
                    toUse.Stop();
                    toUse.Tick -= tickHandler;

                    lock (_timersLock)
                    {
                        for (int i = 0; i < _inUse.Count; i++)
                        {
                            if (_timers[i] == toUse)
                            {
                                _inUse[i] = false;
                                break;
                            }
                        }
                    }

                    // The callback runs after the slot is freed, so it can schedule another delay
                    // that reuses this timer.
                    callback();
                }
            );
            toUse.Tick += tickHandler;
            toUse.Start();

        }

        public void EnqueueAction(DataSourceExecutionContextExecuteCallback callback)
        {
            _dispatcher.BeginInvoke(callback, DispatcherPriority.Normal);
        }
    }
}
