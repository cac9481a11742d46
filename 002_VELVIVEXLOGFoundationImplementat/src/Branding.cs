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
		/// What load makes of a file in the package's folder; null when the package or the file is
		/// missing, or when load fails (logged).
		/// </summary>
		private static T LoadPackageFile<T>(string packageName, string fileName, Func<Stream, T> load) where T : class
		{
			try
			{
				string path = PackageFile(packageName, fileName);
				if (path == null || !File.Exists(path))
				{
					return null;
				}

				using (FileStream file = File.OpenRead(path))
				{
					return load(file);
				}
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, fileName);
				return null;
			}
		}

		/// <summary>
		/// Resource resourceName of the .resources file fileName in the package.
		/// </summary>
		private static object GetResource(string resourceName, string packageName, string fileName)
		{
			return LoadPackageFile(packageName, fileName, file =>
			{
				using (ResourceSet resources = new ResourceSet(file))
				{
					return resources.GetObject(resourceName);
				}
			});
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
			return LoadPackageFile(packageName, fileName, file => new Icon(file));
		}

		protected override Icon GetIconImpl(string resourceName, string packageName, string fileName)
		{
			return GetResource(resourceName, packageName, fileName) as Icon;
		}

		protected override Cursor GetCursorImpl(string packageName, string fileName)
		{
			return LoadPackageFile(packageName, fileName, file => new Cursor(file));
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
			return LoadPackageFile(BrandingPackage, BrandingFile, file =>
			{
				List<PictureBox> pictures = new List<PictureBox>();
				using (ResourceSet resources = new ResourceSet(file))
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
				return pictures;
			});
		}

		protected override string GetResourceURIStringImpl()
		{
			string location = Settings.ReadPackage(BrandingPackage).Location;
			return (location.Length == 0) ? null : new Uri(location).AbsoluteUri;
		}
	}
}
