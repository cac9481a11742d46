using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using VELVIVEX.LOG.Foundation.Private;

namespace VELVIVEX.LOG.Foundation.Implementation
{
	/// <summary>
	/// Branding resources from the .NET .resources files and the icon and cursor files of a
	/// package's folder (Settings.ReadPackage). The one-argument forms read Branding.resources of
	/// the package "Branding".
	/// </summary>
	public class Branding : Brandings
	{
		private const string BrandingPackage = "Branding";
		private const string BrandingFile = "Branding.resources";
		private const string ImageSuffix = ".Image";
		private const string TagSuffix = ".Tag";

		/// <summary>
		/// The path of a file in a package's folder, or null when the package is not installed.
		/// </summary>
		private static string PackageFile(string packageName, string fileName)
		{
			string location = Settings.ReadPackage(packageName).Location;
			return (location.Length == 0) ? null : location + fileName;
		}

		/// <summary>
		/// Resource resourceName of file fileName in the package; null when any of them is missing.
		/// </summary>
		private static object GetResource(string resourceName, string packageName, string fileName)
		{
			try
			{
				string path = PackageFile(packageName, fileName);
				if (path == null || !File.Exists(path))
				{
					return null;
				}

				using (ResourceSet resources = new ResourceSet(path))
				{
					return resources.GetObject(resourceName);
				}
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, resourceName);
				return null;
			}
		}

		private static FileStream OpenPackageFile(string packageName, string fileName)
		{
			string path = PackageFile(packageName, fileName);
			return (path == null || !File.Exists(path)) ? null : File.OpenRead(path);
		}

		protected override Image GetImageImpl(string resourceName)
		{
			return GetImageImpl(resourceName, BrandingPackage, BrandingFile);
		}

		public override Image GetImageImpl(string resourceName, string packageName, string fileName)
		{
			return GetResource(resourceName, packageName, fileName) as Image;
		}

		protected override BitmapImage GetBitmapImageImpl(string resourceName)
		{
			Image image = GetImageImpl(resourceName);
			if (image == null)
			{
				return null;
			}

			MemoryStream stream = new MemoryStream();
			image.Save(stream, ImageFormat.Png);
			stream.Position = 0;

			BitmapImage bitmapImage = new BitmapImage();
			bitmapImage.BeginInit();
			bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
			bitmapImage.StreamSource = stream;
			bitmapImage.EndInit();
			return bitmapImage;
		}

		protected override string GetStringImpl(string resourceName)
		{
			return GetStringImpl(resourceName, BrandingPackage, BrandingFile);
		}

		public override string GetStringImpl(string resourceName, string packageName, string fileName)
		{
			return GetResource(resourceName, packageName, fileName) as string;
		}

		protected override Icon GetIconImpl(string packageName, string fileName)
		{
			try
			{
				using (FileStream file = OpenPackageFile(packageName, fileName))
				{
					return (file == null) ? null : new Icon(file);
				}
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, fileName);
				return null;
			}
		}

		protected override Icon GetIconImpl(string resourceName, string packageName, string fileName)
		{
			return GetResource(resourceName, packageName, fileName) as Icon;
		}

		protected override Cursor GetCursorImpl(string packageName, string fileName)
		{
			try
			{
				using (FileStream file = OpenPackageFile(packageName, fileName))
				{
					return (file == null) ? null : new Cursor(file);
				}
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, fileName);
				return null;
			}
		}

		/// <summary>
		/// The resource is the cursor file's bytes.
		/// </summary>
		protected override Cursor GetCursorImpl(string packageName, string fileName, string resourceName)
		{
			byte[] bytes = GetResource(resourceName, packageName, fileName) as byte[];
			return (bytes == null) ? null : new Cursor(new MemoryStream(bytes));
		}

		/// <summary>
		/// Each "name.Image" entry of the Branding package becomes a PictureBox named "name" with
		/// the string "name.Tag" as its Tag.
		/// </summary>
		protected override List<PictureBox> GetPicturesImpl()
		{
			List<PictureBox> pictures = new List<PictureBox>();
			try
			{
				string path = PackageFile(BrandingPackage, BrandingFile);
				if (path == null || !File.Exists(path))
				{
					return pictures;
				}

				using (ResourceSet resources = new ResourceSet(path))
				{
					foreach (System.Collections.DictionaryEntry entry in resources)
					{
						string key = (string)entry.Key;
						if (key.EndsWith(ImageSuffix) && entry.Value is Image)
						{
							PictureBox picture = new PictureBox();
							picture.Name = key.Substring(0, key.Length - ImageSuffix.Length);
							picture.Image = (Image)entry.Value;
							picture.Tag = resources.GetString(picture.Name + TagSuffix);
							pictures.Add(picture);
						}
					}
				}
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, "GetPictures");
			}
			return pictures;
		}

		protected override string GetResourceURIStringImpl()
		{
			string location = Settings.ReadPackage(BrandingPackage).Location;
			return (location.Length == 0) ? null : new Uri(location).AbsoluteUri;
		}
	}
}
