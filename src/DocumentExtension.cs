using Newtonsoft.Json;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Plugins.Socket
{
	public class DocumentExtension : WebSocketBehavior
	{
		public DocumentExtension()
		{
			base.IgnoreExtensions = true;
		}

		protected override void OnMessage(MessageEventArgs e)
		{
			BrowserMessage browserMessage = JsonConvert.DeserializeObject<BrowserMessage>(e.Data);
			DocumentSocketServer.DocumentCache[browserMessage.ProcessName.ToLower()] = new BrowserMessageContainer(browserMessage);
		}

		protected override void OnOpen()
		{
		}

		protected override void OnClose(CloseEventArgs e)
		{
		}

		protected override void OnError(ErrorEventArgs e)
		{
		}
	}
}
