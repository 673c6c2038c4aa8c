/*
 * Runs keyed numeric animations using frames supplied by an ITickProvider. AddAnimation stores a
 * start time, duration, tick callback and easing function in an AnimationState under a string key,
 * and a new animation replaces any running one with the same key. The manager registers with the
 * tick provider only while at least one animation exists. On each Tick it turns elapsed time into
 * a 0–1 fraction, eases it and calls the animation's callback at most about once every 16 ms of
 * elapsed time. It then drops finished animations and asks for another frame while any remain.
 * CancelAnimation can first snap an animation to its eased start or end value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics
{
    /// <summary>
    /// Enumeration that indicates of an animation should cancel to the beginning or end when it is cancelled.
    /// </summary>
    public enum CancelBehavior
    {
        /// <summary>
        /// Jump to the beginning of an animation when it is cancelled.
        /// </summary>
        ToBeginning,
        /// <summary>
        /// Jump to the end of an animation when it is cancelled.
        /// </summary>
        ToEnd,

        /// <summary>
        /// Stays at the state when the animation is cancelled, regardless of where along that timeline that might be.
        /// </summary>
        KeepCurrent
    }

    /// <summary>
    /// A class that manages animations needed from a ITickProvider
    /// </summary>
    public class AnimationManager
    {
        /// <summary>
        /// The provider is used through three calls: SetupTicking registers Tick and returns an int
        /// id, and RequestFrame and TeardownTicking take that id.
        /// </summary>
        ITickProvider _tickProvider;
        /// <summary>
        /// This is true between SetupTicking and TeardownTicking, which keeps Tick from being
        /// registered twice.
        /// </summary>
        bool _isTicking;
        Dictionary<string, AnimationState> _currentAnimations = new Dictionary<string, AnimationState>();
        /// <summary>
        /// It is -1 whenever no registration is active.
        /// </summary>
        int _tickID = -1;

        /// <summary>
        /// Creates an animation manager using the specified tick provider.
        /// </summary>
        /// <param name="tickProvider">The tick provider to use.</param>
        public AnimationManager(ITickProvider tickProvider)
        {
            _tickProvider = tickProvider;
        }

        /// <summary>
        /// Instrumentation point to control how time is measured.
        /// </summary>
        DateTime GetStartTime()
        {
            // Tick also reads DateTime.Now, so both ends of the elapsed-time calculation use the
            // same local clock.
            return DateTime.Now;
        }

        /// <summary>
        /// Adds an animation to the manager.
        /// </summary>
        /// <param name="animationKey">The animation key.</param>
        /// <param name="target">The target of the animation.</param>
        /// <param name="duration">The duration, in milliseconds, of the animation.</param>
        /// <param name="tickAnimation">The tick animation.</param>
        /// <param name="easingFunction">The easing function.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public void AddAnimation(string animationKey, object target, int duration, Action<double, AnimationState> tickAnimation, Func<double, double> easingFunction, double from, double to)
        {
            // FromValue and ToValue are only stored for the callback to read; the manager itself
            // passes only the eased fraction, so the callback maps it, for example from + (to -
            // from) * fraction.
            var state = new AnimationState();
            state.Key = animationKey;
            state.FromValue = from;
            state.ToValue = to;
            state.Target = target;
            state.Duration = duration;
            state.StartTime = GetStartTime();
            state.Tick = tickAnimation;
            state.Easing = easingFunction;
            AddAnimation(state);
        }
        /// <summary>
        /// Adds an animation that can be managed by this manager.
        /// </summary>
        /// <param name="animationKey">The animation key.</param>
        /// <param name="target">The target.</param>
        /// <param name="duration">The duration.</param>
        /// <param name="tickAnimation">The tick animation.</param>
        /// <param name="easingFunction">The easing function.</param>
        public void AddAnimation(string animationKey, object target, int duration, Action<double, AnimationState> tickAnimation, Func<double, double> easingFunction)
        {
            // This overload leaves FromValue and ToValue at 0.
            var state = new AnimationState();
            state.Key = animationKey;
            state.Target = target;
            state.Duration = duration;
            state.StartTime = GetStartTime();
            state.Tick = tickAnimation;
            state.Easing = easingFunction;
            AddAnimation(state);
        }

        /// <summary>
        /// Adds an animation state to the settings.
        /// </summary>
        /// <param name="state">The state.</param>
        void AddAnimation(AnimationState state)
        {
            // Cancelling with KeepCurrent removes the old entry without calling its callback, so
            // the Add below cannot throw on a duplicate key, and the old animation stays at its
            // last rendered value.
            if (_currentAnimations.ContainsKey(state.Key))
                CancelAnimation(state.Key, CancelBehavior.KeepCurrent);
            _currentAnimations.Add(state.Key, state);

            // Ticking is set up first so that RequestFrame receives a real registration id instead
            // of -1.
            CheckTicking();
            _tickProvider.RequestFrame(_tickID);
        }
       
        /// <summary>
        /// Cancels the animation with the specified key.
        /// </summary>
        /// <param name="animationKey">The animation key.</param>
        /// <param name="cancelBehavior">The cancel behavior.</param>
        public void CancelAnimation(string animationKey, CancelBehavior cancelBehavior)
        {
            // An unknown key is ignored.
            if (!_currentAnimations.ContainsKey(animationKey))
                return;
            var animation = _currentAnimations[animationKey];
            // ToBeginning and ToEnd each make one final callback with the eased 0 or 1;
            // KeepCurrent makes no callback at all.
            if (cancelBehavior == CancelBehavior.ToBeginning)
                animation.Tick(animation.Easing(0d), animation);
            if (cancelBehavior == CancelBehavior.ToEnd)
                animation.Tick(animation.Easing(1d), animation);

            _currentAnimations.Remove(animationKey);
            // Cancelling the last remaining animation unregisters from the tick provider.
            CheckTicking();
        }

        void CheckTicking()
        {
            if (_currentAnimations.Count == 0)
            {
                TeardownTicking();
                return;
            }
            SetupTicking();
        }

        void SetupTicking()
        {
            if (_isTicking)
                return;
            _isTicking = true;
            // The id returned here is what later RequestFrame and TeardownTicking calls use.
            _tickID = _tickProvider.SetupTicking(Tick);
        }

        void TeardownTicking()
        {
            if (_isTicking)
            {
                _tickProvider.TeardownTicking(_tickID);
                // The id returns to -1, so a stale id is not reused after teardown.
                _tickID = -1;
            }
            _isTicking = false;
        }

        void Tick()
        {
            var now = DateTime.Now;
            List<AnimationState> completed = new List<AnimationState>();
            // A callback may add, replace or cancel animations, so the loop walks a copy of the
            // values and skips a state that is no longer under its key.
            AnimationState current;
            foreach (var state in _currentAnimations.Values.ToList())
            {
                if (!_currentAnimations.TryGetValue(state.Key, out current) || current != state)
                    continue;
                bool isCompleting = false;
                // Elapsed time is clamped to the duration. For example, with Duration 300 and 320
                // ms elapsed, it becomes 300 and the animation is marked as completing.
                int elapsedMilliseconds = (int)(now - state.StartTime).TotalMilliseconds;
                if (elapsedMilliseconds >= state.Duration)
                {
                    elapsedMilliseconds = state.Duration;
                    isCompleting = true;
                }

                // This throttles rendering to steps of at least 16 ms of elapsed time, while the
                // final frame always renders. For example, with LastRender 0, 10 ms elapsed is
                // skipped and 17 ms renders and sets LastRender to 17.
                if (elapsedMilliseconds - state.LastRender >= 16 || elapsedMilliseconds == state.Duration)
                {
                    state.LastRender = elapsedMilliseconds;
                    // The flag lets the callback know that this call is the last one for the
                    // animation.
                    state.IsCompleting = isCompleting;

                    // from 0 to 1 as a % of the duration for easing
                    double fraction = state.Duration == 0 ? 1 : (double)elapsedMilliseconds / state.Duration;
                    // With 150 of 300 ms elapsed the raw fraction is 0.5, and the easing function
                    // maps it, for instance to 0.5 for a linear easing.
                    fraction = state.Easing(fraction);

                    state.Tick(fraction, state);
                    // Completed states are removed after the loop, and only while their key still
                    // holds them, so an animation the callback started under the same key stays.
                    if (isCompleting)
                        completed.Add(state);
                }
            }
            foreach(var state in completed)
            {
                if (_currentAnimations.TryGetValue(state.Key, out current) && current == state)
                    _currentAnimations.Remove(state.Key);
            }
            // When the last animation has completed, this tears ticking down; otherwise the next
            // frame is requested with the current id.
            CheckTicking();
            if (_isTicking)
                _tickProvider.RequestFrame(_tickID);
        }

        /// <summary>
        /// Clears the animation manager.
        /// </summary>
        public void Clear()
        {
            // Unlike CancelAnimation with ToBeginning or ToEnd, this drops every animation without
            // calling any callback.
            _currentAnimations.Clear();
            TeardownTicking();
        }
    }

    /// <summary>
    /// Represents the state of an timeline that is being tracked.
    /// </summary>
    public class AnimationState
    {
        /// <summary>
        /// Gets or sets the end value.
        /// </summary>
        /// <value>
        /// The end value.
        /// </value>
        public double ToValue { get; set; }
        /// <summary>
        /// Gets or sets the start value.
        /// </summary>
        /// <value>
        /// The start value.
        /// </value>
        public double FromValue { get; set; }
        /// <summary>
        /// Gets or sets the target to apply the animation to.
        /// </summary>
        /// <value>
        /// The target.
        /// </value>
        public object Target { get; set; }
        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        public int Duration { get; set; }
        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Gets or sets the tick processing method.
        /// </summary>
        /// <value>
        /// The tick method.
        /// </value>
        public Action<double, AnimationState> Tick { get; set; }
        /// <summary>
        /// Gets or sets the easing function.
        /// </summary>
        /// <value>
        /// The easing.
        /// </value>
        public Func<double, double> Easing { get; set; }
        /// <summary>
        /// Gets or sets the animation key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public string Key { get; set; }
        /// <summary>
        /// Gets or sets the last rendered position.
        /// </summary>
        /// <value>
        /// The last render position.
        /// </value>
        public int LastRender { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is completing.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is completing; otherwise, <c>false</c>.
        /// </value>
        public bool IsCompleting { get; set; }
    }
}
