using System;

namespace Plugins.Socket
{
	public class BrowserMessageContainer
	{
		public BrowserMessage BrowserMessage { get; set; }

		private readonly DateTime _timestamp;

		public bool IsValid => DateTime.Now - this._timestamp < TimeSpan.FromMinutes(10.0);

		public BrowserMessageContainer(BrowserMessage browserMessage)
		{
			BrowserMessage = browserMessage;
			this._timestamp = DateTime.Now;
		}
	}
}
