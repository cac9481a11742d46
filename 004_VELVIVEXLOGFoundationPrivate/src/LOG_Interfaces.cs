namespace VELVIVEX.LOG.Foundation.Private
{
	/// <summary>
	/// A localisation cache, made by Localisations.NewILocalisationCache.
	/// </summary>
	public interface ILocalisationCache
	{
	}

	/// <summary>
	/// A localisation key, made from its parts by Localisations.NewILocalisationKey.
	/// </summary>
	public interface ILocalisationKey
	{
	}

	/// <summary>
	/// A queue server, made by QueueServers.NewIQueueServer.
	/// </summary>
	public interface IQueueServer
	{
	}
}
