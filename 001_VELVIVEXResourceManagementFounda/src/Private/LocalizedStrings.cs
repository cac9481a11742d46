/*
 * Looks up a localised text by key in an optional dictionary first, and falls back to a
 * ComponentResourceManager when the dictionary is absent or lacks the key, so table entries
 * override designer resources for the same key.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace VELVIVEX.ResourceManagement.Foundation.Private
{
    /// <summary>
    /// Answers from the type's text table first, then from its designer resources.
    /// </summary>
    public class LocalizedStrings : ILocalizedStrings
    {
        private readonly Dictionary<string, string> typeDictionary;
        private readonly ComponentResourceManager componentResourceMgr;

        /// <summary>
        /// With no table, every lookup goes straight to the designer resources.
        /// </summary>
        public LocalizedStrings(ComponentResourceManager componentResourceMgr_)
            : this(null, componentResourceMgr_)
        {
        }

        public LocalizedStrings(Dictionary<string, string> typeDictionary_, ComponentResourceManager componentResourceMgr_)
        {
            typeDictionary = typeDictionary_;
            componentResourceMgr = componentResourceMgr_;
        }

        public string GetString(string key)
        {
            string text;
            if (typeDictionary != null && typeDictionary.TryGetValue(key, out text))
            {
                return text;
            }
            return componentResourceMgr.GetString(key);
        }
    }
}
