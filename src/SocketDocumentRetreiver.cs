using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;

namespace Plugins.Socket
{
	public class SocketDocumentRetreiver : IDocumentRetreiver
	{
		private DocumentSocketServer _ds;

		public SocketDocumentRetreiver()
		{
			this._ds = new DocumentSocketServer();
		}

		public DocumentInfo GetDocument(ApplicationInfo application)
		{
			return DocumentSocketServer.GetDocument(application.ProcessName);
		}
	}
}
