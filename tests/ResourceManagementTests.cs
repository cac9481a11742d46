/*
 * Tests localisation and image lookup in ResourceManagerImplementation through the shared
 * ProgramFixture. Each instance creates a Core-Static package in its own Scratch. It writes a
 * BinaryFormatter German text table keyed first by TypeKey and then by designer resource name.
 * Tests switch the thread UI culture, which Dispose restores, and a culture without a table falls
 * back to TestForm.resx. Image choice happens once per process, so the final test runs in a
 * separate AppDomain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using VELVIVEX.CLI.Component.Runtime;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.ResourceManagement.Foundation.Implementation;
using VELVIVEX.ResourceManagement.Foundation.Private;
using Xunit;

namespace VELVIVEX.Tests
{
    /// <summary>
    /// A form with designer resources (TestForm.resx), a control tree, a banner picture and a
    /// field that is not a control.
    /// </summary>
    public class TestForm : Form
    {
        /// <summary>
        /// Public so tests can read the localised properties. The control names match the table
        /// keys, and DashboardBanner is the name GetImage is asked for.
        /// </summary>
        public readonly Label labelTitle = new Label { Name = "labelTitle" };
        public readonly Button buttonOk = new Button { Name = "buttonOk" };
        public readonly PictureBox banner = new PictureBox { Name = "DashboardBanner" };
        /// <summary>
        /// Never added to Controls, yet its Text is still localised by ApplyResources.
        /// </summary>
        public readonly ToolStripMenuItem menuFile = new ToolStripMenuItem();

        public TestForm()
        {
            Panel panel = new Panel { Name = "panel" };
            panel.Controls.Add(buttonOk);
            Controls.Add(labelTitle);
            Controls.Add(panel);
            Controls.Add(banner);
        }
    }

    [Collection("Program")]
    public class ResourceManagementTests : IDisposable
    {
        /// <summary>
        /// Key of TestForm in the outer dictionary: the form's full type name prefixed with Tests.
        /// </summary>
        private const string TypeKey = "Tests.VELVIVEX.Tests.TestForm";
        private readonly ProgramFixture program;
        private readonly Scratch scratch = new Scratch();
        private readonly string coreStatic;
        private readonly CultureInfo cultureBefore = Thread.CurrentThread.CurrentUICulture;

        public ResourceManagementTests(ProgramFixture program_)
        {
            program = program_;
            coreStatic = scratch.Package("Core-Static");
            // ghost.Text names no member of TestForm, so ApplyResources writes a trace message
            // instead of applying it.
            WriteTexts(TextsPath("de-DE"), ForTestForm(new Dictionary<string, string>
            {
                { "labelTitle.Text", "Titel" },
                { "buttonOk.Text", "Gut" },
                { "menuFile.Text", "Datei" },
                { "$this.Text", "Formular" },
                { "ghost.Text", "Geist" }
            }));
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = cultureBefore;
            scratch.Dispose();
        }

        private string TextsPath(string culture)
        {
            // For de-DE this gives the package folder, then All\Core-Static\de-DE\Texts.de-DE.bin.
            return Path.Combine(coreStatic, "All", "Core-Static", culture, "Texts." + culture + ".bin");
        }

        private static void WriteTexts(string path, object texts)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream file = File.Create(path))
            {
                // BinaryFormatter stores the runtime type. TheBinderRefusesAFileOfAnotherType
                // relies on this to write a List<string> where a dictionary is expected.
                new BinaryFormatter().Serialize(file, texts);
            }
        }

        private static Dictionary<string, Dictionary<string, string>> ForTestForm(Dictionary<string, string> texts)
        {
            return new Dictionary<string, Dictionary<string, string>> { { TypeKey, texts } };
        }

        private static void UseCulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        [Fact]
        public void ApplyResourcesLocalisesTheFormAndItsBanner()
        {
            UseCulture(new CultureInfo("de-DE"));
            using (TestForm form = new TestForm())
            using (TraceCapture trace = new TraceCapture())
            {
                // Fills every listed name, including $this for the form's own Text, and loads the
                // DashboardBanner picture at 112 by 42.
                program.ResourceManager.ApplyResources(form);

                Assert.Equal("Titel", form.labelTitle.Text);
                Assert.Equal("Gut", form.buttonOk.Text);
                Assert.Equal("Datei", form.menuFile.Text);
                Assert.Equal("Formular", form.Text);
                Assert.Equal(new Size(112, 42), form.banner.Image.Size);
                Assert.Contains("Failed to find corresponnding element for type VELVIVEX.Tests.TestForm key ghost.Text", trace.Text);
            }
        }

        [Fact]
        public void TheCulturesTextWinsOverTheDesigners()
        {
            UseCulture(new CultureInfo("de-DE"));
            using (TestForm form = new TestForm())
            {
                Assert.Equal("Titel", program.ResourceManager.GetLocalizedString(form, "labelTitle.Text"));
                // Note is missing from the de-DE table, so the designer value is returned.
                Assert.Equal("Designer note", program.ResourceManager.GetLocalizedString(form, "Note"));

                ILocalizedStrings strings = program.ResourceManager.GetLocalizedStrings(form);
                Assert.Equal("Titel", strings.GetString("labelTitle.Text"));
                Assert.Equal("Designer note", strings.GetString("Note"));

                UseCulture(new CultureInfo("en-US"));
                // No en-US table exists, so the designer text wins.
                Assert.Equal("Title (designer)", program.ResourceManager.GetLocalizedString(form, "labelTitle.Text"));
                Assert.Equal("Title (designer)", program.ResourceManager.GetLocalizedStrings(form).GetString("labelTitle.Text"));

                // With fr-FR as the first argument and de-DE as the second, the German text comes
                // back, since no fr-FR table was written.
                UseCulture(new ACECultureInfo("fr-FR", "de-DE"));
                Assert.Equal("Titel", program.ResourceManager.GetLocalizedString(form, "labelTitle.Text"));
            }
        }

        [Fact]
        public void TheBinderRefusesAFileOfAnotherType()
        {
            // The lookup refuses the list, logs the refusal and falls back to the designer text.
            WriteTexts(TextsPath("it-IT"), new List<string> { "labelTitle.Text" });
            UseCulture(new CultureInfo("it-IT"));
            using (TestForm form = new TestForm())
            using (TraceCapture trace = new TraceCapture())
            {
                Assert.Equal("Title (designer)", program.ResourceManager.GetLocalizedString(form, "labelTitle.Text"));
                Assert.Contains("Type not allowed in culture dictionary", trace.Text);
            }
        }

        [Fact]
        public void TheLanguagesKeyIsUsedWhenThePackageHasNoFile()
        {
            string file = Path.Combine(scratch.Folder, "fr-CA.bin");
            WriteTexts(file, ForTestForm(new Dictionary<string, string> { { "labelTitle.Text", "Titre" } }));
            string key = @"Software\PRIRETIA\ACE\Languages\fr-CA";
            if (IntPtr.Size == 8)
            {
                // In a 64-bit process the path is moved under the wow6432node branch; lowercasing
                // is harmless because registry paths ignore case.
                key = key.ToLowerInvariant().Replace("software", @"software\wow6432node");
            }
            // The package has no fr-CA folder, so the texts file is found through this Location
            // value.
            scratch.Set(Registry.LocalMachine, key, "Location", file);

            UseCulture(new CultureInfo("fr-CA"));
            using (TestForm form = new TestForm())
            {
                Assert.Equal("Titre", program.ResourceManager.GetLocalizedString(form, "labelTitle.Text"));
            }
        }

        [Fact]
        public void ImagesAreChosenByTheRuntimesConfiguration()
        {
            ResourceManagerImplementation manager = program.ResourceManager;
            // The names resolve to pictures through the published runtime configuration.
            // CustViewBanner is the Branding package image whose Tag matches the
            // GraphicsProductType, at 60 by 20.
            Assert.Equal(new Size(112, 42), manager.GetImage("DashboardBanner").Size);
            Assert.NotNull(manager.GetImage("PXBanner"));
            Assert.Equal(new Size(60, 20), manager.GetImage("CustViewBanner").Size);
            Assert.Null(manager.GetImage("NoSuchBanner"));
            // Each call returns a new Image object, so callers can dispose what they receive.
            Assert.NotSame(manager.GetImage("PXBanner"), manager.GetImage("PXBanner"));
        }

        [Fact]
        public void FusionGetsItsOwnBanner()
        {
            // The pictures are chosen once per process, so a domain of its own serves Fusion.
            Communications.Destroy();
            // This domain's Communications stays stopped while the child starts its own, and is
            // started again in finally.
            AppDomain domain = AppDomain.CreateDomain("Fusion", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(FusionBanner);
                // The Size crosses back through SetData. 100 by 50 is the banner for the
                // configuration published inside the child, unlike the 112 by 42 one here.
                Assert.Equal(new Size(100, 50), (Size)domain.GetData("size"));
            }
            finally
            {
                AppDomain.Unload(domain);
                Communications.Initialize(true, "");
            }
        }

        private static void FusionBanner()
        {
            Communications.Initialize(true, "");
            // Published before the first ResourceManagerImplementation in the child domain is
            // built, so that configuration is the one it uses.
            Communications.PublishObject(new RuntimeComponent(new Dictionary<string, string> { { "GraphicsProductType", "Fusion" } }), "Runtime");
            AppDomain.CurrentDomain.SetData("size", new ResourceManagerImplementation().GetImage("DashboardBanner").Size);
            Communications.UnPublishObject("Runtime");
            Communications.Destroy();
        }
    }
}
