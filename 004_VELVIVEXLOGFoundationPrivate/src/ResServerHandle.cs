using System;

namespace VELVIVEX.LOG.Foundation.Private
{
	#region ResServerHandle
	/// <summary>
	/// A handle to a resource. Attaches to a resource list, which is provided by the resource server.
	/// </summary>
	/// <remarks>
	/// Any consumer wishing Resource Management should use this class to 'get a handle' on a set
	/// of resources.
	/// </remarks>
	public class ResServerHandle
	{
		/// <summary>
		/// Needed if we need to request more items.
		/// </summary>
		private ResManager owner;

		/// <summary>
		/// Holds a list of the resources the handle access.
		/// </summary>
		private ResourceList resList;

		/// <summary>
		/// The name of the resource list being handled.
		/// </summary>
		private string _name;

		/// <summary>The name of the resource list being handled.</summary>
		/// <value>Reads/Writes the name of the resource list being handled.</value>
		public string name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// Sets up this resource handle.
		/// </summary>
		public ResServerHandle(string i_name, ResManager i_owner, ResourceList i_list)
		{
			owner = i_owner;
			resList = i_list;
			name = i_name;
		}

		/// <summary>
		/// Attaches a handle to this handle, effectivly making this handle that one.
		/// </summary>
		/// <param name="toAttach">The handle to attach as this one.</param>
		public void TakeHandle(ResServerHandle toAttach)
		{
			try
			{
				// The list, owner and name move across, so GetObject looks up the attached list.
				resList = toAttach.resList;
				owner = toAttach.owner;
				name = toAttach.name;
				// The source handle is emptied, so any later GetObject call through it throws.
				toAttach.resList = null;
				toAttach.name = null;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e);
			}
		}


		/********************************************/


		/// <summary>
		/// Attempts to retrieve a resource from the resource instance. Will call for an override pass
		/// if the resource is not internal.
		/// </summary>
		/// <param name="objName">The name of the resource being requested.</param>
		/// <returns>An actual object instance that has been filled with the requested resource, and returned.</returns>
		public object GetObject(string objName)
		{
			try
			{
				return GetObject(objName, true);
			}

			catch (Exception e)
			{
				LogMessages.Exception(e);
				return null;
			}
		}


		/********************************************/


		/// <summary>
		/// Attempts to retrieve a resource from the resource instance. Will only return internal
		/// resources that are not overrides.
		/// </summary>
		/// <param name="objName">The name of the resource being requested.</param>
		/// <returns>An actual object instance that has been filled with the requested resource, and returned.</returns>
		public object GetObjectNoOverride(string objName)
		{
			try
			{
				return GetObject(objName, false);
			}

			catch (Exception e)
			{
				LogMessages.Exception(e);
				return null;
			}
		}


		/********************************************/


		/// <summary>
		/// Attempts to retrieve a resource from the resource instance. Will call for an override pass.
		/// Will throw an exception if the resource requested could not be found.
		/// </summary>
		/// <param name="objName">The name of the resource being requested.</param>
		/// <param name="Branding">A boolean indicating if branding should be performed or not.</param>
		/// <returns>An actual object instance that has been filled with the requested resource, and returned.</returns>
		private object GetObject(string objName, bool Branding)
		{
			//Get the object
			object ret = null;
					
			//Get the correct resource list
			ResourceList toLook = owner.GetResourceList(this.name);
			
			//If the list is valid, look for the object
			if (toLook != null)
				ret = toLook.GetObject(objName, Branding);

			//Otherwise, throw an exception
			if (ret == null)
			{
				string error = "Specified resource name not found: " + objName;
				LogMessages.LogError(error);
				// A missing resource is reported as an ArgumentException. The public wrappers
				// catch it and return null.
				throw new ArgumentException(error);
			}

			//Otherwise, return the object
			return ret;
		}
	}
	#endregion
}
