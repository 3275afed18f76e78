/*
 * Process-wide TWAIN slave adapter: a singleton built from fixed names given to SlaveAdapter,
 * whose capture destination is a new TwainCaptureDestination on each access.
 */
using Mars.inPhoto.Core.CaptureDestinations;

namespace Mars.inPhoto.Core.Messaging.SlaveMode
{
    class TwainMessenger: SlaveAdapter
    {
        static readonly TwainMessenger instance = new TwainMessenger();

        public static TwainMessenger Instance
        {
            get { return instance; }
        }

        private TwainMessenger() : base("TWAIN", "inPhoto4TwainStart", "inPhoto4TwainEnd", "inPhoto4TwainTransfer", "inPhoto4TwainClose")
        {
        }

        public override ICaptureDestination CaptureDestination
        {
            get { return new TwainCaptureDestination(); }
        }
    }
}
