// Stand-in for the host's assemblies, which can't be had here: only the members that the plug-in calls.
using System;
using System.Collections.Generic;

namespace Finkit.ManicTime.Shared.Logging
{
	public static class ApplicationLog
	{
		public static void WriteError(Exception ex)
		{
			Console.Error.WriteLine(ex);
		}

		public static void WriteInfo(string message, params object[] args)
		{
			Console.WriteLine(message, args);
		}
	}
}

namespace Finkit.ManicTime.Shared.DocumentTracking
{
	public enum DocumentTypes
	{
		WebSite
	}
}

namespace Finkit.ManicTime.Shared.Helpers
{
	public static class DictionaryExtensions
	{
		public static TValue GetValueOrDefault<TKey, TValue>(IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
		{
			return CollectionExtensions.GetValueOrDefault(dictionary, key);
		}
	}

	public static class UrlHelper
	{
		public static Uri ExtractUrl(string url)
		{
			return new Uri(url, UriKind.Absolute);
		}
	}
}

namespace Finkit.ManicTime.Shared.Plugins
{
	[AttributeUsage(AttributeTargets.Class)]
	public class PluginAttribute : Attribute
	{
	}

	public interface IServiceRegistry
	{
		void RegisterInstance<T>(T instance);
	}

	// The host's part: keeps each instance under its type.
	public class ServiceRegistry : IServiceRegistry
	{
		private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

		public void RegisterInstance<T>(T instance)
		{
			this._instances[typeof(T)] = instance;
		}

		public T Resolve<T>()
		{
			return (T)this._instances[typeof(T)];
		}
	}
}

namespace ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking
{
	using Finkit.ManicTime.Shared.DocumentTracking;

	public enum ApplicationStatus
	{
		Public,
		Private
	}

	public class ApplicationInfo
	{
		public string ProcessName { get; set; }
	}

	public class ActiveProcess
	{
		public string ProcessName { get; set; }
	}

	public class DocumentInfo
	{
		public string DocumentGroupName { get; set; }

		public string DocumentName { get; set; }

		public DocumentTypes DocumentType { get; set; }

		public string Title { get; set; }
	}

	public interface IDocumentRetreiver
	{
		DocumentInfo GetDocument(ApplicationInfo application);
	}

	public interface IApplicationStatusProvider
	{
		ApplicationStatus? GetApplicationStatus(ActiveProcess process, IntPtr windowHandle);
	}
}
