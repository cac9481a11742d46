/*
 * Implements IResourceManager for WinForms controls by delegating lookups to CommonImpl.
 * ApplyResources walks a control tree, setting Text from the root type's culture table keyed
 * "<controlName>.Text" and giving PictureBoxes whose name is a picture key a copy of the cached
 * image. It then uses reflection to apply any table entries the walk did not use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Windows.Media;

using VELVIVEX.ResourceManagement.Foundation.Private;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.LOG.Foundation.Private;

namespace VELVIVEX.ResourceManagement.Foundation.Implementation
{
    public sealed class ResourceManagerImplementation : IResourceManager<Control>
    {
        /// <summary>
        /// Each instance has its own CommonImpl, but all of them share the static culture and
        /// picture data.
        /// </summary>
        readonly CommonImpl commonImpl = new CommonImpl();

        #region IResourceManager
        /// <summary>
        /// One table, chosen by the runtime type of obj, serves the whole subtree, so child
        /// controls are found by name in the parent type's table. With a table {btnOk.Text,
        /// $this.Text}, the walk sets btnOk and records one key; 1 differs from 2, so the second
        /// pass sets obj.Text. A null table (en-US) still lets images be applied.
        /// </summary>
        public void ApplyResources(Control obj)
        {
            // Get text resources for this type
            var typeDictionary = commonImpl.FindTypeDictionary(obj);

            // Keep track of the setted values
            var localizedTexts = new Dictionary<string, string>();

            ApplyResourcesToControl(obj, typeDictionary, localizedTexts);

            // Is something missing?
            if (localizedTexts != null && typeDictionary != null && localizedTexts.Keys.Count != typeDictionary.Keys.Count)
            {
                // After parsing all elements we have some texts to set that don't belong to controls
                LocalizeNotControlElements(obj, typeDictionary, localizedTexts);
            }
        }

        public System.Drawing.Image GetImage(string name)
        {
            return commonImpl.GetImage(name);
        }

        public System.Windows.Media.ImageSource GetImageSource(System.Uri uri)
        {
            return commonImpl.GetImageSource(uri);
        }

        public string GetLocalizedString(Control obj, string key)
        {
            return commonImpl.GetLocalizedString(obj, key);
        }

        public ILocalizedStrings GetLocalizedStrings(System.Windows.Forms.Control obj)
        {
            return commonImpl.GetLocalizedStrings(obj);
        }
        #endregion

        //Handles elements that are not controls (example: GraphicsTabHeader for WatchTab)
        void LocalizeNotControlElements(Control obj, Dictionary<string, string> typeDictionary, Dictionary<string, string> localizedTexts)
        {
            // For each key the tree walk did not set: "$this.Text" goes to obj.Text; otherwise the
            // key is split at its last dot into a field name and a property name, e.g.
            // "tabHeader.Text" gives field tabHeader and property Text. The string is set by
            // reflection on the field's current value, and failures are logged.
            var type = obj.GetType();

            foreach (var result in typeDictionary.Keys)
            {
                if (!localizedTexts.ContainsKey(result))
                {
                    if (result == "$this.Text")
                    {
                        obj.Text = typeDictionary[result];
                        continue;
                    }

                    var found = false;
                    // "a.b.Text" yields field name "a.b", which no field has, so that key is
                    // logged as not found.
                    var pos = result.LastIndexOf(".");

                    if (pos != -1)
                    {
                        var variableName = result.Substring(0, pos);
                        var propertyName = result.Substring(pos + 1);
                        
                        FieldInfo FI = type.GetField(variableName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (FI != null)
                        {
                            var FI_Value = FI.GetValue(obj);

                            if (FI_Value != null)
                            {
                                var FI_Type = FI_Value.GetType();
                                PropertyInfo p = FI_Type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);

                                if (p != null)
                                {
                                    try
                                    {
                                        // Throws when the property does not accept a string; the
                                        // catch below logs that and the key is reported as not
                                        // found.
                                        p.SetValue(FI_Value, typeDictionary[result], null);
                                        found = true;
                                    }
                                    catch (Exception e)
                                    {
                                        // This can happen when developer that changes Property values does not follow a style guideline of modifying
                                        // only whitespaces (not changing the actual values)
                                        LogMessages.Exception(e);

                                    }
                                }
                            }
                        }
                    }

                    if (!found)
                    {
                        LogMessages.LogError(string.Format("Failed to find corresponnding element for type {0} key {1}", type.FullName, result));
                    }
                }
            }
        }

        /// <summary>
        /// localizedTexts serves as a set of keys already applied (values stay null), so two
        /// controls with the same name are both set but counted once.
        /// </summary>
        void ApplyResourcesToControl(Control obj, Dictionary<string, string> typeDictionary, Dictionary<string, string> localizedTexts)
        {
            if (typeDictionary != null && localizedTexts != null)
            {
                var name = obj.Name + ".Text";
                if (typeDictionary.ContainsKey(name))
                {
                    obj.Text = typeDictionary[name];
                    localizedTexts[name] = null;
                }
            }

            // Matched by control Name against the picture names parsed from Tag strings; the clone
            // keeps the cached picture box's image separate.
            if (obj != null && obj is PictureBox && commonImpl.PictureDictionary != null && commonImpl.PictureDictionary.ContainsKey(obj.Name))
            {
                 PictureBox pb = obj as PictureBox;
                 pb.Image = commonImpl.PictureDictionary[pb.Name].pictureBox.Image.Clone() as System.Drawing.Image;
            }

            //Recurse
            foreach (Control control in obj.Controls)
            {
                ApplyResourcesToControl(control, typeDictionary, localizedTexts);
            }
        }
    }
}
