/*
 * Exercises ResManager and ResServerHandle against resource assemblies, PNG files and overrides
 * XML written into the application base directory. File names use a client name that is unique per
 * test instance. Each instance points the current directory at that folder and sets the UI culture
 * to en-US before creating its ResManager. Dispose restores both and deletes every file recorded
 * in files. Resource assemblies are emitted and saved inside a separate AppDomain, which is
 * unloaded afterwards. The tests cover culture choice, overrides, brands, references, handle
 * take-over and destruction.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using VELVIVEX.LOG.Foundation.Private;
using Xunit;

namespace VELVIVEX.Tests
{
    /// <summary>
    /// Resource handles over data the tests build in the folder that the resources are loaded
    /// from: resource DLLs (each an image and an XML file), an overrides file, a brand and an image.
    /// </summary>
    public class ResManagerTests : IDisposable
    {
        private static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// All tests write into one shared folder, so a fresh GUID per instance keeps their file
        /// names apart.
        /// </summary>
        private readonly string client = "Client" + Guid.NewGuid().ToString("N");
        private readonly string directoryBefore = Environment.CurrentDirectory;
        private readonly CultureInfo cultureBefore = Thread.CurrentThread.CurrentUICulture;
        /// <summary>
        /// File names relative to Folder, added by WriteFile and WriteResourceDll; Dispose deletes
        /// each of them.
        /// </summary>
        private readonly System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
        private readonly ResManager manager;

        public ResManagerTests()
        {
            // Set before the manager is built.
            // StartedInTheCultureOfItsOwnDllTheHandleTakesThatDllsNamesFirst shows that the
            // culture at construction changes what a new ResManager returns.
            Environment.CurrentDirectory = Folder;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            manager = new ResManager();
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = cultureBefore;
            Environment.CurrentDirectory = directoryBefore;
            foreach (string file in files)
            {
                File.Delete(Path.Combine(Folder, file));
            }
        }

        private static string Entry(string name, string type, string value)
        {
            // For example, Entry("Greeting", "STRING", "Hello") gives a NAME line holding Greeting
            // and a TYPE line whose STRING attribute is Hello. Each line is indented two spaces
            // and ends in a newline.
            return "  <NAME>" + name + "</NAME>\n  <TYPE " + type + "=\"" + value + "\"></TYPE>\n";
        }

        private static byte[] Xml(string body)
        {
            // Wraps the entries in a RESOURCES root; Xml("") gives a root with no entries at all.
            return Encoding.UTF8.GetBytes("<RESOURCES>\n" + body + "</RESOURCES>\n");
        }

        private static byte[] Png(int width, int height)
        {
            // The tests tell which source answered only by image size, so each source in a test
            // gets a distinct size.
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes an assembly holding the strings.xml and logo.png resources. It is built in a
        /// domain of its own, so that this one loads it from the file.
        /// </summary>
        private void WriteResourceDll(string assemblyName, byte[] xml, byte[] png)
        {
            // The child domain copies this domain's setup, so it shares the base directory. The
            // static callback takes no arguments, so its inputs cross over through SetData and
            // GetData.
            AppDomain domain = AppDomain.CreateDomain("emit", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("name", assemblyName);
                domain.SetData("folder", Folder);
                domain.SetData("xml", xml);
                domain.SetData("png", png);
                domain.DoCallBack(EmitResourceDll);
            }
            finally
            {
                // Unloading in finally runs even if emitting throws; in that case the DLL is not
                // added to files.
                AppDomain.Unload(domain);
            }
            files.Add(assemblyName + ".dll");
        }

        private static void EmitResourceDll()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            string name = (string)domain.GetData("name");
            // The assembly is save-only and Folder is its output directory. Save therefore writes
            // name + ".dll" there.
            AssemblyBuilder assembly = domain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, (string)domain.GetData("folder"));
            // The module's file name matches the one Save uses, so the manifest and both resources
            // end up in a single file.
            ModuleBuilder module = assembly.DefineDynamicModule(name, name + ".dll");
            // Both resources are public and named strings.xml and logo.png. The handle tests read
            // them as the texts and the "logo" image.
            module.DefineManifestResource("strings.xml", new MemoryStream((byte[])domain.GetData("xml")), ResourceAttributes.Public);
            module.DefineManifestResource("logo.png", new MemoryStream((byte[])domain.GetData("png")), ResourceAttributes.Public);
            assembly.Save(name + ".dll");
        }

        private void WriteFile(string name, byte[] bytes)
        {
            File.WriteAllBytes(Path.Combine(Folder, name), bytes);
            files.Add(name);
        }

        private void WriteClient()
        {
            // The neutral DLL holds Greeting, Title, a Picture reference to a loose PNG, Farewell
            // only inside an fr-FR LANG block, and an 8x4 logo. The de-DE DLL overrides only
            // Greeting and carries a 6x3 logo; the 5x5 PNG is the file that Picture refers to.
            WriteResourceDll(client + ".resources", Xml(
                Entry("Greeting", "STRING", "Hello") + Entry("Title", "STRING", "Title") +
                Entry("Picture", "REFERENCE", client + ".png") +
                "  <LANG ID=\"fr-FR\">\n" + Entry("Farewell", "STRING", "Au revoir") + "  </LANG>\n"), Png(8, 4));
            WriteResourceDll(client + ".de-DE.resources", Xml(Entry("Greeting", "STRING", "Hallo")), Png(6, 3));
            WriteFile(client + ".png", Png(5, 5));
        }

        [Fact]
        public void AHandleGivesTheImageAndTextsOfTheClientsDll()
        {
            WriteClient();
            ResServerHandle handle = manager.GetHandle(client);
            Assert.NotNull(handle);

            // Lowercase "logo" and "greeting" still find logo.png and Greeting. Picture resolves
            // its reference to the 5x5 file.
            Assert.Equal(new Size(8, 4), ((Bitmap)handle.GetObject("logo")).Size);
            Assert.Equal("Hello", handle.GetObject("greeting"));
            Assert.Equal(new Size(5, 5), ((Bitmap)handle.GetObject("Picture")).Size);
            // Farewell exists only under fr-FR, so under en-US it gives null, just like an unknown
            // name.
            Assert.Null(handle.GetObject("Farewell"));
            Assert.Null(handle.GetObject("Nothing"));
        }

        [Fact]
        public void TheCurrentCulturesEntryWinsAndAGivenHandleIsRefreshed()
        {
            WriteClient();
            ResServerHandle handle = manager.GetHandle(client);
            Assert.Equal("Hello", handle.GetObject("Greeting"));

            // Changing currentCulture after the handle exists switches that same handle to de-DE.
            // Title is absent from the de-DE DLL, so it still falls back to the neutral value.
            manager.currentCulture = new CultureInfo("de-DE");
            Assert.Equal("Hallo", handle.GetObject("Greeting"));
            Assert.Equal(new Size(6, 3), ((Bitmap)handle.GetObject("logo")).Size);
            Assert.Equal("Title", handle.GetObject("Title"));
        }

        [Fact]
        public void StartedInTheCultureOfItsOwnDllTheHandleTakesThatDllsNamesFirst()
        {
            WriteClient();
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            // A manager created while the thread is de-DE consults the de-DE DLL before the
            // neutral one. It gives the same three results as the previous test.
            ResServerHandle handle = new ResManager().GetHandle(client);

            Assert.Equal("Hallo", handle.GetObject("Greeting"));
            Assert.Equal(new Size(6, 3), ((Bitmap)handle.GetObject("logo")).Size);
            Assert.Equal("Title", handle.GetObject("Title"));
        }

        [Fact]
        public void AReferenceIntoAResourceDllNotYetLoadedIsFound()
        {
            string extra = client + "Extra.resources";
            // The extra DLL has no entries and is never requested by client name. Only the
            // overrides reference, written as DLL file, backslash, resource name, reaches its 3x7
            // logo.
            WriteResourceDll(extra, Xml(""), Png(3, 7));
            WriteFile(client + ".overrides.xml", Xml(Entry("Seal", "REFERENCE", extra + ".dll\\logo.png")));
            ResServerHandle handle = manager.GetHandle(client);

            Assert.Equal(new Size(3, 7), ((Bitmap)handle.GetObject("Seal")).Size);
        }

        [Fact]
        public void AnOverrideWinsUnlessItIsRefused()
        {
            WriteClient();
            WriteFile(client + ".overrides.xml", Xml(Entry("Title", "STRING", "Overridden")));
            ResServerHandle handle = manager.GetHandle(client);

            Assert.Equal("Overridden", handle.GetObject("Title"));
            // GetObjectNoOverride skips the overrides file and returns the DLL's value. Names the
            // overrides do not mention, like Greeting, still come from the DLL.
            Assert.Equal("Title", handle.GetObjectNoOverride("Title"));
            Assert.Equal("Hello", handle.GetObject("Greeting"));
            // Once read, the overrides file is closed and can be written again.
            File.WriteAllBytes(Path.Combine(Folder, client + ".overrides.xml"), Xml(""));
        }

        [Fact]
        public void AHandleThatTakesAnotherOverAnswersFromItsList()
        {
            string other = client + "Other";
            WriteFile(client + ".overrides.xml", Xml(Entry("Title", "STRING", "Mine")));
            WriteFile(other + ".overrides.xml", Xml(Entry("Title", "STRING", "Theirs")));
            ResServerHandle handle = manager.GetHandle(client);
            // After TakeHandle, Title comes from the taken handle's overrides, Theirs, rather than
            // this client's Mine.
            handle.TakeHandle(manager.GetHandle(other));

            Assert.Equal("Theirs", handle.GetObject("Title"));
        }

        [Fact]
        public void TheBrandsEntriesOverride()
        {
            WriteClient();
            string brand = "Brand" + Guid.NewGuid().ToString("N");
            WriteResourceDll(brand, Xml(Entry("Greeting", "STRING", "Brand hello")), Png(2, 2));
            // Set before GetHandle: the brand DLL's entries, the logo included, win over the
            // client's. GetObjectNoOverride still returns the client's own Greeting.
            manager.currentBrand = brand;
            ResServerHandle handle = manager.GetHandle(client);

            Assert.Equal("Brand hello", handle.GetObject("Greeting"));
            Assert.Equal(new Size(2, 2), ((Bitmap)handle.GetObject("logo")).Size);
            Assert.Equal("Hello", handle.GetObjectNoOverride("Greeting"));
        }

        [Fact]
        public void ADestroyedHandleAndAClientWithNothingGiveNull()
        {
            WriteClient();
            ResServerHandle handle = manager.GetHandle(client);
            // After DestroyHandle the handle returns null and the manager holds no resource list
            // for the client. A client with no files at all gets no handle.
            manager.DestroyHandle(handle);
            Assert.Null(handle.GetObject("Greeting"));
            Assert.Null(manager.GetResourceList(client));

            Assert.Null(manager.GetHandle("Nobody" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void LoadFromFileKnowsImagesAndIconsOnly()
        {
            WriteFile(client + ".txt", new byte[] { 1 });
            // A non-image file, an empty name and a missing file each give null instead of
            // throwing.
            Assert.Null(manager.LoadFromFile(client + ".txt"));
            Assert.Null(manager.LoadFromFile(""));
            Assert.Null(manager.LoadFromFile("missing.png"));
        }
    }
}
