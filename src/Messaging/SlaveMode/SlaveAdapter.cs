/*
 * Base class for a slave-mode adapter that talks to an external driver through four named
 * semaphores. It listens on the start and end names, through the base listener, and raises Started
 * and Ended on the listener thread. It signals the other side by releasing the transfer and close
 * names.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Mars.Common.Logging;
using Mars.inPhoto.Core.CaptureDestinations;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core.Messaging.SlaveMode
{
    abstract class SlaveAdapter: SignalListenerBase, ISlaveAdapter
    {
        public string Name { get; private set; }

        /// <summary>
        /// Empty default delegates let the handlers raise these events when nothing is subscribed.
        /// </summary>
        public event EventHandler Started = delegate { };
        public event EventHandler Ended = delegate { };
        private readonly string slaveStart;
        private readonly string slaveEnd;
        private readonly string slaveTransfer;
        private readonly string slaveClose;
        /// <summary>
        /// Static, so semaphores created here are shared by all adapters, keyed by name, and stay
        /// referenced after ReleaseSemaphore returns.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Semaphore> createdSemaphores = new ConcurrentDictionary<string, Semaphore>();
        
        protected SlaveAdapter(string name, string slaveStart, string slaveEnd, string slaveTransfer, string slaveClose)
			:base(String.Format("inPhoto {0} Signals Listener", name))
        {
            Name = name;
            this.slaveStart = slaveStart;
            this.slaveEnd = slaveEnd;
            this.slaveTransfer = slaveTransfer;
            this.slaveClose = slaveClose;
        }

        public void NotifyTransfer()
        {
            ReleaseSemaphore(this.slaveTransfer);
        }

		public void NotifyClose()
		{
			ReleaseSemaphore(this.slaveClose);
		}

		/// <summary>
		/// Opens the semaphore or creates it, then releases it; if it was created here it is kept
		/// open, so the release stays pending until the driver waits on it.
		/// </summary>
		static void ReleaseSemaphore(string name)
        {
            try
            {
                bool created;
                var semaphore = new Semaphore(0, 1, name, out created);
                try
                {
                    // If an existing semaphore already has its one release pending, Release
                    // throws. The finally block closes the handle, and the outer catch logs the
                    // error.
                    semaphore.Release();
                }
                finally
                {
                    if (created)
                    {
                        createdSemaphores[name] = semaphore;
                    }
                    else
                    {
                        semaphore.Close();
                    }
                }
                // The success message is logged only when the semaphore already existed.
                if (!created)
                {
                	Log.InfoFormat("Signal '{0}' have been sent", name);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.ToString());
                return;
            }
        }

        protected override bool CreateSemaphores()
        {
            // && stops early: if the start semaphore fails, the end semaphore is never created.
            return CreateSemaphore(this.slaveStart, () => Started(this, EventArgs.Empty))
                && CreateSemaphore(this.slaveEnd, () => Ended(this, EventArgs.Empty));
        }

        public abstract ICaptureDestination CaptureDestination { get; }
    }
}
