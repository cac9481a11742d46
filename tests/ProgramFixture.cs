/*
 * Builds shared program state once for the test classes in the "Program" collection. It starts
 * Communications and publishes a RuntimeComponent under the name "Runtime". It then writes
 * Branding.resources into a Scratch package folder. Only after that does it construct the
 * ResourceManagerImplementation the tests use. Dispose unpublishes, stops Communications and
 * disposes the Scratch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using VELVIVEX.CLI.Component.Runtime;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.ResourceManagement.Foundation.Implementation;
using Xunit;

namespace VELVIVEX.Tests
{
    /// <summary>
    /// Starts the parts as the program does, once for the tests that need them: Communications,
    /// the Runtime stand-in, and the Branding package, before the resource manager builds its
    /// pictures (once per process).
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        public readonly Scratch Scratch = new Scratch();
        public readonly string BrandingFolder;
        public readonly ResourceManagerImplementation ResourceManager;

        public ProgramFixture()
        {
            Communications.Initialize(false, "");
            // The banner written below is tagged with this same GraphicsProductType value.
            // ImagesAreChosenByTheRuntimesConfiguration expects CustViewBanner to come back as the
            // 60 by 20 bitmap.
            Communications.PublishObject(new RuntimeComponent(new Dictionary<string, string>
            {
                { "GraphicsProductType", "Radeon" },
                { "PXType", "OtherBrand" }
            }), "Runtime");

            BrandingFolder = Scratch.Package("Branding");
            using (ResourceWriter writer = new ResourceWriter(Path.Combine(BrandingFolder, "Branding.resources")))
            {
                writer.AddResource("pbBrandBanner.Image", new Bitmap(60, 20));
                writer.AddResource("pbBrandBanner.Tag", "name=CustViewBanner,GraphicsProductType=Radeon");
                writer.AddResource("Logo", new Bitmap(16, 16));
                writer.AddResource("Company", "Example Ltd");
            }

            ResourceManager = new ResourceManagerImplementation();
        }

        public void Dispose()
        {
            // Reverse of the constructor's order: the object is unpublished before Communications
            // is destroyed.
            Communications.UnPublishObject("Runtime");
            Communications.Destroy();
            Scratch.Dispose();
        }
    }

    /// <summary>
    /// ResourceManagementTests joins this collection name with [Collection("Program")]. xUnit
    /// therefore builds one ProgramFixture for the whole collection and disposes it after the last
    /// test.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
