/*
 * Delays an action until Invoke calls stop arriving for a quiet interval, which is 300 ms unless
 * given. Each Invoke signals every pending wait's event, cancelling it. It then queues a pool
 * thread that waits on its own new event. If that wait times out unsignalled, the action runs,
 * posted to the owner form's UI thread when an owner is set. One lock, which callers may share
 * between debouncers, guards the pending set and the disposed flag. Dispose signals every pending
 * wait so none of them runs the action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    public class Debouncer : IDisposable
    {
        const int DEBOUNCE_MILLISECONDS = 300;

        /// <summary>
        /// Reset events of pending waits; Invoke and Dispose signal and remove them, and each
        /// worker removes and disposes its own in finally.
        /// </summary>
        readonly HashSet<ManualResetEvent> _resets = new HashSet<ManualResetEvent>();
        readonly TimeSpan _ts;
        readonly Action _action;
        readonly object _mutex = new object();

        public bool IsDisposed = false;
        public Form Owner;

        /// <summary>
        /// Constructors chain here; passing one sharedMutex to several debouncers makes them
        /// serialise cancellation and owner-less actions on one lock.
        /// </summary>
        Debouncer(Form frmOwner = null, object sharedMutex = null)
        {
            Owner = frmOwner;

            if (sharedMutex != null)
                _mutex = sharedMutex;
        }
        public Debouncer(TimeSpan timespan, Action action, Form frmOwner = null, object sharedMutex = null) : this(frmOwner, sharedMutex)
        {
            _ts = timespan;
            _action = action;
        }
        public Debouncer(int msWait, Action action, Form frmOwner = null, object sharedMutex = null) : this(frmOwner, sharedMutex)
        {
            // For example, msWait = 500 gives a half-second quiet interval.
            _ts = new TimeSpan(0, 0, 0, 0, msWait);
            _action = action;
        }
        public Debouncer(Action action, Form frmOwner = null, object sharedMutex = null) : this(frmOwner, sharedMutex)
        {
            _ts = new TimeSpan(0, 0, 0, 0, DEBOUNCE_MILLISECONDS);
            _action = action;
        }
        public void Invoke()
        {
            // Created even after disposal; it is then never added, and its worker times out, sees
            // IsDisposed and skips.
            var thisReset = new ManualResetEvent(false);
            lock (_mutex)
            {
                if (!IsDisposed)
                {
                    // A signalled event makes its worker's WaitOne return true. For example, three
                    // calls 100 ms apart run the action once, 300 ms after the third.
                    while (_resets.Count > 0)
                    {
                        var otherReset = _resets.First();
                        _resets.Remove(otherReset);
                        otherReset.Set();
                    }

                    _resets.Add(thisReset);
                }
            }

            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    // False means the full interval passed with no newer Invoke or Dispose
                    // signalling this event.
                    if (!thisReset.WaitOne(_ts))
                    {
                        lock (_mutex)
                        {
                            if (!IsDisposed)
                            {
                                // With a live owner, runs on its UI thread via BeginInvoke; a
                                // closed owner skips it. With no owner the action runs on the
                                // pool thread while holding the lock.
                                var owner = Owner;
                                if (owner != null)
                                {
                                    if (owner.IsHandleCreated && !owner.Disposing && !owner.IsDisposed)
                                    {
                                        // BeginInvoke only posts, so the lock is released before
                                        // the action runs; InvalidOperationException from a handle
                                        // lost meanwhile is swallowed.
                                        try { owner.BeginInvoke(_action); }
                                        catch (InvalidOperationException) { }
                                    }
                                }
                                else { _action(); }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs whether the action ran, was skipped or threw; removing is harmless if
                    // Invoke or Dispose already took the event out.
                    lock (_mutex)
                    {
                        using (thisReset)
                        {
                            _resets.Remove(thisReset);
                        }
                    }
                }
            });
        }
        public void Dispose()
        {
            lock (_mutex)
            {
                // After this, Invoke adds no events and any worker that times out skips the
                // action.
                IsDisposed = true;

                Owner = null;

                while (_resets.Count > 0)
                {
                    var otherReset = _resets.First();
                    _resets.Remove(otherReset);

                    otherReset.Set();
                }
            }
        }
    }
}
