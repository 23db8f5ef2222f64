// Stand-in for the Segment analytics client: Segment's service can't be had here, so each call is written to the client's Logger.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Segment.Model;

namespace Segment
{
	/// <summary>
	/// Receives one line for each call the client gets.
	/// </summary>
	public delegate void LogDelegate(string message);

	public interface IClient
	{
		void Initialize(string apiKey, object config);

		Task Identify(string userId, IDictionary<string, object> traits, Options options);

		Task Alias(string previousId, string userId, Options options);

		Task Screen(string userId, string name, string category, IDictionary<string, object> properties, Options options);

		Task Track(string userId, string eventName, IDictionary<string, object> properties, Options options);
	}

	/// <summary>
	/// A client that writes each call (kind, user or anonymous id, name, properties) through its Logger.
	/// </summary>
	public class Client : IClient
	{
		public LogDelegate Logger { get; set; }

		public void Initialize(string apiKey, object config)
		{
			Logger?.Invoke($"Initialize {apiKey}");
		}

		public Task Identify(string userId, IDictionary<string, object> traits, Options options)
		{
			return Write("Identify", userId, options, null, traits);
		}

		public Task Alias(string previousId, string userId, Options options)
		{
			return Write("Alias", userId, options, previousId, null);
		}

		public Task Screen(string userId, string name, string category, IDictionary<string, object> properties, Options options)
		{
			return Write("Screen", userId, options, name, properties);
		}

		public Task Track(string userId, string eventName, IDictionary<string, object> properties, Options options)
		{
			return Write("Track", userId, options, eventName, properties);
		}

		private Task Write(string kind, string userId, Options options, string name, IDictionary<string, object> properties)
		{
			var id = string.IsNullOrEmpty(userId) ? $"anonymousId={options?.AnonymousId}" : $"userId={userId}";
			var props = properties == null ? "" : " {" + string.Join(", ", properties.Select(p => $"{p.Key}: {p.Value}")) + "}";
			Logger?.Invoke($"{kind} {id} {name}{props}");
			return Task.CompletedTask;
		}
	}
}

namespace Segment.Model
{
	public class Options
	{
		public string AnonymousId { get; set; }
	}
}
