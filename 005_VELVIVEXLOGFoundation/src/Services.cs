using System;
using System.Reflection;

namespace VELVIVEX.LOG.Foundation
{
	/// <summary>
	/// Services Static Singleton class
	/// </summary>
	public abstract class Services : MBRO
	{
		public const string NullParameters = "Null Parameters: ";

		/// <summary>
		/// One slot per service area; each is filled by the static constructor of the matching
		/// derived class and stays null if loading the implementation failed.
		/// </summary>
		protected static Services communicationDomainServices = null;
		protected static Services logmessageDomainServices = null;
		protected static Services settingDomainServices = null;
		protected static Services utilityDomainServices = null;
		protected static Services localisationDomainServices = null;
		protected static Services queueserverDomainServices = null;
		protected static Services brandingDomainServices = null;
		protected static Services generationDomainServices = null;

		/// <summary>
		/// Shared empty argument list so the short LoadAssembly overload selects the parameterless
		/// constructor without allocating each call.
		/// </summary>
		private readonly static object[] emptyListOfObjects = new object[0];

        protected static string localACEPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PRIRETIA", "ACE") + System.IO.Path.DirectorySeparatorChar;
        protected static string roamingACEPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIRETIA", "ACE") + System.IO.Path.DirectorySeparatorChar;
        protected static string commonACEPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PRIRETIA", "ACE") + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// Registry path of the product settings under <b>HKCU:</b>.
        /// </summary>
		public const string RegistryACE = @"Software\PRIRETIA\ACE";

		public static Services thisCommunicationServices
		{
			get
			{
				return communicationDomainServices;
			}
		}

		public static Services thisLogMessageServices
		{
			get
			{
				return logmessageDomainServices;
			}
		}

		public static Services thisSettingServices
		{
			get
			{
				return settingDomainServices;
			}
		}

		public static Services thisUtilityServices
		{
			get
			{
				return utilityDomainServices;
			}
		}

		public static Services thisLocalisationServices
		{
			get
			{
				return localisationDomainServices;
			}
		}

		public static Services thisqueueserverDomainServices
		{
			get
			{
				return queueserverDomainServices;
			}
		}

		public static Services thisbrandingDomainServices
		{
			get
			{
				return brandingDomainServices;
			}
		}

		public static Services thisgenerationDomainServices
		{
			get
			{
				return generationDomainServices;
			}
		}

        static public string LocalAppDataPath
        {
            get { return localACEPath; }
        }

        static public string RoamingAppDataPath
        {
            get { return roamingACEPath; }
        }

        static public string CommonAppDataPath
        {
            get { return commonACEPath; }
        }

		/// <summary>
		/// Only the literal "true" in any case, ignoring surrounding whitespace, counts; null or
		/// any other text gives false.
		/// </summary>
		public static bool TRUE(string s)
		{
			return ((s != null) && (string.Equals(s.Trim(), bool.TrueString, StringComparison.InvariantCultureIgnoreCase)));
		}

		/// <summary>
		/// Not the negation of TRUE: null, empty or unrelated text makes both TRUE and FALSE return
		/// false.
		/// </summary>
		public static bool FALSE(string s)
		{
			return ((s != null) && (string.Equals(s.Trim(), bool.FalseString, StringComparison.InvariantCultureIgnoreCase)));
		}

		/// <summary>
		///     Dynamically instantiates an Object from an Assembly/Class.
		/// </summary>
		/// <param name="fileName">
		///		[in] the name of the assembly (e.g. a DLL).
		/// </param>
		/// <param name="extension">
		///		[in] the file extension (e.g. ".dll"); must not be empty.
		/// </param>
		/// <param name="className">
		///		[in] the name of the Class within the file e.g. "Server".
		/// </param>
        /// <param name="createInstance">
        ///     [in] true means create the object.
        /// </param>
		/// <returns> 
		///		Instance of an Object (or NULL).
		/// </returns>
		public static object LoadAssembly(string fileName, string extension, string className, bool createInstance)
		{
			return LoadAssembly(fileName, extension, className, createInstance, emptyListOfObjects);
		}

		/// <summary>
		///     Dynamically gets an Assembly (library).
		/// </summary>
		/// <param name="fileName">
		///		[in] the name of the assembly (e.g. a DLL).
		/// </param>
		/// <param name="extension">
		///		[in] the file extension (e.g. ".dll"); must not be empty.
		/// </param>
		/// <returns>
		///		the Assembly or (null).
		/// </returns>
		public static System.Reflection.Assembly LoadAssembly(string fileName, string extension)
		{
			// An empty name is rejected the same way as null.
			if ((fileName == null) || (fileName.Length <= 0))
			{
				LogMessages.ReportNullArgumentAndThrowException("fileName");
			}

			// The extension is only checked, never used: Assembly.Load takes a display name, so
			// the file must be found by normal probing.
			if ((extension == null) || (extension.Length <= 0))
			{
				LogMessages.ReportNullArgumentAndThrowException("extension");
			}

			System.Reflection.Assembly foundAssembly = null;

			// Load failures are logged and swallowed, so callers must treat a null return as "not
			// found".
			try
			{
				// *** Load the library. ***
				foundAssembly = System.Reflection.Assembly.Load(fileName); // DLL only
			}
			catch (System.IO.FileLoadException e0)
			{
				LogMessages.Exception(e0, "Load");
			}
			catch (System.BadImageFormatException e1)
			{
				LogMessages.Exception(e1, "Load");
			}
			catch (System.SystemException e2)
			{
				LogMessages.Exception(e2, "Load");
			}

			return foundAssembly;
		}

		/// <summary>
		///     Dynamically instantiates an Object from an Assembly/Class. 
		///     The constructor has a parameter list.
		/// </summary>
		/// <param name="fileName">
		///     [in] the name of the assembly (e.g. a DLL).
		/// </param>
		/// <param name="extension">
		///     [in] the file extension (e.g. ".dll"); must not be empty.
		/// </param>
		/// <param name="className">
		///     [in] the name of the Class within the file e.g. "Server".
		/// </param>
		/// <param name="createInstance">
		///     [in] true means create the object, false means return the type.
		/// </param>
		/// <param name="constructorList">
		///     [in] the constructor parameters when createInstance is true.
		/// </param>
		/// <returns>
		///     Instance of an Object (or NULL).
		/// </returns>
		public static object LoadAssembly(string fileName, string extension, string className, bool createInstance, object[] constructorList)
		{
			// fileName and extension are checked by the inner LoadAssembly call.
			if ((className == null) || (className.Length <= 0))
			{
				LogMessages.ReportNullArgumentAndThrowException("className");
			}

			// Pass an empty array, not null, to use the parameterless constructor.
			if (constructorList == null)
			{
				LogMessages.ReportNullArgumentAndThrowException("constructorList");
			}

			object foundObject = null;
			System.Type foundType = null;
			// Used only in the error message; replaced by the full assembly name once the load
			// succeeds.
			string acutalNameOfTheLibrary = fileName; // simple use the fileName as the name of the library.

			System.Reflection.Assembly foundAssembly = LoadAssembly(fileName, extension);
			if (null != foundAssembly)
			{
				// *** Store the actual name of the library. ***
				acutalNameOfTheLibrary = foundAssembly.FullName;

				try
				{
					// *** Now get the Type (it's a class and it's within the library). ***
					foundType = foundAssembly.GetType(className);
				}
				catch (System.TypeLoadException e0)
				{
					LogMessages.Exception(e0, "GetType");
				}
				catch (System.Reflection.ReflectionTypeLoadException e1)
				{
					LogMessages.Exception(e1, "GetType");
				}
				catch (System.IO.FileLoadException e2)
				{
					LogMessages.Exception(e2, "GetType");
				}
				catch (System.ArgumentException e3)
				{
					LogMessages.Exception(e3, "GetType");
				}
				catch (System.SystemException e4)
				{
					LogMessages.Exception(e4, "GetType");
				}

				// When createInstance is false the System.Type itself is returned, so callers must
				// cast according to the flag they passed.
				if ((null != foundType) && (createInstance != false))
				{
					try
					{
						// *** Instantiate the found Type and point to it with object. ***
						foundObject = System.Activator.CreateInstance(foundType, constructorList);
					}
					catch (System.NotSupportedException e0)
					{
						LogMessages.Exception(e0, "CreateInstance");
					}
					catch (System.Reflection.TargetInvocationException e1)
					{
						LogMessages.Exception(e1, "CreateInstance");
					}
					catch (System.MethodAccessException e2)
					{
						LogMessages.Exception(e2, "CreateInstance");
					}
					catch (System.MemberAccessException e3)
					{
						LogMessages.Exception(e3, "CreateInstance");
					}
					catch (System.TypeLoadException e4)
					{
						LogMessages.Exception(e4, "CreateInstance");
					}
					catch (System.SystemException e5)
					{
						LogMessages.Exception(e5, "CreateInstance");
					}
				}
				else
				{
					// *** simply return the type (class) ***
					foundObject = foundType;
				}
			}

			// Reached for a failed load, a missing type or a failed constructor; all three are
			// logged as the same error.
			if (null == foundObject)
			{
				LogMessages.LogError("Could not find Type [" + className + "] from [" + fileName + "] in assembly [" + acutalNameOfTheLibrary + "]");
			}

			return foundObject;
		}

        /// <summary>
        /// Called before every delegation so a failed implementation load surfaces as an exception
        /// instead of a NullReferenceException.
        /// </summary>
        public static void CheckServices(Services refServices)
        {
            if (refServices == null)
                throw new System.Exception("Instance of the derived Services class does not exist!");
        }
	}
}
