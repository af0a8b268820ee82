/*
 * Starts batches of threads and lets a caller block until they end, tracking them in a list plus a
 * separate counter. Wait repeatedly joins the most recently added entry and pops it when that
 * thread ends. Dispose aborts whatever is still tracked.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;

namespace Mibemex
{
    public class ThreadWaiter : IDisposable
    {
        public bool hasThreads
        {
            get { return _numThreads > 0; }
        }

        int _numThreads;

        int _spinTime;

        ArrayList threads = new ArrayList();

        public ThreadWaiter(int SpinTime)
        {
            _spinTime = SpinTime;
        }

        public void AddThreads(Thread[] threadlist, int numThreads)
        {
            // Walks from numThreads-1 down to 0, so only the first numThreads elements are used
            // and they are stored in reverse. Example: for t0,t1,t2 the list gets t2,t1,t0.
            for (int i = numThreads - 1; i > -1; i--)
            {
                threads.Add(threadlist[i]);
                threadlist[i].Start();
            }
            _numThreads += numThreads;

        }

        public void RemoveThread()
        {
            lock (threads)
            {
                if (_numThreads > 0)
                {
                    // Drops the last entry, whichever thread actually ended.
                    threads.RemoveAt(threads.Count - 1);
                    _numThreads -= 1;
                }
            }
        }

        public void Wait()
        {
            lock (threads)
            {
                while (_numThreads != 0)
                {
                    // A true result means the thread has ended. Otherwise Wait sleeps 50 ms and
                    // retries the same thread. RemoveThread re-enters the lock that is already
                    // held.
                    if (((Thread)threads[threads.Count - 1]).Join(_spinTime))
                    {
                        RemoveThread();
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }
                }

            }
        }

        public void Wait(Thread[] thethreads)
        {

            for (int i = 0; i < thethreads.Length; i++)
            {
                // After up to 500 ms the thread is untracked, whether or not it has ended.
                thethreads[i].Join(500);
                if (threads.Contains(thethreads[i]))
                {
                    threads.Remove(thethreads[i]);
                    _numThreads -= 1;
                }
            }
        }

        public void Dispose()
        {
            // Zeroing the counter first makes hasThreads false.
            _numThreads = 0;
            //Stop all remaining threads if user cancels:
            foreach (Thread thread in threads)
            {
                thread.Abort();
            }
            lock (threads)
            {
                threads.Clear();
            }
        }


    }
}
