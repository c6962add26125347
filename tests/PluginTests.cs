/*
 * Drives the plug-in end to end through its WebSocket server. One registry is shared by all tests,
 * built by whichever test instance runs first. Each test sends a browser message as JSON and waits
 * until the server's static document cache holds a container for that process name. Only then does
 * it query the registered document retriever and status provider.
 */
using System;
using System.Reflection;
using System.Threading;
using Finkit.ManicTime.Shared.DocumentTracking;
using Finkit.ManicTime.Shared.Plugins;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using Newtonsoft.Json;
using Plugins.Socket;
using WebSocketSharp;
using Xunit;

namespace Tests
{
	// One class: the document cache is static and a server never stops.
	public class PluginTests
	{
		/// <summary>
		/// Static because xUnit creates a new instance for every test, and the plug-in must be
		/// registered only once.
		/// </summary>
		private static ServiceRegistry _registry;

		public PluginTests()
		{
			if (PluginTests._registry == null)
			{
				PluginTests._registry = new ServiceRegistry();
				new PluginRegistrator(PluginTests._registry);
			}
		}

		/// <summary>
		/// Sends the message and polls every 20 ms, up to 100 times (about two seconds), for as
		/// long as the socket stays open, until a container appears under the lower-cased process
		/// name. It makes at most three attempts and fails the test if none of them yields a
		/// container.
		/// </summary>
		private static BrowserMessageContainer Send(int port, BrowserMessage message)
		{
			string key = message.ProcessName.ToLower();
			// Clearing the entry first means a container found below came from this message, not
			// from an earlier test.
			DocumentSocketServer.DocumentCache.TryRemove(key, out _);
			BrowserMessageContainer container = null;
			// The served package drops a connection whose first message comes while it still opens it: then send again.
			for (int attempt = 0; attempt < 3 && container == null; attempt++)
			{
				using (WebSocket ws = new WebSocket("ws://localhost:" + port + "/document"))
				{
					ws.Connect();
					ws.Send(JsonConvert.SerializeObject(message));
					// The loop also ends once the server closes the socket, so the next attempt
					// opens a fresh connection.
					for (int i = 0; i < 100 && ws.ReadyState == WebSocketState.Open && !DocumentSocketServer.DocumentCache.TryGetValue(key, out container); i++)
					{
						Thread.Sleep(20);
					}
				}
			}
			Assert.NotNull(container);
			return container;
		}

		private static DocumentInfo GetDocument(string processName)
		{
			return PluginTests._registry.Resolve<IDocumentRetreiver>().GetDocument(new ApplicationInfo { ProcessName = processName });
		}

		private static ApplicationStatus? GetStatus(string processName)
		{
			return PluginTests._registry.Resolve<IApplicationStatusProvider>().GetApplicationStatus(new ActiveProcess { ProcessName = processName }, IntPtr.Zero);
		}

		[Fact]
		public void Start_RegistersServicesAndServesDocument()
		{
			Assert.IsType<SocketDocumentRetreiver>(PluginTests._registry.Resolve<IDocumentRetreiver>());
			Assert.IsType<SocketStatusProvider>(PluginTests._registry.Resolve<IApplicationStatusProvider>());
			// 3724 is the port the server started by the registrator is expected to hold.
			using (WebSocket ws = new WebSocket("ws://localhost:3724/document"))
			{
				ws.Connect();
				Assert.Equal(WebSocketState.Open, ws.ReadyState);
			}
		}

		[Fact]
		public void Message_BecomesDocumentOfItsBrowser()
		{
			PluginTests.Send(3724, new BrowserMessage { ProcessName = "Chrome", Title = "Page", Url = "https://example.com/a?b=1" });
			// The single message sent as "Chrome" must answer for lower-case "chrome" and for
			// "brave" alike.
			foreach (string processName in new[] { "chrome", "brave" })
			{
				DocumentInfo document = PluginTests.GetDocument(processName);
				// The group name is the URL's host, while the document name keeps the whole URL,
				// query included.
				Assert.Equal("example.com", document.DocumentGroupName);
				Assert.Equal("https://example.com/a?b=1", document.DocumentName);
				Assert.Equal("Page", document.Title);
				Assert.Equal(DocumentTypes.WebSite, document.DocumentType);
			}
		}

		[Fact]
		public void Status_PrivateFromMessageElsePublic()
		{
			PluginTests.Send(3724, new BrowserMessage { ProcessName = "chrome", Url = "https://example.com/", IsPrivate = true });
			Assert.Equal(ApplicationStatus.Private, PluginTests.GetStatus("chrome"));
			// Privacy reported for chrome also applies to brave, and a name with no message gives
			// Public, not null.
			Assert.Equal(ApplicationStatus.Private, PluginTests.GetStatus("brave"));
			Assert.Equal(ApplicationStatus.Public, PluginTests.GetStatus("notepad"));
		}

		[Fact]
		public void Server_StartsOnNextPortWhenTaken()
		{
			// The registrator's server already holds 3724, so this second server must bind 3725,
			// which is where the message goes.
			new DocumentSocketServer();
			PluginTests.Send(3725, new BrowserMessage { ProcessName = "vivaldi", Url = "https://example.com/" });
		}

		[Fact]
		public void Document_NoneWithoutUrlOrWhenStale()
		{
			PluginTests.Send(3724, new BrowserMessage { ProcessName = "firefox", Title = "Page" });
			// The message is still cached, since Send asserts a container, but without a URL it
			// yields no document.
			Assert.Null(PluginTests.GetDocument("firefox"));
			BrowserMessageContainer container = PluginTests.Send(3724, new BrowserMessage { ProcessName = "edge", Url = "https://example.com/", IsPrivate = true });
			// Moves the private timestamp eleven minutes back, which makes the container stale.
			// After that, no document is returned and the status falls back to Public despite
			// IsPrivate.
			typeof(BrowserMessageContainer).GetField("_timestamp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(container, DateTime.Now.AddMinutes(-11.0));
			Assert.Null(PluginTests.GetDocument("edge"));
			Assert.Equal(ApplicationStatus.Public, PluginTests.GetStatus("edge"));
		}
	}
}
