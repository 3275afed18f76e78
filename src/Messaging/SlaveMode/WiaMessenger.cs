/*
 * Singleton adapter using the WIA names for its four semaphores.
 */
using Mars.Common.Logging;
using Mars.inPhoto.Core.CaptureDestinations;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core.Messaging.SlaveMode
{
    class WiaMessenger: SlaveAdapter
    {
        static readonly WiaMessenger instance = new WiaMessenger();

        public static WiaMessenger Instance
        {
            get { return instance; }
        }

        private WiaMessenger() : base("WIA", "inPhoto4WiaStart", "inPhoto4WiaEnd", "inPhoto4WiaTransfer", "inPhoto4WiaClose")
        {
        }

        /// <summary>
        /// Each read returns a new WiaCaptureDestination.
        /// </summary>
        public override ICaptureDestination CaptureDestination
        {
            get { return new WiaCaptureDestination();}
        }
    }
}
