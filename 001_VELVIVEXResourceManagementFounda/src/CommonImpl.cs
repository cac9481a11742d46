/*
 * Resolves localized texts and images for UI types from shared data held by the CommonResources
 * singleton. Texts come from a per-culture dictionary keyed by assembly, namespace and type name.
 * It is deserialized from a binary file found through a site package folder or the registry, and
 * reloaded when the calling thread's UI culture differs from the last one loaded. Images come from
 * StringHolder and branding picture boxes whose Tag strings give lookup names and an optional
 * category; categorized ones are kept only when they match the Runtime component's configuration.
 * Text lookups and reloads are serialized on _SynchObj, while the picture dictionary is built
 * once, when the singleton is created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Microsoft.Win32;
using VELVIVEX.ResourceManagement.Foundation.Private;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.LOG.Foundation.Private;
using System.Windows.Media;
using ACECulture = VELVIVEX.ResourceManagement.Foundation.Private.ACECultureInfo;
using System.Windows.Media.Imaging;
using VELVIVEX.CLI.Foundation;
using VELVIVEX.CLI.Component.Runtime.Shared;

namespace VELVIVEX.ResourceManagement.Foundation.Implementation
{
    /// <summary>
    /// Instances keep no data of their own beyond a reference to the shared CommonResources, so
    /// every instance sees the same dictionaries.
    /// </summary>
    internal class CommonImpl
    {
        /// <summary>
        /// A 64-bit process rewrites the language key path by swapping the first of these segments
        /// in for the second, so it reads the 32-bit registry view.
        /// </summary>
        static readonly string Software_Wow6432Node_Name = "software\\wow6432node";
        static readonly string Software_Name = "software";
        /// <summary>
        /// Per-language registry key; {0} receives the culture name, e.g. de-DE.
        /// </summary>
        static readonly string Languages_Name = @"Software\PRIRETIA\ACE\Languages\{0}";
        /// <summary>
        /// Registry value under the language key that holds the full path of the dictionary file.
        /// </summary>
        static readonly string Location_Name = "Location";
        /// <summary>
        /// Package name, both passed to Settings.ReadPackage and used as a folder name in the
        /// site-relative dictionary path.
        /// </summary>
        static readonly string Core_Static = "Core-Static";

        /// <summary>
        /// Reading this can reload the dictionary for the calling thread's UI culture, so it takes
        /// _SynchObj; the lock covers only the load and fetch, not later reads of the returned
        /// dictionary.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> CultureDictionary
        {
            get
            {
                lock (_SynchObj)
                {
                    return CommonResources_.CultureDictionary;
                }
            }
        }

        /// <summary>
        /// Taken without a lock because the dictionary is built once in the singleton's
        /// constructor; it is null when no picture box qualified.
        /// </summary>
        public Dictionary<string, PictureBoxInfo> PictureDictionary
        {
            get
            {
                return CommonResources_.PictureDictionary;
            }
        }

        /// <summary>
        /// Returns the text table for the object's runtime type, or null when no dictionary is
        /// loaded (en-US or a failed load), when the type has no entry, or when an exception was
        /// logged.
        /// </summary>
        public Dictionary<string, string> FindTypeDictionary(object obj)
        {
            if (obj == null)
            {
                LogMessages.ReportNullObjectAndThrowException("obj");
            }

            Dictionary<string, string> dictionary = null;

            lock (_SynchObj)
            {
                try
                {
                    // Reading this property may reload the file after a culture change, which is
                    // why it sits under _SynchObj.
                    var cultureDictionary = CommonResources_.CultureDictionary;
                    if (cultureDictionary != null)
                    {
                        Type objectType = obj.GetType();
                        // Key is assembly simple name, namespace and type name joined by dots:
                        // type Foo in namespace A.B from assembly Lib gives "Lib.A.B.Foo".
                        string typeName = objectType.Assembly.GetName().Name + '.' + objectType.Namespace + '.' + objectType.Name;
                        if (cultureDictionary.ContainsKey(typeName))
                        {
                            dictionary = cultureDictionary[typeName];
                        }
                        else
                        {
                            LogMessages.LogError("No localization info found for " + typeName);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures, including those from loading the culture file, are logged and the
                    // method returns whatever it had found so far.
                    LogMessages.Exception(e);
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Starts with the value from the type's compiled resources for the current UI culture,
        /// then overrides it with the culture dictionary's entry for the same key when one exists.
        /// Returns null when neither source has the key.
        /// </summary>
        public string GetLocalizedString(object obj, string key)
        {
            if (obj == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("obj");
            }

            if (key == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("key");
            }

            string localizedString = null;

            lock (_SynchObj)
            {
                try
                {
                    var objectType = obj.GetType();
                    // ComponentResourceManager reads the resources embedded for this type, giving
                    // the fallback used when the culture dictionary lacks the key.
                    var componentResourceMgr = new ComponentResourceManager(objectType);
                    localizedString = componentResourceMgr.GetString(key);

                    var cultureDictionary = CommonResources_.CultureDictionary;
                    if (cultureDictionary != null)
                    {
                        var typeName = objectType.Assembly.GetName().Name + '.' + objectType.Namespace + '.' + objectType.Name;
                        if (cultureDictionary.ContainsKey(typeName))
                        {
                            var typeDictionary = cultureDictionary[typeName];
                            if (typeDictionary.ContainsKey(key))
                            {
                                localizedString = typeDictionary[key];
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception is logged and any value found before it is returned.
                    LogMessages.Exception(e);
                }
            }

            return localizedString;
        }

        /// <summary>
        /// Wraps the type's ComponentResourceManager, plus the type's culture table when one
        /// exists; the result is null only when an exception was logged.
        /// </summary>
        public ILocalizedStrings GetLocalizedStrings(object obj)
        {
            if (obj == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("obj");
            }

            ILocalizedStrings localizedStrings = null;

            lock (_SynchObj)
            {
                try
                {
                    var objectType = obj.GetType();
                    var componentResourceMgr = new ComponentResourceManager(objectType);
                    var cultureDictionary = CommonResources_.CultureDictionary;

                    if (cultureDictionary != null)
                    {
                        var typeName = objectType.Assembly.GetName().Name + '.' + objectType.Namespace + '.' + objectType.Name;
                        if (cultureDictionary.ContainsKey(typeName))
                        {
                            localizedStrings = new LocalizedStrings(cultureDictionary[typeName], componentResourceMgr);
                        }
                        else
                        {
                            localizedStrings = new LocalizedStrings(componentResourceMgr);
                        }
                    }
                    else
                    {
                        localizedStrings = new LocalizedStrings(componentResourceMgr);
                    }
                }
                catch (Exception e)
                {
                    LogMessages.Exception(e);
                }
            }

            return localizedStrings;
        }

        /// <summary>
        /// Looks the name up among the picture names parsed from Tag strings, not control names;
        /// returns null when the name is unknown or no picture dictionary exists.
        /// </summary>
        public Image GetImage(string name)
        {
            if (name == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("name");
            }

            Image image = null;
            PictureBoxInfo pictureBoxInfo = null;

            // NOT LOCKED. READ-ONLY ACCESS
            if (CommonResources_.PictureDictionary != null && CommonResources_.PictureDictionary.TryGetValue(name, out pictureBoxInfo))
            {
                // Cloned so the caller owns a separate image and disposing or changing it leaves
                // the cached picture box untouched.
                image = pictureBoxInfo.pictureBox.Image.Clone() as Image;
            }

            return image;
        }

        /// <summary>
        /// Probes the URI with Application.GetResourceStream. When nothing is found or the probe
        /// throws, it loads a placeholder image from this assembly's pack URI instead.
        /// </summary>
        public ImageSource GetImageSource(Uri uri)
        {
            var isResourceFound = true;
            try
            {
                // The stream serves only to test that the resource exists, so it is disposed
                // straight away.
                var resource = System.Windows.Application.GetResourceStream(uri);
                if (null == resource)
                    isResourceFound = false;
                else
                    resource.Stream.Dispose();
            }
            catch (Exception e)
            {
                isResourceFound = false;
                LogMessages.Exception(e);
            }

            if (!isResourceFound)
                uri = new Uri("pack://application:,,,/ResourceManagement.Foundation.Implementation;component/ImageResources/NoImageDefined.png", UriKind.Absolute);

            // UriSource must be set between BeginInit and EndInit; EndInit applies it.
            var imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.UriSource = uri;
            imageSource.EndInit();

            return imageSource;
        }

        /// <summary>
        /// Serializes culture dictionary reads and reloads made through any instance, as the
        /// dictionary they share is static.
        /// </summary>
        private static object _SynchObj = new object();
        /// <summary>
        /// Every CommonImpl points at the same singleton, whose dictionaries are static.
        /// </summary>
        private CommonResources CommonResources_ = CommonResources.Instance;

        /// <summary>
        /// Lazily created singleton: its constructor builds the picture dictionary, while the
        /// culture dictionary is loaded on demand for the current UI culture.
        /// </summary>
        private class CommonResources
        {
            static object staticLock = new object();

            static CommonResources instance_;
            /// <summary>
            /// Creation happens under staticLock, so concurrent first calls make one instance and
            /// the picture parsing runs once.
            /// </summary>
            public static CommonResources Instance
            {
                get
                {
                    lock (staticLock)
                    {
                        if (instance_ == null)
                        {
                            instance_ = new CommonResources();
                        }
                    }
                    return instance_;
                }
            }

            /// <summary>
            /// CurrentCulture_ names the culture CultureDictionary_ was loaded for. A failed load
            /// leaves it empty, so the next access for that culture tries again.
            /// </summary>
            static Dictionary<string, Dictionary<string, string>> CultureDictionary_;
            static PictureDictionary PictureDictionary_;
            static string CurrentCulture_;

            /// <summary>
            /// The first Instance access pays for building PictureDictionary, which parses tags and
            /// connects to the Runtime component.
            /// </summary>
            CommonResources()
            {
                PictureDictionary_ = new PictureDictionary();
            }

            /// <summary>
            /// May return null for en-US or after a failed load; callers fall back to compiled
            /// resources then.
            /// </summary>
            public Dictionary<string, Dictionary<string, string>> CultureDictionary
            {
                get
                {
                    LoadCultureDictionaryIfNeeded();
                    return CultureDictionary_;
                }
            }

            public Dictionary<string, PictureBoxInfo> PictureDictionary
            {
                get
                {
                    return PictureDictionary_.Dict;
                }
            }

            /// <summary>
            /// Returns true when no work was needed or the load succeeded, false for en-US or a
            /// failed load. The dictionary is shared but the culture is per thread, so calls from
            /// threads with different UI cultures each replace it.
            /// </summary>
            bool LoadCultureDictionaryIfNeeded()
            {
                var result = true;

                var culture = Thread.CurrentThread.CurrentUICulture;
                if (culture == null)
                {
                    LogMessages.ReportNullObject("currentCulture");
                    return result;
                }

                var cultureName = culture.Name;
                if (culture is ACECulture)
                {
                    // An ACECultureInfo can name a texts culture that differs from its Name; that
                    // name picks the file.
                    cultureName = (culture as ACECulture).TextsCultureName;
                }

                // There is no localization for en-us, no need to load files.
                if (cultureName != "en-US")
                {
                    // E.g. de-DE was loaded and the thread now uses fr-FR: the names differ, so
                    // fr-FR is loaded in its place.
                    if (CurrentCulture_ != cultureName)
                    {
                        result = LoadCultureDictionary(cultureName);
                    }
                }
                else
                {
                    // English texts live in the compiled resources, so the dictionary is dropped
                    // rather than loaded.
                    CultureDictionary_ = null;
                    CurrentCulture_ = cultureName;
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// Clears both fields first, so any failure leaves no dictionary and an empty culture
            /// name. Exceptions from opening or deserializing the file propagate to the caller,
            /// where the CommonImpl methods log them.
            /// </summary>
            bool LoadCultureDictionary(string cultureName)
            {
                var culturePath = GetCultureDictionaryPath(cultureName);
                var resultOk = false;

                CultureDictionary_ = null;
                CurrentCulture_ = "";

                if (culturePath != null)
                {
                    if (File.Exists(culturePath))
                    {
                        IFormatter formatter = new BinaryFormatter();
                        // The binder limits the types the file may contain to those of the
                        // dictionary itself.
                        formatter.Binder = new CultureDictionaryBinder();
                        // FileShare.None keeps other handles from opening the file while it is
                        // read.
                        using (Stream file = new FileStream(culturePath, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            CultureDictionary_ = formatter.Deserialize(file) as Dictionary<string, Dictionary<string, string>>;

                            CurrentCulture_ = cultureName;
                            resultOk = true;
                        }
                    }
                    else
                    {
                        LogMessages.LogError("No culture dictionary found " + culturePath);
                    }
                }

                return resultOk;
            }

            /// <summary>
            /// Looks first in the site package folder, as
            /// &lt;Location&gt;\All\Core-Static\&lt;culture&gt;\Texts.&lt;culture&gt;.bin, e.g.
            /// Texts.de-DE.bin under All\Core-Static\de-DE, and keeps that path only if the file
            /// exists. Otherwise it reads the Location value of the per-language registry key under
            /// HKLM; that path is not checked here and LoadCultureDictionary tests it.
            /// </summary>
            string GetCultureDictionaryPath(string cultureName)
            {
                string culturePath = null;

                // First try in Site dir
                var package = Settings.ReadPackage(Core_Static);
                if (package.Location != null && package.Location != string.Empty)
                {
                    culturePath = Path.Combine(package.Location, @"All\{0}\{1}\Texts.{2}.bin");
                    culturePath = string.Format(culturePath, Core_Static, cultureName, cultureName);

                    if (!File.Exists(culturePath))
                    {
                        culturePath = null;
                    }
                }

                if (culturePath == null)
                {
                    var keyName = string.Format(Languages_Name, cultureName);
                    if (IntPtr.Size == 8) // 64-bit, still try Wow64/32-bit version for regsitry entries
                    {
                        // Lowercased so the lowercase segment can be found by Replace; registry
                        // key names are case-insensitive, so the lookup still matches.
                        keyName = keyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                        if (!keyName.Contains(Software_Wow6432Node_Name))
                        {
                            // E.g. "software\…\languages\de-de" becomes
                            // "software\wow6432node\…\languages\de-de".
                            keyName = keyName.Replace(Software_Name.ToLower(System.Globalization.CultureInfo.InvariantCulture), Software_Wow6432Node_Name.ToLower(System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }

                    // Try under HKLM
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
                    {
                        // A missing key leaves the path null, and LoadCultureDictionary then loads
                        // nothing.
                        if (key != null)
                        {
                            culturePath = key.GetValue(Location_Name) as string;
                        }
                    }
                }

                return culturePath;
            }
        }
    }

    // Restricts deserialization of the culture dictionary file to the types it consists of.
    internal sealed class CultureDictionaryBinder : SerializationBinder
    {
        /// <summary>
        /// The dictionaries, their KeyValuePair element arrays and the string comparers a
        /// Dictionary records with its data.
        /// </summary>
        static readonly Type[] AllowedTypes =
        {
            typeof(string),
            typeof(Dictionary<string, string>),
            typeof(Dictionary<string, Dictionary<string, string>>),
            typeof(KeyValuePair<string, string>),
            typeof(KeyValuePair<string, string>[]),
            typeof(KeyValuePair<string, Dictionary<string, string>>),
            typeof(KeyValuePair<string, Dictionary<string, string>>[]),
            EqualityComparer<string>.Default.GetType(),
            StringComparer.Ordinal.GetType(),
            StringComparer.OrdinalIgnoreCase.GetType()
        };

        /// <summary>
        /// Resolves "typeName, assemblyName" without throwing and accepts only exact members of
        /// AllowedTypes; anything else, including names that don't resolve, raises
        /// SerializationException and aborts Deserialize.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type != null && Array.IndexOf(AllowedTypes, type) >= 0)
            {
                return type;
            }

            throw new SerializationException("Type not allowed in culture dictionary: " + typeName);
        }
    }

    /// <summary>
    /// One source picture box with its parsed Tag. A tag "name=A|B,Kind=X|Y" yields pbNames {A, B},
    /// categoryName Kind and categoryValues {X, Y}; isBranding marks pictures from the branding
    /// list.
    /// </summary>
    public class PictureBoxInfo
    {
        public System.Windows.Forms.PictureBox pictureBox;
        public string[] pbNames;
        public string categoryName;
        public string[] categoryValues;
        public bool isBranding;

        public PictureBoxInfo(System.Windows.Forms.PictureBox picture, string[] pbNames_, string categoryName_, string[] categoryValues_, bool isBranding_)
        {
            pictureBox = picture;
            pbNames = pbNames_;
            categoryName = categoryName_;
            categoryValues = categoryValues_;
            isBranding = isBranding_;
        }
    }

    /// <summary>
    /// Builds the map from picture name to PictureBoxInfo from StringHolder's picture boxes and the
    /// branding pictures, filtered by the system configuration.
    /// </summary>
    internal class PictureDictionary
    {
        Dictionary<string, PictureBoxInfo> PictureDictionary_;
        /// <summary>
        /// Holds the PictureBoxes that are direct children of StringHolder; nested ones are not
        /// collected.
        /// </summary>
        readonly List<System.Windows.Forms.PictureBox> includedPictures = new List<System.Windows.Forms.PictureBox>();

        /// <summary>
        /// Creating StringHolder runs its designer code, which loads each picture and Tag from its
        /// resources before the boxes are gathered.
        /// </summary>
        public PictureDictionary()
        {
            // Add all controls of the StringHolder class to a list of pictureboxes to be parsed.
            StringHolder holder = new StringHolder();
            foreach (System.Windows.Forms.Control control in holder.Controls)
            {
                if (control is System.Windows.Forms.PictureBox && control != null)
                    includedPictures.Add(control as System.Windows.Forms.PictureBox);
            }

            LoadPictureDictionary();
        }

        public Dictionary<string, PictureBoxInfo> Dict
        {
            get { return PictureDictionary_; }
        }

        void LoadPictureDictionary()
        {
            var pictureDictionary = new Dictionary<string, PictureBoxInfo>();

            // IsPictureListValid reports a name claimed by two categories by throwing; it is
            // called outside the try below, so that exception leaves the constructor.
            var combinedPicturesList = GetCombinedPicturesList();

            //At first check if the Pictures are valid before benchmarking.
            if (IsPictureListValid(combinedPicturesList))
            {
                // Uncategorized pictures are added or replace earlier entries unconditionally.
                // Categorized ones count only when they match the configuration: the first match
                // keeps a name unless a later one is branding. Static pictures precede branding
                // ones, so with names A in both and matching configs, the branding A wins.
                try
                {
                    // If the Runtime connection fails, the exception is logged below and, with
                    // nothing added, the dictionary ends up null.
                    var sysConfig = GetSystemConfiguration();

                    foreach (PictureBoxInfo pb in combinedPicturesList)
                    {
                        //Just to increase readabilty
                        var valid = !(null == pb.categoryName);
                        // A picture with a category stays unusable unless its values match the
                        // configuration.
                        var pbValid = false;

                        if (valid)
                        {
                            //At first check whether the picture is valid for the current configuration
                            pbValid = IsPictureBoxCorrectConfig(sysConfig, pb);
                        }

                        // A tag without a name part leaves pbNames null, so that picture is never
                        // registered.
                        if (pb.pbNames != null)
                        {
                            foreach (string pbName in pb.pbNames)
                            {
                                if (!valid)
                                {
                                    //This is a static image without categoryName so we can add or replace without checking for category.
                                    //We use this to add images which do not have tag name="name= someName"
                                    //like image on the faq page.
                                    if (pictureDictionary.ContainsKey(pbName))
                                    {
                                        pictureDictionary[pbName] = pb;
                                    }
                                    else
                                    {
                                        pictureDictionary.Add(pbName, pb);
                                    }
                                }
                                else if (pbValid)
                                {
                                    if (!pictureDictionary.ContainsKey(pbName))
                                    {
                                        pictureDictionary.Add(pbName, pb);
                                    }
                                    else if (pb.isBranding)
                                    {
                                        //This is the branding logo, we have presedence over normal Logo.
                                        //only in cases when the names of o.Logo, b.Logo are the same.
                                        pictureDictionary[pbName] = pb;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogMessages.Exception(e, "Localization - ");
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }

                // An empty result is stored as null, which callers test before lookups.
                if (pictureDictionary.Count == 0)
                    pictureDictionary = null;
            }

            PictureDictionary_ = pictureDictionary;
        }

        /// <summary>
        /// Static pictures are listed before branding pictures; LoadPictureDictionary relies on
        /// that order for precedence. A picture whose tag fails to parse is logged and left out.
        /// </summary>
        List<PictureBoxInfo> GetCombinedPicturesList()
        {
            var brandingImages = Brandings.GetPictures();
            var combinedPicturesList = new List<PictureBoxInfo>();

            //At first parse the Tags of the Static and Branding list into Combined list after some validation.
            if (includedPictures != null)
            {
                foreach (System.Windows.Forms.PictureBox picture in includedPictures)
                {
                    try
                    {
                        string[] pbNames;
                        string categoryName;
                        string[] categoryValues;
                        ParseImageTag(picture, out pbNames, out categoryName, out categoryValues);
                        combinedPicturesList.Add(new PictureBoxInfo(picture, pbNames, categoryName, categoryValues, false));
                    }
                    catch (Exception e)
                    {
                        LogMessages.Exception(e);
                    }
                }
            }

            if (brandingImages != null)
            {
                foreach (System.Windows.Forms.PictureBox picture in brandingImages)
                {
                    try
                    {
                        string[] pbNames;
                        string categoryName;
                        string[] categoryValues;
                        ParseImageTag(picture, out pbNames, out categoryName, out categoryValues);
                        combinedPicturesList.Add(new PictureBoxInfo(picture, pbNames, categoryName, categoryValues, true)); //true as this is the branding logo.
                    }
                    catch (Exception e)
                    {
                        LogMessages.Exception(e);
                    }
                }
            }

            return combinedPicturesList;
        }

        /// <summary>
        /// Checks across both lists that each picture name is tied to one category name, compared
        /// ordinally and case-sensitively. The same name under one category with different values
        /// is allowed; A under Kind and then under Mode throws. Uncategorized pictures are ignored.
        /// </summary>
        bool IsPictureListValid(List<PictureBoxInfo> pictureList)
        {
            bool isValid = true;
            Dictionary<string, string> processedList = new Dictionary<string, string>();
            string temp = null;

            foreach (PictureBoxInfo pbInfo in pictureList)
            {
                if (pbInfo.categoryName != null && pbInfo.pbNames != null)
                {
                    //Check if this Static or Branding has more then one category name attached to it?
                    //check if there is any duplicate category name in the picture tags.
                    foreach (string pbName in pbInfo.pbNames)
                    {
                        if (!processedList.TryGetValue(pbName, out temp))
                        {
                            processedList.Add(pbName, pbInfo.categoryName);
                        }
                        else if (!temp.Equals(pbInfo.categoryName))
                        {
                            isValid = false;
                            throw new Exception(
                                    string.Format("Picture box {0} is invalid - {1} is in more than one category.",
                                        pbInfo.pictureBox.Name, pbName));
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Asks the Runtime component for its configuration types and copies them into a new
        /// dictionary of category name to current value. A failed connection throws, which
        /// LoadPictureDictionary catches.
        /// </summary>
        Dictionary<string, string> GetSystemConfiguration()
        {
            Dictionary<string, string> sysConfig;

            // Get the runtime component and read its configuration types.
            IRTComponent runtime = Communications.ConnectToObject("Runtime") as IRTComponent;
            if (runtime == null)
            {
                throw new Exception("Cannot connect to Runtime from Localization");
            }

            var rtProperties = ((VELVIVEX.CLI.Foundation.IComponent)runtime).Get();
            sysConfig = new Dictionary<string, string>(rtProperties.ConfigurationType.ConfigurationTypeList);

            return sysConfig;
        }

        /// <summary>
        /// Parses a Tag of the form "name=A|B,Category=X|Y". An empty or missing Tag leaves all
        /// outputs null. If two parts have the same kind, the later one overwrites the earlier.
        /// </summary>
        void ParseImageTag(System.Windows.Forms.PictureBox picture, out string[] pbNames, out string categoryName, out string[] categoryValues)
        {
            pbNames = null;
            categoryName = null;
            categoryValues = null;
            string pictureName = picture.Tag as string;
            if (pictureName != null && string.Empty != pictureName)
            {
                string[] tags = pictureName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                //We support ony two tags in which Name tag is required.
                if (tags.Length > 2)
                {
                    // "name=A,K=X,L=Y" has three parts and is rejected.
                    throw new Exception(string.Format("{0} - Picture cannot belong to more than one category", picture.Name));
                }

                foreach (var pbName in tags)
                {
                    //check if the current tag has two strings separated by "="
                    string[] paramPair = pbName.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    // Empty pieces are dropped, so "a=b=c" (three pieces) and "a=" (one piece)
                    // both fail this check.
                    if (paramPair != null && paramPair.Length == 2)
                    {
                        // The key is matched case-insensitively after trimming, so " Name=A" also
                        // counts.
                        if (paramPair[0].Trim().Equals("name", StringComparison.OrdinalIgnoreCase))
                        {
                            // Names split on '|' or space with empty pieces dropped: "A| B" gives
                            // {A, B}.
                            pbNames = paramPair[1].Split(new char[] { '|', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        }
                        else
                        {
                            categoryName = paramPair[0].Trim();
                            // Empty pieces are kept here, so "X| Y" gives {X, "", Y}.
                            categoryValues = paramPair[1].Split(new char[] { '|', ' ' }, StringSplitOptions.None);
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("{0} - Incorrect tag format", picture.Name));
                    }
                }
            }
        }

        /// <summary>
        /// True when the configuration has the picture's category and its value equals one of the
        /// picture's values, ordinal and case-sensitive: with Kind=Y and values {X, Y} it matches;
        /// a missing Kind gives false.
        /// </summary>
        bool IsPictureBoxCorrectConfig(Dictionary<string, string> systemConfig, PictureBoxInfo picture)
        {
            string configValue;
            var valid = false;
            if (systemConfig.TryGetValue(picture.categoryName, out configValue) && (picture.categoryValues != null))
            {
                foreach (var str in picture.categoryValues)
                {
                    if (configValue.Equals(str))
                    {
                        valid = true;
                        break;
                    }
                }

            }
            return valid;
        }
    }
}
