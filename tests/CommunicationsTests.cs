using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Threading;
using VELVIVEX.CLI.Component.Runtime;
using VELVIVEX.CLI.Component.Runtime.Shared;
using VELVIVEX.LOG.Foundation;
using Xunit;

namespace VELVIVEX.Tests
{
    [Collection("Program")]
    public class CommunicationsTests
    {
        public CommunicationsTests(ProgramFixture program)
        {
        }

        [Fact]
        public void ThePublishedRuntimeIsReachedThroughItsProxy()
        {
            IRTComponent runtime = Communications.ConnectToObject("Runtime") as IRTComponent;
            Assert.NotNull(runtime);
            Assert.True(RemotingServices.IsTransparentProxy(runtime));
            Assert.Equal("Radeon", runtime.Get().ConfigurationType.ConfigurationTypeList["GraphicsProductType"]);
        }

        [Fact]
        public void AnUnpublishedObjectCanNoLongerBeCalled()
        {
            Assert.True(Communications.PublishObject(new RuntimeComponent(new Dictionary<string, string>()), "Other"));
            IRTComponent other = (IRTComponent)Communications.ConnectToObject("Other");
            Assert.Empty(other.Get().ConfigurationType.ConfigurationTypeList);

            Assert.True(Communications.UnPublishObject("Other"));
            Assert.Throws<RemotingException>(() => other.Get());

            using (TraceCapture trace = new TraceCapture())
            {
                Assert.False(Communications.UnPublishObject("Other"));
                Assert.Contains("UnPublishObject Other", trace.Text);
            }
        }

        [Fact]
        public void DestroyThenInitializeAgain()
        {
            Communications.Destroy();
            try
            {
                Assert.Throws<RemotingException>(() => ((IRTComponent)Communications.ConnectToObject("Runtime")).Get());
            }
            finally
            {
                Communications.Initialize(true, "");
            }
            Assert.NotNull(((IRTComponent)Communications.ConnectToObject("Runtime")).Get());
        }

        [Fact]
        public void ProcessIDIsThisProcess()
        {
            Assert.Equal(Process.GetCurrentProcess().Id, Communications.ProcessID);
        }

        [Fact]
        public void MemoryObservationLogsUntilStopped()
        {
            using (TraceCapture trace = new TraceCapture())
            {
                Communications.CallMOM(new[] { "start" });
                for (int i = 0; i < 130 && !trace.Text.Contains("MOM: working set"); i++)
                {
                    Thread.Sleep(100);
                }
                Communications.CallMOM(new[] { "stop" });
                string logged = trace.Text;
                Assert.Contains("MOM: working set", logged);

                Thread.Sleep(10500);
                Assert.Equal(logged, trace.Text);
            }
        }

        [Fact]
        public void TrimsReturnAndTheRefusedWorkingSetTrimIsLogged()
        {
            using (TraceCapture trace = new TraceCapture())
            {
                Communications.TrimGC();
                Assert.Equal("", trace.Text);
                Communications.TrimWS();
                Assert.Contains("TrimWS", trace.Text);
            }
        }
    }
}
