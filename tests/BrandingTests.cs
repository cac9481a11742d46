using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.LOG.Foundation.Private;
using Xunit;

namespace VELVIVEX.Tests
{
    [Collection("Program")]
    public class BrandingTests : IDisposable
    {
        private readonly ProgramFixture program;
        private readonly Scratch scratch = new Scratch();
        private readonly string package = "Test" + Guid.NewGuid().ToString("N");

        public BrandingTests(ProgramFixture program_)
        {
            program = program_;
            string folder = scratch.Package(package);

            byte[] icon;
            using (Bitmap bitmap = new Bitmap(32, 32))
            using (MemoryStream stream = new MemoryStream())
            {
                Icon.FromHandle(bitmap.GetHicon()).Save(stream);
                icon = stream.ToArray();
            }
            File.WriteAllBytes(Path.Combine(folder, "app.ico"), icon);
            // A cursor file is an icon file of type 2.
            byte[] cursor = (byte[])icon.Clone();
            cursor[2] = 2;
            File.WriteAllBytes(Path.Combine(folder, "app.cur"), cursor);

            using (ResourceWriter writer = new ResourceWriter(Path.Combine(folder, "Skin.resources")))
            {
                writer.AddResource("Splash", new Bitmap(40, 30));
                writer.AddResource("Title", "Skin title");
                writer.AddResource("AppIcon", new Icon(new MemoryStream(icon)));
                writer.AddResource("Pointer", cursor);
            }
        }

        public void Dispose()
        {
            scratch.Dispose();
        }

        [Fact]
        public void TheBrandingPackageAnswersByName()
        {
            Image image;
            Assert.True(Brandings.TryGetImage(out image, "Logo"));
            Assert.Equal(new Size(16, 16), image.Size);
            Assert.False(Brandings.TryGetImage(out image, "Missing"));
            Assert.False(Brandings.TryGetImage(out image, ""));

            string text;
            Assert.True(Brandings.TryGetString(out text, "Company"));
            Assert.Equal("Example Ltd", text);
            Assert.False(Brandings.TryGetString(out text, "Logo"));
            Assert.False(Brandings.TryGetString(out text, null));

            Icon icon;
            Assert.True(Brandings.TryGetIcon(out icon, "Logo"));
            Assert.False(Brandings.TryGetIcon(out icon, "Company"));
            Assert.False(Brandings.TryGetIcon(out icon, null));
        }

        [Fact]
        public void IconsAndCursorsComeFromTheirFileOrAResource()
        {
            Assert.Equal(32, Brandings.GetIcon(package, "app.ico").Width);
            Assert.Null(Brandings.GetIcon(package, "none.ico"));
            Assert.Equal(32, Brandings.GetIcon(package, "Skin.resources", "AppIcon").Width);
            Assert.Null(Brandings.GetIcon(package, "Skin.resources", "Title"));
            Assert.Throws<ArgumentNullException>(() => Brandings.GetIcon(package, "Skin.resources", null));

            Assert.NotNull(Brandings.GetCursor(package, "app.cur"));
            Assert.NotNull(Brandings.GetCursor(package, "Skin.resources", "Pointer"));
            Assert.Null(Brandings.GetCursor(package, "Skin.resources", "Missing"));
            Assert.Throws<ArgumentNullException>(() => Brandings.GetCursor(null, "app.cur"));
        }

        [Fact]
        public void EachImageEntryOfTheBrandingPackageIsAPicture()
        {
            List<PictureBox> pictures = Brandings.GetPictures();
            PictureBox picture = Assert.Single(pictures);
            Assert.Equal("pbBrandBanner", picture.Name);
            Assert.Equal(new Size(60, 20), picture.Image.Size);
            Assert.Equal("name=CustViewBanner,GraphicsProductType=Radeon", picture.Tag);
        }

        [Fact]
        public void TheResourceURIIsTheBrandingFolderWhileItIsInstalled()
        {
            string uri;
            Assert.True(Brandings.TryGetResourceURIString(out uri));
            Assert.Equal(new Uri(program.BrandingFolder + "/").AbsoluteUri, uri);

            string key = Scratch.ACE + @"\Packages\Branding";
            using (RegistryKey branding = Registry.LocalMachine.OpenSubKey(key, true))
            {
                branding.DeleteValue("Location");
                try
                {
                    Assert.False(Brandings.TryGetResourceURIString(out uri));
                    Assert.Null(uri);
                }
                finally
                {
                    branding.SetValue("Location", program.BrandingFolder);
                }
            }
        }

        [Fact]
        public void ResourcesReadAPackagesFile()
        {
            Image image;
            Assert.True(Resources.TryGetImage(out image, "Splash", package, "Skin.resources"));
            Assert.Equal(new Size(40, 30), image.Size);
            Assert.False(Resources.TryGetImage(out image, "Splash", package, ""));
            Assert.False(Resources.TryGetImage(out image, "Splash", package, "None.resources"));

            string text;
            Assert.True(Resources.TryGetString(out text, "Title", package, "Skin.resources"));
            Assert.Equal("Skin title", text);
            Assert.False(Resources.TryGetString(out text, "Title", "", "Skin.resources"));

            Icon icon;
            Assert.True(Resources.TryGetIcon(out icon, "Splash", package, "Skin.resources"));
            Assert.False(Resources.TryGetIcon(out icon, "Title", package, "Skin.resources"));
            Assert.False(Resources.TryGetIcon(out icon, null, package, "Skin.resources"));
        }
    }
}
