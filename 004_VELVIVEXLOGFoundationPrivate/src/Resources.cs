using System;
using System.Drawing;

#pragma warning disable 472

namespace VELVIVEX.LOG.Foundation.Private
{
	/// <summary>
	/// Abstraction of the Resources component in LOG.Foundation.Private
	/// </summary>
	public abstract class Resources : VELVIVEX.LOG.Foundation.Services
	{

		#region constructor

		/// <summary>
		/// Used to load the underlying domain-specific services classes.
		/// </summary>
		static Resources ()
		{
			// Load branding implementation domain services
			if (brandingDomainServices == null)
			{
				// This is loaded only once per AppDomain, because a static constructor runs a
				// single time. If the load fails, every later call is stopped by CheckServices.
				brandingDomainServices = LoadAssembly ("LOG.Foundation.Implementation", ".dll", "VELVIVEX.LOG.Foundation.Implementation.Branding", true) as Brandings;
			}
		}
		#endregion
		
		
		///<summary>
		///The external API for Image Resource Access.
		///</summary>
		///<remarks>
		///Queries the branding domain services for an image resource.
		///</remarks>
		///<param name="resource">The Image to retrieve and return</param>
		///<param name="resourceName">The resource identifier</param>
		///<param name="packageName">The package holding the resource</param>
		///<param name="fileName">The location of the resource file</param>
		///<returns>true if an image was found</returns>

		public static bool TryGetImage(out Image resource, string resourceName, string packageName, string fileName)
		{	
			resource = null;
			// Null or empty arguments skip the lookup entirely, so the method returns false
			// without touching the domain services.
			if (resourceName != null && !resourceName.Equals(string.Empty) &&
				packageName != null && !packageName.Equals(string.Empty) &&
				fileName != null && !fileName.Equals(string.Empty))
			{
				// Ensure domain services can be accessed
				CheckServices(brandingDomainServices);
				
				// Go...
				resource = (brandingDomainServices as Brandings).GetImageImpl(resourceName, packageName, fileName);
			}

			return (null != resource);
		}


		///<summary>External API for string resource access.
		///</summary>
		///<remarks>
		///Queries the branding domain services for a string resource.
		///</remarks>
		///
		/// <param name="resource">The string instance to assign to.</param>
		/// <param name="resourceName">The resource identifier</param>
		/// <param name="packageName">The package holding the resource</param>
		/// <param name="fileName">The location of the resource file</param>
		/// <returns>true if a string was found</returns>

		public static bool TryGetString(out string resource, string resourceName, string packageName, string fileName)
		{
			resource = null;
			if (resourceName != null && !resourceName.Equals(string.Empty) &&
				packageName != null && !packageName.Equals(string.Empty) &&
				fileName != null && !fileName.Equals(string.Empty))
			{
				// Ensure domain services can be accessed
				CheckServices(brandingDomainServices);

				// Go...
				resource = (brandingDomainServices as Brandings).GetStringImpl(resourceName, packageName, fileName);
			}            
			
			return (null != resource);
		}


		///<summary>
		///The external API for Icon Resource Access.
		///</summary>
		///<remarks>
		///Queries the branding domain services for an image resource and converts it to an icon.
		///</remarks>
		///<param name="brandingResource">The Icon to retrieve and return</param>
		///<param name="resourceName">The resource identifier</param>
		///<param name="packageName">The package holding the resource</param>
		///<param name="fileName">The location of the resource file</param>
		///<returns>true if an icon was created</returns>

		public static bool TryGetIcon(out System.Drawing.Icon brandingResource, string resourceName, string packageName, string fileName)
		{
			brandingResource = null;
			if (resourceName != null && !resourceName.Equals(string.Empty) &&
				packageName != null && !packageName.Equals(string.Empty) &&
				fileName != null && !fileName.Equals(string.Empty))
			{
				// Ensure domain services can be accessed
				CheckServices(brandingDomainServices);

				// The image is converted only if it is a Bitmap. Any other Image type leaves the
				// result null and the method returns false.
				Bitmap bmp = (brandingDomainServices as Brandings).GetImageImpl(resourceName, packageName, fileName) as Bitmap;
				if (bmp != null)
				{
					try
					{
						// GetHicon creates an unmanaged icon handle. Icon.FromHandle does not take
						// ownership of it, so the handle lives on after the Icon is disposed.
						IntPtr hBmp = bmp.GetHicon();
						System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(hBmp);
						if (icon != null)
						{
							brandingResource = icon; 
						}
					}
					catch (Exception ex)
					{
						// A failure to convert is logged and reported as false instead of being
						// thrown to the caller.
						LogMessages.Exception(ex, "GetHicon");
						brandingResource = null;
					}
				}
			}
			return (null != brandingResource);
		}

	}
}
