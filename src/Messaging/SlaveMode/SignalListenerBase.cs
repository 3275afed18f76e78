/*
 * Uses named system semaphores as signals between processes. A subclass creates its named
 * semaphores and handlers in CreateSemaphores. Start then runs a below-normal-priority thread that
 * polls them and calls each handler on that thread. Stop clears a volatile flag, so the loop exits
 * after its current pass and closes the handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Mars.Common.Logging;

namespace Mars.inPhoto.Core.Messaging.SlaveMode
{
    public abstract class SignalListenerBase
    {
        /// <summary>
        /// Volatile because Stop writes it from another thread while the listener loop reads it.
        /// </summary>
        private volatile bool isRunning;

        [System.Diagnostics.DebuggerDisplay("Signal: {Name}")]
        private class SignalInfo
        {
            public string Name { get; set; }
            public Semaphore Semaphore { get; set; }
            public Action Handler { get; set; }
        }
        
        private readonly List<SignalInfo> signals = new List<SignalInfo>();
        private readonly string threadName;

        protected SignalListenerBase(string threadName)
        {
            this.threadName = threadName;
        }

        /// <summary>
        /// Returns false when no semaphore of that name exists yet. A SemaphoreFullException means
        /// a signal is already pending, so it still counts as sent.
        /// </summary>
        public bool SendSignal(string semaphoreName)
        {
            try
            {
                using (Semaphore semaphore = Semaphore.OpenExisting(semaphoreName))
                {
                    semaphore.Release();
                }
                Log.DebugFormat("'{0}' signal have been sent", semaphoreName);
                return true;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }
            catch (SemaphoreFullException)
            {
                return true;
            }
        }

        void CloseSemaphores()
        {
            foreach (var signal in signals)
            {
                signal.Semaphore.Close();
            }
        }

        /// <summary>
        /// Each semaphore starts at 0 with a maximum of 1, so at most one signal can be pending. On
        /// failure, every semaphore created so far is closed and false is returned.
        /// </summary>
        protected bool CreateSemaphore(string name, Action handler)
        {
            Semaphore semaphore;
            try
            {
                semaphore = new Semaphore(0, 1, name);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            	CloseSemaphores();
                return false;
            }
            catch (Exception exc)
            {
                Log.Error(exc.ToString());
                CloseSemaphores();
                return false;
            }
            var si = new SignalInfo() {Name = name, Semaphore = semaphore, Handler = handler };
            signals.Add(si);
            return true;
        }

        void SignalListenerProcess()
        {
            if (!signals.Any())
            {
                return;
            }
            Log.InfoFormat("Signals listener '{0}' started", threadName);

            while (isRunning)
            {
                // ToArray forces a wait on every semaphore, each for up to 100 ms, before any
                // handler runs.
                var sig = signals.Where(x => x.Semaphore.WaitOne(100, false)).ToArray();
                foreach (var s in sig)
                {
					Log.DebugFormat("'{0}' signal have been received", s.Name);
                    s.Handler();
                }
                // With the 100 ms pause after each pass, a signal can wait up to about 100 ms per
                // semaphore plus 100 ms before its handler runs.
                Thread.Sleep(100);
            }
            CloseSemaphores();
        }

        protected abstract bool CreateSemaphores();

        public void Start()
        {
            // If creation fails, no thread starts and isRunning stays false.
            if (!CreateSemaphores())
            {
                return;
            }
            isRunning = true;
            var thread = new Thread(SignalListenerProcess)
            {
                Name = threadName,
				Priority = ThreadPriority.BelowNormal
            };
			thread.Start();
        }

        public void Stop()
        {
            isRunning = false;
        }
    }
}
