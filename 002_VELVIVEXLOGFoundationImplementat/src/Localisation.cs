using VELVIVEX.LOG.Foundation.Private;

namespace VELVIVEX.LOG.Foundation.Implementation
{
	/// <summary>
	/// Makes the localisation caches and keys of Localisations.
	/// </summary>
	public class Localisation : Localisations
	{
		protected override ILocalisationCache NewILocalisationCacheImpl()
		{
			return new LocalisationCache();
		}

		protected override ILocalisationKey NewILocalisationKeyImpl(string[] keys)
		{
			return new LocalisationKey(keys);
		}
	}

	public class LocalisationCache : ILocalisationCache
	{
	}

	/// <summary>
	/// A key made of its parts, kept as given.
	/// </summary>
	public class LocalisationKey : ILocalisationKey
	{
		public readonly string[] Keys;

		public LocalisationKey(string[] keys)
		{
			Keys = keys;
		}
	}

	/// <summary>
	/// Makes the queue servers of QueueServers.
	/// </summary>
	public class QueueServerServices : QueueServers
	{
		protected override IQueueServer NewIQueueServerImpl()
		{
			return new QueueServer();
		}
	}

	public class QueueServer : IQueueServer
	{
	}
}
