#pragma warning disable 472

namespace VELVIVEX.LOG.Foundation.Private
{
	/// <summary>
	/// Abstraction of the Queue Server component in LOG.Foundation
	/// </summary>
	/// <remarks>
	/// Defines the Domain API for the IQueueServer classes.
	/// </remarks>
	/// <seealso cref="IQueueServer"/>
	public abstract class QueueServers : Services
	{
		#region Abstract Methods

		/// <summary>
		/// Factory Method to create a new IQueueServer instance.
		/// </summary>
		/// <returns>A valid IQueueServer instance.</returns>
		/// <remarks>
		/// This factory method builds a new IQueueServer instance. 
		/// </remarks>
		/// <seealso cref="IQueueServer"/>
		protected abstract IQueueServer NewIQueueServerImpl();

		#endregion

		#region constructor

		/// <summary>
		/// Used to load the underlying domain-specific services classes.
		/// </summary>
		static QueueServers()
		{
			// Load queueserver implementation domain services
			queueserverDomainServices = LoadAssembly("LOG.Foundation.Implementation", ".dll", "VELVIVEX.LOG.Foundation.Implementation.QueueServerServices", true) as QueueServers;
		}

		#endregion

		#region API Interface

		/// <summary>
		/// Factory Method to create a new IQueueSever instance.
		/// </summary>
		/// <returns>A valid IQueueServer instance.</returns>
		/// <remarks>
		/// This factory method builds a new IQueueServer instance.
		/// </remarks>
		/// <seealso cref="IQueueServer"/>
		public static IQueueServer NewIQueueServer()
		{
			// Ensure domain services can be accessed
			CheckServices(queueserverDomainServices);

			// This returns a new instance on every call. The concrete type comes from the
			// implementation assembly loaded in the static constructor.
			return (queueserverDomainServices as QueueServers).NewIQueueServerImpl();
		}

		#endregion
	}
}
