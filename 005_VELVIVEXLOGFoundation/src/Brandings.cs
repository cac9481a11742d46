using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Media.Imaging;

namespace VELVIVEX.LOG.Foundation
{
    /// <summary>
    /// Provides access to resources (like images) withween an ACE client dynamic link library (DLL).
    /// </summary>
    public abstract class Brandings : Services
    {
        /// <summary>
        /// Runs once, on first use of Brandings; if the implementation cannot be loaded or is not a
        /// Brandings, the slot stays null and every accessor throws via CheckServices.
        /// </summary>
        static Brandings()
        {
            if (brandingDomainServices == null)
                brandingDomainServices = LoadAssembly("LOG.Foundation.Implementation", ".dll", @"VELVIVEX.LOG.Foundation.Implementation.Branding", true) as Brandings;
        }

        ///<summary>
        ///    Abstract method to be implemented by a subclass. 
        ///    Therefore each Client DLL can have different images.
        ///    Caller should assert that they get back an actual image and not null.
        /// <summary>
        /// <param name="resourceName">
        ///     [in] the name of the resource (i.e. the name of the BitMap).
        /// </param>
        /// <returns>
        ///     the BitMap (image) as a System.Drawing.Image.
        /// </returns>
        protected abstract System.Drawing.Image GetImageImpl(string resourceName);

        public abstract System.Drawing.Image GetImageImpl(string resourceName, string packageName, string fileName);
 
        protected abstract System.Windows.Media.Imaging.BitmapImage GetBitmapImageImpl(string resourceName);

        ///<summary>
        ///    Abstract method to be implemented by a subclass. 
        ///    Therefore each Client DLL can have unique resources.
        ///    Caller should assert that they get back an actual resource and not null.
        /// <summary>
        /// <param name="resourceName">
        ///     . the name of the resource i.e. a text string.
        /// </param>
        /// <returns>
        ///     the resource (as text string).
        /// </returns>
        protected abstract string GetStringImpl(string resourceName);

        public abstract string GetStringImpl(string resourceName, string packageName, string fileName);

        ///<summary>
        ///    Abstract method to be implemented by a subclass. 
        ///    Therefore each Client DLL can have unique resources.
        ///    Caller should assert that they get back an actual resource and not null.
        /// <summary>
        /// <param name="packageName">
        ///     the name of the RootPackage to look for the embedded or logical resource (icon).
        /// </param>
        /// <param name="fileName">
        ///     the name of the file holding the icon.
        /// </param>
        /// <returns>
        ///     the icon (System.Drawing.Icon).
        /// </returns>
        protected abstract System.Drawing.Icon GetIconImpl(string packageName, string fileName);

        protected abstract System.Drawing.Icon GetIconImpl(string resourceName, string packageName, string fileName);
        protected abstract System.Windows.Forms.Cursor GetCursorImpl(string packageName, string fileName);
        protected abstract System.Windows.Forms.Cursor GetCursorImpl(string packageName, string fileName, string resourceName);
        protected abstract List<PictureBox> GetPicturesImpl();

        protected abstract string GetResourceURIStringImpl();

        /// <summary>
        /// Attempts to acquire bitmap resource (image) from the resources withen the client DLL.
        /// </summary>
        /// <param name="brandingResource">
        ///     [out] the image or icon resource.
        /// </param>
        /// <param name="resourceName">
        ///     [in] the name of the image or icon resource.
        /// </param>
        /// <returns>
        ///     true means that the image (as System.Drawing.Image) is good.
        /// </returns>
        public static bool TryGetImage(out System.Drawing.Image brandingResource, string resourceName)
        {
            brandingResource = null;

            // Null or empty names return false without touching the implementation, so
            // CheckServices is not reached for them.
            if ((resourceName != null) && (!resourceName.Equals(string.Empty)))
            {
                CheckServices(brandingDomainServices);
                brandingResource = (brandingDomainServices as Brandings).GetImageImpl(resourceName);
            }

            // Success means only that the implementation returned a non-null object.
            return (null != brandingResource) ? true : false;
        }

        public static bool TryGetBitmapImage(out System.Windows.Media.Imaging.BitmapImage brandingResource, string resourceName)
        {
            brandingResource = null;

            if ((resourceName != null) && (!resourceName.Equals(string.Empty)))
            {
                CheckServices(brandingDomainServices);
                brandingResource = (brandingDomainServices as Brandings).GetBitmapImageImpl(resourceName);
            }

            return (null != brandingResource) ? true : false;
        }
        
        /// <summary>
        /// Attempts to acquire a general text resource (string) from the resources withen the client DLL.
        /// </summary>
        /// <param name="brandingResource">
        ///     [out] the text.
        /// </param>
        /// <param name="resourceName">
        ///     [in] the name of the text resource.
        /// </param>
        /// <returns>
        ///     true means that the text (as System.String) is good.
        /// </returns>
        public static bool TryGetString(out string brandingResource, string resourceName)
        {
            brandingResource = null;

            if ((resourceName != null) && (!resourceName.Equals(string.Empty)))
            {
                CheckServices(brandingDomainServices);
                brandingResource = (brandingDomainServices as Brandings).GetStringImpl(resourceName);
            }

            return (null != brandingResource) ? true : false;
        }

        /// <summary>
        /// Attempts to acquire an icon resource from an image within a resources file. Within the client DLL.
        /// </summary>
        /// <param name="brandingResource">
        ///     [out] the icon.
        /// </param>
        /// <param name="resourceName">
        ///     [in] the name of the icon resource.
        /// </param>
        /// <returns>
        ///     true means that the icon (as System.Drawing.Icon) is good.
        /// </returns>
        public static bool TryGetIcon(out System.Drawing.Icon brandingResource, string resourceName)
        {
            brandingResource = null;

            if ((resourceName != null) && (!resourceName.Equals(string.Empty)))
            {
                CheckServices(brandingDomainServices);
                // Only Bitmap results can be converted; any other Image type yields false.
                Bitmap interimResource = (brandingDomainServices as Brandings).GetImageImpl(resourceName) as Bitmap;
                if (interimResource != null)
                {
                    try
                    {
                        // GetHicon creates an unmanaged icon handle that Icon.FromHandle does not
                        // take ownership of, so it is never destroyed here.
                        IntPtr hicon = interimResource.GetHicon();
                        System.Drawing.Icon tempIcon = System.Drawing.Icon.FromHandle(hicon);
                        if (tempIcon != null)
                        {
                            brandingResource = tempIcon;
                        }
                    }
                    catch (System.Exception e0)
                    {
                        // *** do nothing with icon ***
                        LogMessages.Exception(e0, "GetHicon");
                        // Clear the out value so a failure never reports a partly built icon.
                        brandingResource = null;
                    }
                }
            }

            return (null != brandingResource) ? true : false;
        }

        /// <summary>
        /// Unlike the Try methods, null arguments throw and a null result is returned as-is.
        /// </summary>
        public static System.Drawing.Icon GetIcon(string packageName, string fileName)
        {
            if (packageName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("packageName");
            }
            if (fileName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("fileName");
            }

            CheckServices(brandingDomainServices);
            System.Drawing.Icon anIcon = (brandingDomainServices as Brandings).GetIconImpl(packageName, fileName);

            return anIcon;
        }

        public static System.Drawing.Icon GetIcon(string packageName, string fileName, string resourceName)
        {
            if (packageName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("packageName");
            }
            if (fileName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("fileName");
            }
            if (resourceName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("resourceName");
            }

            CheckServices(brandingDomainServices);
            // resourceName goes first, matching the GetIconImpl(resourceName, packageName,
            // fileName) order; the public argument order differs.
            System.Drawing.Icon anIcon = (brandingDomainServices as Brandings).GetIconImpl(resourceName, packageName, fileName);

            return anIcon;
        }

        public static System.Windows.Forms.Cursor GetCursor(string packageName, string fileName)
        {
            if (packageName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("packageName");
            }
            if (fileName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("fileName");
            }

            CheckServices(brandingDomainServices);
            System.Windows.Forms.Cursor aCursor = (brandingDomainServices as Brandings).GetCursorImpl(packageName, fileName);

            return aCursor;
        }

        public static System.Windows.Forms.Cursor GetCursor(string packageName, string fileName, string resourceName)
        {
            if (packageName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("packageName");
            }
            if (fileName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("fileName");
            }
            if (resourceName == null)
            {
                LogMessages.ReportNullArgumentAndThrowException("resourceName");
            }

            CheckServices(brandingDomainServices);
            // Here resourceName is passed last, matching GetCursorImpl's own order, unlike
            // GetIcon.
            System.Windows.Forms.Cursor aCursor = (brandingDomainServices as Brandings).GetCursorImpl(packageName, fileName, resourceName);

            return aCursor;
        }

        /// <summary>
        /// May return whatever the implementation gives, including null; no check is made.
        /// </summary>
        public static List<PictureBox> GetPictures()
        {
            CheckServices(brandingDomainServices);
            List<PictureBox> aPicturesList = (brandingDomainServices as Brandings).GetPicturesImpl();

            return aPicturesList;
        }


        public static bool TryGetResourceURIString(out string brandingResource)
        {
            brandingResource = String.Empty;   // starting position.

            CheckServices(brandingDomainServices);
            brandingResource = (brandingDomainServices as Brandings).GetResourceURIStringImpl();

            // A null or empty URI from the implementation both count as failure.
            return (!string.IsNullOrEmpty(brandingResource)) ? true : false;
        }

        
        #region Constructors
        /// <summary>
        /// Protected so only the loaded implementation type can derive and be instantiated.
        /// </summary>
        protected Brandings() { } //no instantiating allowed
        #endregion
    }
}
