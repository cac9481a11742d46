using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VELVIVEX.AEM.Actions.CCAA.Shared;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.LOG.Foundation.Implementation.Private;
using VELVIVEX.LOG.Foundation.Private;
using Xunit;

namespace VELVIVEX.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void LoadAssemblyFindsAnImplementationClassByName()
        {
            object found = Services.LoadAssembly("LOG.Foundation.Implementation", ".dll", "VELVIVEX.LOG.Foundation.Implementation.Setting", true);
            Assert.IsAssignableFrom<Settings>(found);

            object type = Services.LoadAssembly("LOG.Foundation.Implementation", ".dll", "VELVIVEX.LOG.Foundation.Implementation.Setting", false);
            Assert.Equal(found.GetType(), type);
        }

        [Fact]
        public void LoadAssemblyLogsAndGivesNullForWhatIsNotThere()
        {
            using (TraceCapture trace = new TraceCapture())
            {
                Assert.Null(Services.LoadAssembly("LOG.Foundation.Implementation", ".dll", "VELVIVEX.NoSuchClass", true));
                Assert.Null(Services.LoadAssembly("No.Such.Assembly", ".dll", "VELVIVEX.NoSuchClass", true));
                Assert.Contains("Could not find Type [VELVIVEX.NoSuchClass] from [LOG.Foundation.Implementation]", trace.Text);
                Assert.Contains("Could not find Type [VELVIVEX.NoSuchClass] from [No.Such.Assembly] in assembly [No.Such.Assembly]", trace.Text);
            }
            Assert.Throws<ArgumentNullException>(() => Services.LoadAssembly("", ".dll"));
            Assert.Throws<ArgumentNullException>(() => Services.LoadAssembly("LOG.Foundation.Implementation", ".dll", "X", true, null));
        }

        [Fact]
        public void TrueAndFalseAcceptOnlyTheirOwnWord()
        {
            Assert.True(Services.TRUE(" tRuE "));
            Assert.True(Services.FALSE("FALSE"));
            Assert.False(Services.TRUE("yes"));
            Assert.False(Services.TRUE(null));
            Assert.False(Services.FALSE(null));
            Assert.False(Services.FALSE("true"));
        }

        [Fact]
        public void CheckServicesThrowsForAMissingImplementation()
        {
            Assert.Throws<Exception>(() => Services.CheckServices(null));
        }
    }

    public class LogMessagesTests
    {
        private static void CallerOfLogError()
        {
            LogMessages.LogError("disk\r\nfull");
        }

        [Fact]
        public void AnErrorEntryNamesItsTypeMessageAndCaller()
        {
            using (TraceCapture trace = new TraceCapture())
            {
                CallerOfLogError();
                Assert.Contains("    disk--full\r\n", trace.Text);
                Assert.Contains("MessageErrorCalled by: VELVIVEX.Tests.LogMessagesTests::CallerOfLogError", trace.Text);
                Assert.Contains(new string('*', 120), trace.Text);
            }
        }

        [Fact]
        public void AnExceptionEntryPutsTheTextBeforeTheMessageAndKeepsTheStack()
        {
            using (TraceCapture trace = new TraceCapture())
            {
                try { throw new InvalidOperationException("broken"); }
                catch (Exception e) { LogMessages.Exception(e, "While loading:"); }
                Assert.Contains("While loading: broken", trace.Text);
                Assert.Contains("MessageExceptionCalled by: VELVIVEX.Tests.LogMessagesTests::AnExceptionEntryPutsTheTextBeforeTheMessageAndKeepsTheStack", trace.Text);
                Assert.Contains("System.InvalidOperationException: broken", trace.Text);
            }
        }

        [Fact]
        public void TheReportCallsLogAndThrow()
        {
            using (TraceCapture trace = new TraceCapture())
            {
                ArgumentNullException argument = Assert.Throws<ArgumentNullException>(() => LogMessages.ReportNullArgumentAndThrowException("fileName"));
                Assert.Equal("fileName", argument.ParamName);
                Assert.Contains(Services.NullParameters + "fileName", trace.Text);

                Assert.Throws<NullReferenceException>(() => LogMessages.ReportNullObjectAndThrowException("handle"));
                LogMessages.ReportNullObject("culture");
                Assert.Contains("handle", trace.Text);
                Assert.Contains("culture", trace.Text);
            }
        }
    }

    public class SLogTests
    {
        [Fact]
        public void TheEntryTextHasCounterTimeTypeAndFullMessage()
        {
            SLog log = new SLog(MessageType.MessageImmediate, null, 0, "full text\r\n");
            log.LogTime = new DateTime(2024, 3, 5, 7, 8, 9, 10);
            string text = log.ToString();

            Assert.StartsWith(log.MyCounter.ToString("0000000000") + ": 2024-03-05 07:08:09:010    --No message--\r\n", text);
            Assert.Contains(" MessageImmediate", text);
            Assert.Contains("full text\r\n" + new string('-', 120) + "\r\n", text);
            Assert.Equal(log.MyCounter + 1, new SLog(MessageType.MessageError, "", 0).MyCounter);
            Assert.Equal("--Empty message--", new SLog(MessageType.MessageError, "", 9).Message);
        }

        [Fact]
        public void TabularDataHasNoSeparatorRow()
        {
            string text = new SLog(MessageType.MessageTabularData, "row", 0).ToString();
            Assert.DoesNotContain("***", text);
            Assert.DoesNotContain("---", text);
            Assert.EndsWith(")\r\n\r\n", text);
        }

        [Fact]
        public void SnapshotsShowTheirIdAndName()
        {
            CccComponent component = new CccComponent { Name = "Runtime", Args = new[] { "a" } };
            CCC ccc = new CCC { Id = 7, ProcessId = 1, components = new List<CccComponent> { component } };
            Assert.Equal("7", ccc.ToString());
            Assert.Equal("Runtime", component.ToString());
        }
    }

    public class AttributeTests
    {
        private static SettingAttribute Setting(UNITS unit, string range, string defaultValue)
        {
            return new SettingAttribute("t", "n", SETTINGTYPES.Usability, unit, range, "l", defaultValue, "loc", "d", true, PATHTYPES.Relative);
        }

        [Fact]
        public void EachUnitNormalisesRangeAndDefault()
        {
            SettingAttribute array = Setting(UNITS.Array, "Low$$High", "Mid");
            Assert.Equal("Low", array.Default);
            Assert.Equal("", Setting(UNITS.Array, "Low", "Low").Range);

            SettingAttribute boolean = Setting(UNITS.Boolean, "", "yes");
            Assert.Equal("False", boolean.Default);
            Assert.Equal("False$$True", boolean.Range);
            Assert.Equal("True", Setting(UNITS.Boolean, "", "TRUE").Default);

            SettingAttribute integer = Setting(UNITS.Int, "0$$100", "150");
            Assert.Equal("0$$100$$1", integer.Range);
            Assert.Equal("100", integer.Default);
            Assert.Equal("5", Setting(UNITS.Int, "5$$10", "x").Default);
            Assert.Equal("10", Setting(UNITS.Int, "$$10", "3").Default);
            Assert.Equal("4", Setting(UNITS.Int, "0$$100$$4", "6").Default);

            Assert.Equal("0$$7$$1", Setting(UNITS.Long, "abc$$7", "9").Range);
            Assert.Equal("7", Setting(UNITS.Long, "1$$7", "9").Default);
            Assert.Equal("10", Setting(UNITS.Long, "0$$100$$10", "13").Default);

            Assert.Equal((2.5).ToString(), Setting(UNITS.Real, "1$$2.5".Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), "3").Default);

            SettingAttribute text = Setting(UNITS.String, "any", "thing");
            Assert.Equal("any", text.Range);
            Assert.Equal("thing", text.Default);
        }

        [Fact]
        public void TheUsabilityConstructorFallsBackToEveryOne()
        {
            SettingAttribute kept = new SettingAttribute("t", "NoBody", "loc", "d");
            Assert.Equal("NoBody", kept.Default);
            Assert.Equal("Accessible", kept.Name);
            Assert.Equal(UNITS.Array, kept.Unit);
            Assert.Equal("EveryOne", new SettingAttribute("t", "Someone", "loc", "d").Default);
        }

        [Fact]
        public void NullArgumentsAreRefused()
        {
            Assert.Throws<ArgumentNullException>(() => new SettingAttribute("t", null, "loc", "d"));
            Assert.Throws<ArgumentNullException>(() => Setting(UNITS.Int, null, "1"));
            Assert.Throws<ArgumentNullException>(() => new ComponentAttribute(true, null, 1, "a.dll", "A", true));
            Assert.Throws<ArgumentNullException>(() => new ComponentAttribute(true, "Alt + 2", 1, null, "A", true));
            Assert.Throws<ArgumentNullException>(() => new ComponentAttribute(true, "Alt + 2", 1, "a.dll", null, true));
            Assert.Equal(-1, new ComponentAttribute(false, "", -1, "a.dll", "A", true).NumberOfCCC);
        }
    }

    public class GenerationsTests
    {
        [Fact]
        public void SettingsKeepTheirDefaultsUntilSet()
        {
            Assert.Equal(3, Generations.Version);
            Assert.Equal(AppProductType.Other, Generations.ProductType);
            Assert.Equal(NETVersionType.NET3, Generations.NETVersion);
        }
    }

    public class CCCTimerTests
    {
        [Fact]
        public void EachStartBumpsTheTagThatTheTickCarries()
        {
            CCCTimer timer = new CCCTimer();
            List<int> ticks = new List<int>();
            ManualResetEvent ticked = new ManualResetEvent(false);
            timer.TimerElapsed += tag => { lock (ticks) ticks.Add(tag); ticked.Set(); };

            timer.StartTimer(60);
            timer.StartTimer(1);
            Assert.Equal(2, timer.Tag);
            Assert.True(timer.Enabled);
            Assert.True(ticked.WaitOne(5000));
            Assert.Equal(new[] { 2 }, ticks.ToArray());

            timer.StartTimer(1);
            timer.StopTimer();
            Assert.False(timer.Enabled);
            Thread.Sleep(1500);
            Assert.Equal(new[] { 2 }, ticks.ToArray());
            timer.Dispose();
            Assert.Throws<ArgumentException>(() => timer.StartTimer(0));
        }
    }

    public class ActionDescriptorTests
    {
        [Fact]
        public void DescriptorsNameTheirActionAndSink()
        {
            CasteActionDescriptor caste = new CasteActionDescriptor("Display", "Rotate", false);
            Assert.Equal("Caste Actions", caste.SinkName);
            Assert.Equal("Rotate", caste.Name);
            Assert.False(caste.Visible);

            AdapterActionDescriptor adapter = new AdapterActionDescriptor("Display", "A", "Reset");
            Assert.Equal("A.Reset", adapter.Name);
            Assert.Equal("Reset", adapter.DisplayName);
            Assert.Equal("Adapter Actions", adapter.SinkName);
            Assert.True(adapter.Visible);

            AspectActionDescriptor aspect = new AspectActionDescriptor("Display", "A", "Colour", "Reset");
            Assert.Equal("Aspect Actions", aspect.SinkName);
            Assert.Equal("A.Reset", aspect.Name);
            Assert.False(aspect.Global);

            LaunchActionDescriptor launch = new LaunchActionDescriptor("notepad", "-x", "Edit");
            Assert.Equal("Application Launch Actions", launch.SinkName);
            Assert.Equal("Edit", launch.Name);
        }

        [Fact]
        public void TheProfileNameIsShownForTheExactUICulture()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Dictionary<string, string> names = new Dictionary<string, string> { { "de-DE", "Spielen" } };
                ProfileActionDescriptor profile = new ProfileActionDescriptor("Gaming", names);
                Assert.Equal("Profile Actions", profile.SinkName);

                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                Assert.Equal("Spielen", profile.DisplayedProfileName);
                Assert.Equal("Gaming", new ProfileActionDescriptor("Gaming").DisplayedProfileName);

                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-AT");
                Assert.Equal("Gaming", profile.DisplayedProfileName);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }
    }
}
