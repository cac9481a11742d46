using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;

namespace VELVIVEX.LOG.Foundation.Private
{
	#region ResourceSource
	/// <summary>
	/// A representation of a source of resources. Used to cache all resource DLLs and the like.
	/// </summary>
	public class ResourceSource
	{
		/// <summary>
		/// The name of the assembly, including resources.
		/// </summary>
		public string name;

		/// <summary>
		/// A reference to the actual assembly.
		/// </summary>
		public Assembly assemblyUsed;
	}
	#endregion



	#region ResourceEntry
	/// <summary>
	/// A representation of a single resource. Holds all the information associated with a particular piece of resource data.
	/// </summary>
	public class ResourceEntry
	{
		/// <summary>
		/// The name of the resource.
		/// </summary>
		public string ResName;

		/// <summary>
		/// The value of the resource.
		/// </summary>
		public object ResValue;

		/// <summary>
		/// The type of the resource.
		/// </summary>
		public ResTypeEnum ResType;

		/// <summary>
		/// The language as a string.
		/// </summary>
		public string Language;
	}
	#endregion

	#region ResourceList
	/// <summary>
	/// A list of resources created by a particular resource client. This is what the resource handle
	/// points to.
	/// </summary>
	public class ResourceList
	{
		/// <summary>
		/// The name of the resource list.
		/// </summary>
		private string _listName;

		/// <summary>
		/// The current working directory.
		/// </summary>
		private string currentPath;

		/// <summary>
		/// This contains all the resources of the class.
		/// </summary>
		private ArrayList resList;
		
		/// <summary>
		/// Contains only the overrides.
		/// </summary>
		private ArrayList resOverrideList;

		/// <summary>
		/// A handle back to the resource manager.
		/// </summary>
		private ResManager resServer;

		/// <summary>
		/// A holder for all the resource sources. Is not stored between executions.
		/// </summary>
		private ArrayList resSourceList;
		

		/// <summary>The name of the resource list.</summary>
		/// <value>The name of the resource list.</value>
		public string listName
		{
			get
			{
				return _listName;
			}
		}


		/// <summary>
		/// Constructs a new resource list.
		/// </summary>
		/// 
		/// <param name="i_resServer">The server that can allow access back.</param>
		/// <param name="i_name">The name of the resource list being created.</param>
		/// <param name="i_path">The working path of the resources being accessed.</param>
		public ResourceList(ResManager i_resServer, string i_name, string i_path)
		{
			_listName = i_name;
			currentPath = i_path;
			resList = new ArrayList();
			resOverrideList = new ArrayList();
			resSourceList = new ArrayList();
			resServer = i_resServer;
		}

		/// <summary>
		/// Closes all the sources that were created in this list.
		/// </summary>
		public void CloseSources()
		{
			// Only the cache is dropped. Assemblies loaded into the AppDomain cannot be unloaded
			// and stay in memory.
			resSourceList.Clear();
		}


        /// <summary>
        /// Clears out all resources. The sources are held until client destruction.
        /// </summary>
        public void ClearEntries()
		{
			// The override list is not cleared, so override entries survive ClearEntries.
			resList.Clear();
		}


		/// <summary>
		/// Returns the number of resources in this list.
		/// </summary>
		public int GetResEntryCount()
		{
			return resList.Count;
		}


		/// <summary>
		/// Loads the next resource entry onto the end of the list.
		/// </summary>
		/// <param name="toAdd">The resource entry to add.</param>
		public void AddResEntry(ResourceEntry toAdd)
		{
			//Check if it's already there
			if (Contains(toAdd.ResName, toAdd.Language))
				throw new Exception("Resource already added! (duplicate)");

			//Add it
			resList.Add(toAdd);
		}


		/// <summary>
		/// Add a whole list of entries at once.
		/// </summary>
		/// <param name="toAdd">The list to add.</param>
		public void AddResEntries(ArrayList toAdd)
		{
			foreach(ResourceEntry entry in toAdd)
			{
				AddResEntry(entry);
			}
		}


		/// <summary>
		/// Add an entire list of override data at once.
		/// </summary>
		/// <param name="toAdd">The list to add.</param>
		public void AddOverrideEntries(ArrayList toAdd)
		{
			foreach(ResourceEntry entry in toAdd)
			{
				AddOverrideEntry(entry);
			}
		}


		/// <summary>
		/// Add an override resource onto the end of the list.
		/// </summary>
		/// <param name="toAdd">The resource entry to add.</param>
		public void AddOverrideEntry(ResourceEntry toAdd)
		{
			// Overrides take no duplicate check, so the same entry may appear more than once.
			resOverrideList.Add(toAdd);
		}


		/// <summary>
		/// Wrapper for Contains.
		/// </summary>
		/// <param name="toCheck">The string to check.</param>
		/// <param name="langToCheck">The language to check.</param>
		/// <returns>A boolean.</returns>
		public bool Contains(string toCheck, string langToCheck)
		{
			//First, check the overrides
			foreach(ResourceEntry entry in resOverrideList)
			{
				if (entry.ResName == toCheck && entry.Language == langToCheck) 
					return true;
			}

			//Check the regular list
			foreach(ResourceEntry entry in resList)
			{
				if (entry.ResName == toCheck && entry.Language == langToCheck) 
					return true;
			}

			return false;
		}


		/// <summary>
		/// Gets a resource source from the list.
		/// </summary>
		/// <param name="sourceName">The name of the source to look for.</param>
		/// <returns>The resource source if found, null otherwise.</returns>
		public ResourceSource GetSource(string sourceName)
		{
			foreach(ResourceSource source in resSourceList)
			{
				if (source.name == sourceName)
					return source;
			}

			return null;
		}


		/// <summary>
		/// Adds a new resource source into the list.
		/// </summary>
		/// <param name="toAdd">The item to add.</param>
		public void AddSource(ResourceSource toAdd)
		{
			foreach (ResourceSource source in resSourceList)
			{
				// Sources are unique by name. A second source with the same name is silently
				// ignored, and the first one is kept.
				if (source.name == toAdd.name)
					return;
			}

			resSourceList.Add(toAdd);
		}


		/// <summary>
		/// Returns the actual object instance of the given resource name.
		/// </summary>
		/// <param name="resName">The name of the resource to get.</param>
		/// <param name="Branding">Whether or not branding should be considered.</param>
		/// <returns>Null if not found, or an actual object instance otherwise.</returns>
		public object GetObject(string resName, bool Branding)
		{
			//Setup the working resource holder
			ResourceEntry toReturn = null;

			//If we want to do branding, first check for overridden items
			if (Branding)
			{
				foreach (ResourceEntry entry in resOverrideList)
				{
					// Names are compared without regard to case. A match in the current culture
					// wins at once, while a match in the default culture is kept but the search
					// continues. If the two cultures are equal, the first branch wins.
					if (entry.ResName.ToUpper (CultureInfo.InvariantCulture) == resName.ToUpper (CultureInfo.InvariantCulture) 
						&& entry.Language == resServer.currentCulture.ToString())
					{
						toReturn = entry;
						break;
					}
					else if (entry.ResName.ToUpper (CultureInfo.InvariantCulture) == resName.ToUpper (CultureInfo.InvariantCulture) 
						&& entry.Language == resServer.defaultCulture.ToString())
						toReturn = entry;
				}
			}

			//Now, search for our object only in the regular resources
			if (toReturn == null)
			{
				foreach (ResourceEntry entry in resList)
				{
					if (entry.ResName.ToUpper (CultureInfo.InvariantCulture) == resName.ToUpper (CultureInfo.InvariantCulture) 
						&& entry.Language == resServer.currentCulture.ToString())
					{
						toReturn = entry;
						break;
					}
					else if (entry.ResName.ToUpper (CultureInfo.InvariantCulture) == resName.ToUpper (CultureInfo.InvariantCulture) 
						&& entry.Language == resServer.defaultCulture.ToString())
						toReturn = entry;
				}
			}

			//Return null if not found
			if (toReturn == null)
				return null;
			
			//Process it based on the type of it
			switch(toReturn.ResType)
			{
				case ResTypeEnum.ASSEM_REF_STREAM:
				{
					//Load the item
					return resServer.LoadStreamFromAssembly(this.listName, toReturn.ResName, (string)toReturn.ResValue);
				}

				// A failed load returns null here, but the handle turns that null into a not-found
				// exception.
				case ResTypeEnum.ASSEM_REF:
				{
					//Load the item
					return resServer.LoadFromAssembly(this.listName, toReturn.ResName, (string)toReturn.ResValue);
				}

				case ResTypeEnum.FILE_REF:
				{
					//Load the item
					return resServer.LoadFromFile((string)toReturn.ResValue);
				}

				case ResTypeEnum.REAL_OBJ:
				{
					//Load the item
					return toReturn.ResValue;
				}

				default:
					return null;
			}
		}
	}
	#endregion
}
