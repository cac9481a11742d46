using System;
using System.Collections.Generic;
using System.Threading;
using VELVIVEX.NEWAEM.Foundation;

namespace VELVIVEX.AEM.Actions.CCAA.Shared
{
    [Serializable]
    public class ProfileActionDescriptor : ActionDescriptor
    {
        #region Share Data

        /// <summary>
        /// Null when built without localized names; DisplayedProfileName then always returns the
        /// profile name.
        /// </summary>
        private readonly Dictionary<string, string> LocalizedDisplayNames_;

        /// <summary>
        /// Gets profile name
        /// </summary>
        public string ProfileName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets profile name to be displayed for the current UI culture, falling back to the profile name
        /// </summary>
        public string DisplayedProfileName
        {
            get
            {
                // Starts from the profile name so any lookup miss falls back to it.
                var name = Name;
                if (LocalizedDisplayNames_ != null)
                {
                    //Fetch current locale
                    var cur_thread = Thread.CurrentThread;
                    if (cur_thread != null)
                    {
                        // Keys must match culture names exactly, such as "de-DE"; a "de" entry is
                        // not used for "de-DE" and no parent culture is tried.
                        var locale = cur_thread.CurrentUICulture.Name;
                        if (LocalizedDisplayNames_.ContainsKey(locale))
                            name = LocalizedDisplayNames_[locale];
                    }
                }
                return name;
            }
        }
        #endregion
        #region Constructor and Destructor

        /// <summary>
        /// Initialize descriptor
        /// </summary>
        /// <param name="profileName">profile name to be loaded</param>
        public ProfileActionDescriptor(string profileName)
            : base("Profile Actions", profileName)
        {
        }

        /// <summary>
        /// Initialize descriptor
        /// </summary>
        /// <param name="profileName">profile name to be loaded</param>
        /// <param name="licalizedDisplayNames">profile display names keyed by culture name</param>
        public ProfileActionDescriptor(string profileName, Dictionary<string, string> licalizedDisplayNames)
            : base("Profile Actions", profileName)
        {
            // The dictionary is kept by reference, so later changes by the caller show up in
            // DisplayedProfileName.
            LocalizedDisplayNames_ = licalizedDisplayNames;
        }
        #endregion

    }
}
