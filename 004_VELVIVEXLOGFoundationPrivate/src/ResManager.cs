using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using System.Threading;

namespace VELVIVEX.LOG.Foundation.Private
{
	#region ResManager
	/// <summary>
	/// The powerhouse of the entire Resource handling domain. This class actually goes through the
	/// steps of creating handles and attempting to find resources in the system, returning them if found.
	/// </summary>
	[Serializable]
	public class ResManager
	{
		/// <summary>
		/// A holder for all the resource lists.
		/// </summary>
		private ArrayList resList;
		
		/// <summary>
		/// A holder for all currently in use resource servers.
		/// </summary>
		private ArrayList resHandleList;

		/// <summary>
		/// The current branding set
		/// </summary>
		private string _currentBrand;

		/// <summary>
		/// The current brand set
		/// </summary>
		public string currentBrand
		{
			get
			{
				return _currentBrand;
			}
			set
			{
				_currentBrand = value;
			}
		}

		/// <summary>
		/// The current culture set.
		/// </summary>
		public CultureInfo currentCulture
		{
			get
			{
				// The culture belongs to the calling thread, not to this manager, so callers on
				// different threads can see different cultures.
				return Thread.CurrentThread.CurrentUICulture;
			}
			set
			{
				// Changing the culture rebuilds every registered handle, so entries loaded for the
				// old culture are replaced.
				Thread.CurrentThread.CurrentUICulture = value;
				RefreshHandles();
			}
		}

		/// <summary>
		/// The culture considered default.
		/// </summary>
		private CultureInfo _defaultCulture;

		/// <summary>A culture value used to choose a resource if the current one is not available.</summary>
		public CultureInfo defaultCulture
		{
			get
			{
				return _defaultCulture;
			}
			set
			{
				_defaultCulture = value;
			}
		}

		/// <summary>
		/// Constructs a new resource manager object. You should never have to do this yourself.
		/// </summary>
		public ResManager()
		{
			try
			{
				//Initialize the instance of the resource server. Create the handle list and res file list.
				//Also set the default culture
				resList       = new ArrayList();
				resHandleList = new ArrayList();
				// The default culture is captured once, at construction. Later culture changes do
				// not move it.
				_defaultCulture = Thread.CurrentThread.CurrentUICulture;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e);
			}
		}

		/// <summary>
		/// Allocates a new server handle and begins to parse for the given name.
		/// </summary>
		/// <param name="name">The name of the file to attempt to parse for.</param>
		/// <returns>A new handle or null on failure.</returns>
		public ResServerHandle GetHandle(string name)
		{
			try
			{
				// The path passed in is stored by the list, but none of the loading shown here
				// reads it.
				ResourceList list = new ResourceList(this, name, "c:\\");
				ResServerHandle handle = new ResServerHandle(name, this, list);

				bool added = false;

				// Assembly resources are tried first, then the overrides and the brand are always
				// loaded on top of them.
				added = LoadAssemblyResources(name, list);
				added |= LoadBranding(name, list);
	
				// The list and handle are registered only when something was found, as the caller
				// gets null otherwise and could not destroy them.
				if (added == true)
				{
					resList.Add(list);
					resHandleList.Add(handle);
					return handle;
				}
				else return null;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e);
				return null;
			}
		}

		/// <summary>
		/// Attempts to kill off a handle.
		/// </summary>
		/// <param name="toKill">The handle to kill off.</param>
		public void DestroyHandle(ResServerHandle toKill)
		{
			try
			{
				foreach(ResourceList list in resList)
				{
					// Lists are matched by name, and only the first list with that name is
					// removed. The break is needed because removing an item during foreach would
					// make the enumerator throw.
					if (list.listName == toKill.name)
					{
						list.CloseSources();
						list.ClearEntries();
						resList.Remove(list);
						break;
					}
				}

				// The handle is no longer refreshed when the culture changes.
				resHandleList.Remove(toKill);
			}
			catch (Exception e)
			{
				LogMessages.Exception(e);
			}
		}


		/********************************************/


		/// <summary>
		/// Cycles through all the registered resource server handles and updates the items stored
		/// within them based on the current culture.
		/// </summary>
		private void RefreshHandles()
		{
			// Setup a temporary array list.
			ArrayList templist = new ArrayList();

			// Add the items to the temporary array list.
			foreach(ResServerHandle handle in resHandleList.ToArray())
			{
				templist.Add(handle);
				// DestroyHandle removes the handle from the handle list too, so the loop runs over
				// a copy and the handles are collected here.
				DestroyHandle(handle);
			}

			resHandleList.Clear();

			// Go through and remove them from the temporary array list and refresh the individual
			// resource server handles.
			foreach(ResServerHandle handle in templist)
			{
				// Each old handle takes over the contents of a freshly built handle. Callers keep
				// their existing references, which now see the resources for the new culture.
				ResServerHandle copyHandle = GetHandle(handle.name);
				handle.TakeHandle(copyHandle);
				// GetHandle registered the new copy itself, so the copy is removed and the
				// original handle is registered in its place.
				resHandleList.Remove(copyHandle);
				resHandleList.Add(handle);
			}
		}	


		/********************************************/


		/// <summary>
		/// Top-level call into the loader mechanisms when accessing resources from an assembly. Used if
		/// the caller wants to retrieve a valid object instance.
		/// </summary>
		/// <param name="clientName">The name of the resource client being used.</param>
		/// <param name="resourceName">The name of the resource being found and returned.</param>
		/// <param name="resourcePath">The path within the assembly for the resource.</param>
		/// <param name="realObject">If true, then tries to return an active object handle based on the resource.
		/// Otherwise, returns a stream.</param>
		/// <returns>Either a valid object handle or a stream handle [System.IO.Stream].</returns>
		private object LoadFromAssembly(string clientName, string resourceName, string resourcePath, bool realObject)
		{
			ResourceList list = GetResourceList(clientName);
			ResourceSource source;

			// resourcePath has the form assemblyFile\resourceName. The part before the last
			// backslash is the assembly name. With no backslash present, Substring throws, and the
			// public wrappers catch and log that.
			string assemName = resourcePath.Substring(0, resourcePath.LastIndexOf("\\"));	

			//Find the assembly to use
			source = list.GetSource(assemName);
				
			//Create the assembly and add it to the list, if not found
			if (source == null)
			{
				source = new ResourceSource();
				source.name = assemName;
				// The assembly is loaded by the file name without its last extension, as in
				// LoadAssemblyResource. Assembly.Load throws rather than returning null when the
				// load fails, and that exception is caught by the public wrappers.
				source.assemblyUsed = Assembly.Load(assemName.Substring(0, assemName.LastIndexOf(".")));

				if (source.assemblyUsed == null) return null;
				
				list.AddSource(source);
			}

			// This takes the part after the last backslash. For example, "Res.dll\logo.png" gives
			// "logo.png".
			string rName = resourcePath.Substring((resourcePath.LastIndexOf("\\") + 1), (resourcePath.Length - resourcePath.LastIndexOf("\\") - 1));		

			//Create a stream from the resource
			Stream str = source.assemblyUsed.GetManifestResourceStream(rName);

			//If we need an actual resource, build it from the stream
			if (realObject)
				return LoadFromStream(rName, str);

			//Otherwise, we just need the stream, so return that
			return str;
		}


		/********************************************/


		/// <summary>
		/// Loads an individual assembly resource.
		/// </summary>
		/// 
		/// <param name="fileName">The file to load.</param>
		/// <param name="lang">The specific language to load for.</param>
		/// <param name="toFill">The array list being filled with new resource entries.</param>
		/// 
		/// <returns>The new resource source created or null.</returns>
		private ResourceSource LoadAssemblyResource(string fileName, string lang, ArrayList toFill)
		{
			//Check if the assembly name is valid - needs to be a dll
			if (!File.Exists(fileName)) 
			{
				// This is checked against the file system relative to the current directory, while
				// Assembly.Load below resolves by name.
				return null;
			}

			ResourceSource loader = new ResourceSource();
			loader.name = fileName;
			string newFile;

			try
			{
				// The file name without its last extension is used as the assembly name. For
				// example, "App.resources.dll" gives "App.resources".
				newFile = fileName.Substring(0, fileName.LastIndexOf("."));
				loader.assemblyUsed = Assembly.Load(newFile);
			}
			catch(Exception ex)
			{
				LogMessages.Exception(ex);
				loader.assemblyUsed = null;
			}

			if (loader.assemblyUsed == null)
			{
				return null;
			}

			string[] resNames = loader.assemblyUsed.GetManifestResourceNames();

			foreach(string name in resNames)
			{
				// This is the extension after the last dot. With no dot present, loci is 0 and the
				// whole name is treated as the extension.
				int loci  = name.LastIndexOf(".")+1;
				int count = (name.Length - loci);

				if (name.Substring(loci, count).ToUpper(CultureInfo.InvariantCulture) == "XML")
				{
					// An embedded XML manifest is parsed for its entries instead of being stored
					// as a single entry.
					ProcessXMLResourceFile(loader.assemblyUsed.GetManifestResourceStream(name), lang, toFill);
				}
				else if (name.Substring(loci, count).ToUpper(CultureInfo.InvariantCulture) == "TGA"
					|| name.Substring(loci, count).ToUpper(CultureInfo.InvariantCulture) == "X"
					|| name.Substring(loci, count).ToUpper(CultureInfo.InvariantCulture) == "VSH"
					|| name.Substring(loci, count).ToUpper(CultureInfo.InvariantCulture) == "XGL"
					)
				{
					ResourceEntry entry = new ResourceEntry();
					// The entry name is the manifest name without its extension. With no dot
					// present, LastIndexOf returns -1 and Substring throws, which is caught in
					// GetHandle.
					entry.ResName = name.Substring(0, name.ToUpper(CultureInfo.InvariantCulture).LastIndexOf("."));
					// These binary formats are served as raw streams, because LoadFromStream only
					// builds bitmaps and icons.
					entry.ResType = ResTypeEnum.ASSEM_REF_STREAM; 
					// The value is stored as file\manifestName. LoadFromAssembly later splits it
					// at the last backslash.
					entry.ResValue = fileName + "\\" + name;
					entry.Language = lang;
					toFill.Add(entry);
				}
				else
				{
					ResourceEntry entry = new ResourceEntry();
					entry.ResName = name.Substring(0, name.ToUpper(CultureInfo.InvariantCulture).LastIndexOf("."));
					entry.ResType = ResTypeEnum.ASSEM_REF; 
					entry.ResValue = fileName + "\\" + name;
					entry.Language = lang;
					toFill.Add(entry);
				}
			}

			return loader;
		}


		/********************************************/


		/// <summary>
		/// Wrapper for the actual loading mechanism called by LoadAssemblyResources. Uses the
		/// list passed to preload and process resources, saving the loaded resources in the holder.
		/// </summary>
		/// 
		/// <param name="fileName">The file being loaded.</param>
		/// <param name="lang">The culture to load for.</param>
		/// <param name="toFill">The list to add the items to.</param>
		/// 
		/// <returns>True if good, false otherwise.</returns>
		private bool LoadAssemblyResource(string fileName, string lang, ResourceList toFill)
		{
			//Process the file into the arraylist
			ArrayList list = new ArrayList();
			// Entries are gathered into a temporary list first. A failed load therefore adds
			// nothing to the target list.
			ResourceSource source = LoadAssemblyResource(fileName, lang, list);

			//If we're good...
			if (source != null)
			{
				//Save the source into the list
				toFill.AddSource(source);

				//Save the items in the list to the source, keeping a name that an earlier file
				//already gave for the same culture
				foreach (ResourceEntry entry in list.ToArray())
					if (toFill.Contains(entry.ResName, entry.Language)) list.Remove(entry);
				toFill.AddResEntries(list);

				//And award a WIN!
				return true;
			}

			//Otherwise, fail...
			else
				return false;
		}


		/********************************************/


		/// <summary>
		/// Looks first for a culture specific .resources.dll file with the given name, loaded for the
		/// current culture, then for the bare version of it, loaded for the default culture.
		/// </summary>
		/// <param name="name">The name of the file to look for.</param>
		/// <param name="toFill">The list to add found resources to.</param>
		/// <returns>A boolean indicating whether or not any additions were made to the list.</returns>
		private bool LoadAssemblyResources(string name, ResourceList toFill)
		{
			// The culture-specific file is loaded first, and the default-culture file is added
			// alongside it. GetObject then prefers the entry in the current culture. When the two
			// cultures are equal, the bare file only fills the names the culture file lacks.
			bool added = false;

			//loads the current culture specific .dll file
			added = LoadAssemblyResource(name + "." + currentCulture.ToString() + ".resources.dll", currentCulture.ToString(), toFill);

			//loads the default bare .dll file
			added |= LoadAssemblyResource(name + ".resources.dll", defaultCulture.ToString(), toFill);

			return added;
		}


		/********************************************/


		/// <summary>
		/// Loads the branding resources from the specified XML and DLL on disk.
		/// </summary>
		/// 
		/// <param name="name">The top-level name to load. Generally the assembly name.</param>
		/// <param name="toFill">The list to insert the resources into.</param>
		/// 
		/// <returns>A boolean indicating success.</returns>
		private bool LoadBranding(string name, ResourceList toFill)
		{
			bool ret = false;
			ArrayList toAdd = new ArrayList();

			//Process branding overrides
			string fileName = name + ".overrides.xml";
			// The override XML file is read for the current culture. Whether or not it exists,
			// toAdd is passed on below.
			ret = ProcessXMLResourceFile(fileName, toAdd);

			//Add the extra resources
			toFill.AddOverrideEntries(toAdd);

			//Check if we need to do branding
			if (currentBrand != null && currentBrand.Length > 0)
			{
				//Load default string file
				fileName = currentBrand + ".dll";

				//Load and process
				ResourceSource source = LoadAssemblyResource(fileName, defaultCulture.ToString(), toAdd);
				
				//Check if we're good
				if (source != null)
				{
					//Add the source and resources
					toFill.AddSource(source);
					// toAdd still holds the entries added earlier, so AddOverrideEntries adds
					// those entries to the override list again. This is harmless because GetObject
					// takes the first or last match in each culture.
					toFill.AddOverrideEntries(toAdd);
					ret = true;
				}
				

				//Load string file override
				fileName = name + "." + currentBrand + "." + currentCulture.ToString() + ".resources.dll";

				//Load and process
				source = LoadAssemblyResource(fileName, currentCulture.ToString(), toAdd);
				
				//Check if we're good
				if (source != null)
				{
					//Add the source and resources
					toFill.AddSource(source);
					// toAdd again carries every entry gathered so far, so earlier overrides are
					// added once more.
					toFill.AddOverrideEntries(toAdd);
					ret = true;
				}
			}

			//Return final result
			return ret;
		}


		/********************************************/


		/// <summary>
		/// Wrapper for the bottom-level XML load loop. Processed to attempt to load the given file name
		/// properly. Generates the proprer file name based on the parameter passed in.
		/// </summary>
		/// 
		/// <param name="name">The file to load, automatically appends .resources.xml to the load.</param>
		/// <param name="toFill">The array list to fill with found resources.</param>
		/// 
		/// <returns>Whether or not the operation succeeded.</returns>
		private bool LoadXMLResources(string name, ArrayList toFill)
		{
			string fileName = name + ".resources.xml";

			return ProcessXMLResourceFile(fileName, toFill);
		}


		/********************************************/


		/// <summary>
		/// Wrapper for the real function that loads an XML File.
		/// </summary>
		/// 
		/// <param name="fileName">The file name to load.</param>
		/// <param name="toFill">The collection to add the items to.</param>
		/// 
		/// <returns>Whether or not the function succeeded.</returns>
		private bool ProcessXMLResourceFile(string fileName, ArrayList toFill)
		{
			return ProcessXMLResourceFile(fileName, currentCulture.ToString(), toFill);
		}


		/********************************************/


		/// <summary>
		/// Loads the given file name into the array list. Adds any appropriate resources that it can
		/// find. Is actually a wrapper for the xml grinding mechanisms of the application.
		/// </summary>
		/// 
		/// <param name="fileName">The given file name to load.</param>
		/// <param name="lang">The name of the specific language to load for.</param>
		/// <param name="toFill">The collection to add items to.</param>
		/// 
		/// <returns>An indiction of success or failure.</returns>
		private bool ProcessXMLResourceFile(string fileName, string lang, ArrayList toFill)
		{
			//First, determine if the file exists
			if (!File.Exists(fileName)) 
				return false;

			//Next, spin up the XmlTextReader Class
			XmlTextReader reader = new XmlTextReader(fileName);

			if (reader == null) 
				return false;

			// With no resolver set, external DTDs and entities are not fetched while the file is
			// parsed.
			reader.XmlResolver = null;

			try {
				// The first Read checks that the document is readable. A parse error at the start
				// reports false instead of throwing.
				reader.Read();
			} catch {
				reader.Close();
				return false;
			}

			try
			{
				return ProcessXMLResourceFile(reader, lang, toFill);
			}
			finally
			{
				// The reader holds the file open until it is closed.
				reader.Close();
			}
		}


		/********************************************/


		/// <summary>
		/// An overload for working with a stream.
		/// </summary>
		/// 
		/// <param name="toUse">The stream being worked on.</param>
		/// <param name="lang">The language culture being loaded.</param>
		/// <param name="toFill">The list being filled.</param>
		/// 
		/// <returns>A success indicator.</returns>
		private bool ProcessXMLResourceFile(Stream toUse, string lang, ArrayList toFill)
		{
			//Next, spin up the XmlTextReader Class
			XmlTextReader reader = new XmlTextReader(toUse);

			if (reader == null) 
				return false;

			reader.XmlResolver = null;

			try
			{
				return ProcessXMLResourceFile(reader, lang, toFill);
			}
			finally
			{
				// Closing the reader closes the stream under it too.
				reader.Close();
			}
		}


		/********************************************/


		/// <summary>
		/// The real XmlTextReader loop function. Reads the entire document, looking for data that
		/// might make usable resources.
		/// </summary>
		/// 
		/// <param name="reader">The XML Reader class being used to open the file.</param>
		/// <param name="lang">The language being loaded.</param>
		/// <param name="toFill">An array list to fill with resources.</param>
		/// 
		/// <returns>A boolean indicating success or failure.</returns>
		private bool ProcessXMLResourceFile(XmlTextReader reader, string lang, ArrayList toFill)
		{
			// currentLang starts as the language of the caller and is switched for the duration of
			// each accepted LANG element.
			string sName, sVal, currentLang = lang;

			//Loop through the XML file
			while (reader.Read()) 
			{
				//Set the likely language for the file. Check for a lang element
				if (reader.Name == "LANG")
				{
					//Check to see if we are at the start of a lang element
					if (reader.IsStartElement())
					{
						//Loop through the properties, only wanting ones with the id specified
						while (reader.MoveToNextAttribute())
						{
							if (reader.Name == "ID")
							{
								//Skip everything if we don't have the right language
								if(reader.Value != currentCulture.ToString() && reader.Value != defaultCulture.ToString())
								{
									reader.Skip();
								}

								//If we don't skip, then set
								else
									currentLang = reader.Value;
							}
						}
					}

					//Otherwise, set the current language back to the default
					else
						currentLang = lang;
				}

				//Check for a name element, then skip to endelement, then to type element
				//that will then provide the resource value.
				else if (reader.Name == "NAME")
				{
					//Get the name element text value - stored in NodeType
					reader.Read();
					sName = reader.Value;

					//Move to the text, move to the end element, then read to the next element
					reader.Read();
					reader.ReadEndElement();
					reader.Read();
					
					//Check for the type element, which gives us our resource
					if (reader.Name == "TYPE")
					{
						//Do a loop through just to see what's inside of the Type attributes.
						//Should only be one, but no sense in taking chances
						while (reader.MoveToNextAttribute())
						{
							//Is it a real object
							if (reader.Name == "STRING")
							{
								sVal = reader.Value;

								ResourceEntry newEntry = new ResourceEntry();
								newEntry.ResName = sName;
								newEntry.ResType = ResTypeEnum.REAL_OBJ;
								newEntry.ResValue = sVal;
								newEntry.Language = currentLang;

								toFill.Add(newEntry);
							}

							//Is it a reference
							else if (reader.Name == "REFERENCE")
							{
								sVal = reader.Value;

								//Make sure it isn't already in the list for this language
								bool listed = false;
								foreach (ResourceEntry entry in toFill)
									listed |= entry.ResName == sName && entry.Language == currentLang;
								if (listed == false)
								{
									//Check for dll ref
									if (sVal.ToUpper(CultureInfo.InvariantCulture).IndexOf(".DLL\\") > 0)
									{
										ResourceEntry newEntry = new ResourceEntry();
										newEntry.ResName = sName;
										newEntry.ResType = ResTypeEnum.ASSEM_REF; 
										newEntry.ResValue = sVal;
										newEntry.Language = currentLang;

										toFill.Add(newEntry);
									}
									//Otherwise, file reference
									else
									{
										ResourceEntry newEntry = new ResourceEntry();
										newEntry.ResName = sName;
										newEntry.ResType = ResTypeEnum.FILE_REF; 
										newEntry.ResValue = sVal;
										newEntry.Language = currentLang;

										toFill.Add(newEntry);
									}
								}
							}
						}

						//Move to the text element, then move to the end of the element, ready to
						//start back to the top of the main loop for more action!
						reader.Read();
						reader.ReadEndElement();
					}

					//Skip forward to the next element otherwise
					else 
						reader.Skip();
				}
			}

			//Yes! WIN!
			return true;
		}


		/********************************************/


		/// <summary>
		/// A special function to handle the reading of resources from a stream.
		/// </summary>
		/// 
		/// <param name="fileName">The 'name' of the resource we are reading.</param>
		/// <param name="toUse">The stream to read.</param>
		/// 
		/// <returns>A resource instance in a generic 'object'.</returns>
		private object LoadFromStream(string fileName, Stream toUse)
		{
			//First, check to see if the name passed in is valid
			if (fileName == null || fileName.Equals(string.Empty)) 
			{
				LogMessages.LogError("File name is invalid!");
				return null;
			}

			//Make sure the name is valid
			int loci = fileName.LastIndexOf(".") + 1;
			int count = fileName.Length - loci;
			string fileExtension = fileName.Substring(loci, count);

			// A fixed culture is used for the upper-casing so that the comparison does not depend
			// on the user's locale.
			string nameCaps = fileExtension.ToUpper (new CultureInfo("en-US", false));
			if ("BMP" == nameCaps || "JPG" == nameCaps || "PNG" == nameCaps || "GIF" == nameCaps)
			{
				// GDI+ requires the stream to stay open for the lifetime of the Bitmap, so the
				// stream is not closed here.
				return new System.Drawing.Bitmap(toUse);
			}
			//Check for icon...
			if ("ICO" == nameCaps)
			{
				return new System.Drawing.Icon(toUse);
			}

			// Unknown extensions give null, and GetObject then reports the resource as not found.
			return null;
		}


		/********************************************/


		/********************************************/
		// PUBLIC FUNCTIONS ONLY BEYOND THIS POINT...
		/********************************************/


		/// <summary>
		/// Loads a file without affecting the currently loaded resource list.
		/// </summary>
		/// <param name="fileName">The name of the file to load.</param>
		/// <returns>An object instance containing the data.</returns>
		public object LoadFromFile(string fileName)
		{
			//First, check to see if the name passed in is valid
			if (fileName == null || fileName.Equals(string.Empty)) 
			{
				LogMessages.LogError ("File name is invalid!");
				return null;
			}

			try
			{
				//Make sure the name is valid
				int loci = fileName.LastIndexOf(".") + 1;
				int count = fileName.Length - loci;
				string fileExtension = fileName.Substring(loci, count);

				string nameCaps = fileExtension.ToUpper (new CultureInfo("en-US", false));
				if ("BMP" == nameCaps || "JPG" == nameCaps || "PNG" == nameCaps || "GIF" == nameCaps)
				{
					return new System.Drawing.Bitmap(fileName);
				}

				//Check for icon...
				if ("ICO" == nameCaps)
				{
					return new System.Drawing.Icon(fileName);
				}

				return null;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e);
				return null;
			}
		}


		/********************************************/


		/// <summary>
		/// Gets a resource list based on the given client name.
		/// </summary>
		/// <param name="clientName">The client name to find the list for.</param>
		/// <returns>The resource list, if found, or null.</returns>
		public ResourceList GetResourceList(string clientName)
		{
			try
			{
				// Only the first list with a matching name is returned.
				foreach(ResourceList list in resList)
				{
					if (list.listName == clientName)
						return list;
				}

				return null;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e);
				return null;
			}
		}

		/// <summary>
		/// Gets a resource list based on the given client name.
		/// </summary>
		/// <param name="clientName">The client name to find the list for.</param>
		/// <returns>The resource list, if found, or null.</returns>
		public ResourceList GetResourceOverrideList(string clientName)
		{
			try
			{
				// This searches the same lists as GetResourceList and returns the same result.
				foreach(ResourceList list in resList)
				{
					if (list.listName == clientName)
						return list;
				}

				return null;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e);
				return null;
			}
		}


		/********************************************/


		/// <summary>
		/// Interface into LoadFromAssembly that will return an actual 'real' object for the specified
		/// resource name.
		/// </summary>
		/// <param name="clientName">The resource client to look into.</param>
		/// <param name="resourceName">The actual resource name to return.</param>
		/// <param name="resourcePath">The path within the assembly to look.</param>
		/// 
		/// <returns>An valid 'real' object or null.</returns>
		public object LoadFromAssembly(string clientName, string resourceName, string resourcePath)
		{
			try
			{
				//Call the code to find and fix
				return LoadFromAssembly(clientName, resourceName, resourcePath, true);
			}

			catch (Exception e)
			{
				LogMessages.Exception(e);
				return null;
			}
		}


		/********************************************/


		/// <summary>
		/// Accesses a resource from a loaded assembly and returns the stream from the resource.
		/// </summary>
		/// 
		/// <param name="clientName">The resource client to look into.</param>
		/// <param name="resourceName">The actual resource name to return.</param>
		/// <param name="resourcePath">The path within the assembly to look.</param>
		/// <returns>The stream from the resource that was requested.</returns>
		public Stream LoadStreamFromAssembly(string clientName, string resourceName, string resourcePath)
		{
			try
			{
				//Call the used function, indicating a stream instead of actual object type
				return (Stream)LoadFromAssembly(clientName, resourceName, resourcePath, false);
			}

			catch (Exception e)
			{
				LogMessages.Exception(e);
				return null;
			}
		}
	}
	#endregion
}
