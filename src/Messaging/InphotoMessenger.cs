/*
 * Named-pipe messaging between instances; the pipe name is the product name with underscores in
 * place of spaces. Send writes one message as a client; Start runs a background server that reads
 * one message per connection and posts it to the handler.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace Mars.inPhoto.Core.Messaging
{
	public interface IInphotoMessenger
	{
		bool Send(CommandLineMessage message);

		void Start();
	}

	public class InphotoMessenger : IInphotoMessenger
	{
		private readonly string pipeName;
		private readonly ICommandLineMessageHandler handler;

		public InphotoMessenger(string productName, ICommandLineMessageHandler handler)
		{
			pipeName = productName.Replace(' ', '_');
			this.handler = handler;
		}

		public bool Send(CommandLineMessage message)
		{
			try
			{
				using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
				{
					// Waits at most 500 ms; a timeout or I/O error means no instance is listening,
					// and Send returns false.
					pipe.Connect(500);
					new BinaryFormatter().Serialize(pipe, message);
					return true;
				}
			}
			catch (Exception e) when (e is TimeoutException || e is IOException)
			{
				return false;
			}
		}

		public void Start()
		{
			// Handlers run on the context that is current when Start is called; without one, a
			// plain context posts them to the thread pool.
			var context = SynchronizationContext.Current ?? new SynchronizationContext();
			new Thread(() =>
			{
				while (true)
				{
					using (var pipe = new NamedPipeServerStream(pipeName, PipeDirection.In))
					{
						pipe.WaitForConnection();
						var message = (CommandLineMessage)new BinaryFormatter().Deserialize(pipe);
						context.Post(_ => handler.Handle(message), null);
					}
				}
			}) { IsBackground = true }.Start();
		}
	}
}
