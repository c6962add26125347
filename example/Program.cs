/*
 * Builds the plug-in against a local registry, then for each process name read from standard
 * input, until end of input, prints its status and document on one line.
 */
using System;
using Finkit.ManicTime.Shared.Plugins;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using Plugins.Socket;

namespace Example
{
	// Plays the host's part: creates the plug-in, then asks it about each process name read from standard input.
	public static class Program
	{
		public static void Main()
		{
			ServiceRegistry registry = new ServiceRegistry();
			// The result is not kept: the Resolve calls below only succeed because this
			// constructor registers both services.
			new PluginRegistrator(registry);
			IDocumentRetreiver retreiver = registry.Resolve<IDocumentRetreiver>();
			IApplicationStatusProvider statusProvider = registry.Resolve<IApplicationStatusProvider>();
			string name;
			while ((name = Console.ReadLine()) != null)
			{
				ApplicationStatus? status = statusProvider.GetApplicationStatus(new ActiveProcess { ProcessName = name }, IntPtr.Zero);
				DocumentInfo document = retreiver.GetDocument(new ApplicationInfo { ProcessName = name });
				// A null status concatenates as an empty string, so such a line shows nothing
				// before the comma.
				Console.WriteLine(name + ": " + status + ", " + (document == null ? "no document" : document.DocumentGroupName + " | " + document.DocumentName + " | " + document.Title));
			}
		}
	}
}
