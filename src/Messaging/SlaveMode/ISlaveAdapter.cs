/*
 * Contract for a named slave adapter: start and end events, transfer and close notices, and its
 * capture destination.
 */
using System;
using Mars.inPhoto.Core.CaptureDestinations;

namespace Mars.inPhoto.Core.Messaging.SlaveMode
{
	public interface ISlaveAdapter
	{
		string Name { get; }

		event EventHandler Started;

		event EventHandler Ended;

		void NotifyTransfer();

		void NotifyClose();

		ICaptureDestination CaptureDestination { get; }
	}
}
