using Finkit.ManicTime.Shared.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Timers;
using Finkit.ManicTime.Shared.DocumentTracking;
using Finkit.ManicTime.Shared.Helpers;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Plugins.Socket
{
	public class DocumentSocketServer
	{
		public static Dictionary<string, string> _mapProcessNames = new Dictionary<string, string>
		{
			{
				"brave",
				"chrome"
			}
		};

		public static ConcurrentDictionary<string, BrowserMessageContainer> DocumentCache { get; private set; }

		private int _socketPort;

		private WebSocketServer _ws;

		public DocumentSocketServer()
		{
			this._socketPort = 3724;
			DocumentSocketServer.DocumentCache = new ConcurrentDictionary<string, BrowserMessageContainer>();
			this._StartServer();
			Timer timer = new Timer
			{
				AutoReset = true,
				Interval = 5000.0
			};
			timer.Elapsed += this._StartServer;
			timer.Start();
		}

		public static DocumentInfo GetDocument(string processName)
		{
			string cacheKey = DictionaryExtensions.GetValueOrDefault(DocumentSocketServer._mapProcessNames, processName.ToLower());
			if (cacheKey == null)
			{
				cacheKey = processName.ToLower();
			}
			BrowserMessageContainer browserMessageContainer = DictionaryExtensions.GetValueOrDefault(DocumentSocketServer.DocumentCache, cacheKey);
			if (browserMessageContainer != null && browserMessageContainer.BrowserMessage.Url != null && browserMessageContainer.IsValid)
			{
				Uri uri = UrlHelper.ExtractUrl(browserMessageContainer.BrowserMessage.Url);
				return new DocumentInfo
				{
					DocumentGroupName = uri.Host,
					DocumentName = uri.ToString(),
					DocumentType = DocumentTypes.WebSite,
					Title = browserMessageContainer.BrowserMessage.Title
				};
			}
			return null;
		}

		public static bool IsPrivate(string processName)
		{
			string cacheKey = DictionaryExtensions.GetValueOrDefault(DocumentSocketServer._mapProcessNames, processName.ToLower()) ?? processName.ToLower();
			BrowserMessageContainer browserMessageContainer = DictionaryExtensions.GetValueOrDefault(DocumentSocketServer.DocumentCache, cacheKey);
			if (browserMessageContainer == null || !browserMessageContainer.IsValid)
			{
				return false;
			}
			return browserMessageContainer.BrowserMessage.IsPrivate == true;
		}

		private void _StartServer(object sender, ElapsedEventArgs e)
		{
			this._StartServer();
		}

		private void _StartServer()
		{
			if (this._ws != null)
			{
				return;
			}
			for (int i = 0; i < 3; i++)
			{
				try
				{
					this._ws = new WebSocketServer("ws://localhost:" + (this._socketPort + i));
					this._ws.Log.Level = LogLevel.Fatal;
					this._ws.Log.Output = delegate(LogData logData, string str)
					{
						ApplicationLog.WriteError(new Exception(logData.ToString()));
					};
					this._ws.Start();
					ApplicationLog.WriteInfo("Socket started on port " + (this._socketPort + i));
					this._ws.AddWebSocketService<DocumentExtension>("/document");
					break;
				}
				catch (Exception ex)
				{
					ApplicationLog.WriteError(ex);
					this._ws = null;
				}
			}
		}
	}
}
