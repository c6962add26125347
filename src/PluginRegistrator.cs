using Finkit.ManicTime.Shared.Plugins;

namespace Plugins.Socket
{
	[Plugin]
	public class PluginRegistrator
	{
		public PluginRegistrator(IServiceRegistry serviceRegistry)
		{
			serviceRegistry.RegisterInstance<ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking.IDocumentRetreiver>(new SocketDocumentRetreiver());
			serviceRegistry.RegisterInstance<ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking.IApplicationStatusProvider>(new SocketStatusProvider());
		}
	}
}
