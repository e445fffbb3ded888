/*
 * Checks core pieces that need no device: the encrypted persistent store, multipart SMS assembly,
 * exception messages, change notification, the thread-safe list, trace helpers and resource
 * lookup. The tests share only the process-wide Factory singleton. The static constructor sets its
 * specific helpers once, and the persistence test points its configuration paths at a fresh
 * folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Formatters;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Resources;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;
using TraceWriter = DORLATO.Dashboard.Core.TraceWriter;

namespace Dashboard.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Runs once before the first test here; Factory.Instance is process-wide, so other test
        /// classes see these helpers too.
        /// </summary>
        static CoreTests()
        {
            // As the client's Initializer joins them.
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
        }

        public class Note
        {
            public string Text { get; set; }
        }

        [Fact]
        public void PersistentElementIsSavedEncryptedAndLoadedBack()
        {
            // A unique folder per run, so no file from another run can be loaded by mistake.
            var directory = Path.Combine(Path.GetTempPath(), "dashboard-tests-" + Guid.NewGuid().ToString("N"));
            Factory.Instance.LocalUserConfigurationPath = directory;
            Factory.Instance.AllUsersConfigurationPath = directory;
            try
            {
                var saved = new PersistentElement<Note> { FileName = "notes", Element = new Note { Text = "secret note" } };
                saved.Save();
                var file = Path.Combine(directory, "notes.dorlato");
                Assert.True(File.Exists(file));
                // The plain text must not appear in the raw bytes, which is how encryption of the
                // stored stream is checked.
                Assert.DoesNotContain("secret note", Encoding.UTF8.GetString(File.ReadAllBytes(file)));

                saved.Element.Text = "second";
                saved.Save();
                // Saving over an existing file is expected to keep the previous one beside it with
                // a .bak suffix.
                Assert.True(File.Exists(file + ".bak"));

                var loaded = new PersistentElement<Note> { FileName = "notes" };
                loaded.Load();
                Assert.True(loaded.IsElementLoadedFromFile);
                Assert.True(loaded.IsLoadedStreamEncrypted);
                Assert.Equal("second", loaded.Element.Text);

                // No such file exists: Load reports that nothing was read, yet still leaves a
                // non-null Element.
                var missing = new PersistentElement<Note> { FileName = "other" };
                missing.Load();
                Assert.False(missing.IsElementLoadedFromFile);
                Assert.NotNull(missing.Element);
            }
            finally
            {
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }
            }
        }

        [Fact]
        public void MultipartSmsIsAssembledInOrder()
        {
            var sms = new Sms();
            var changes = 0;
            // AddPart takes part index, part count and text; part 1 of 2 arrives first, so only
            // the tail is held.
            sms.AddPart(1, 2, "world");
            Assert.True(sms.IsIncomplete);
            Assert.EndsWith("world", sms.Message);

            sms.MessageChanged += (s, e) => changes++;
            sms.IsRead = true;
            // A part already held is a duplicate: it raises no event, and the read flag stays set.
            sms.AddPart(1, 2, "world");
            Assert.True(sms.IsRead);
            Assert.Equal(0, changes);

            // Part 0 completes the message: parts join by index, not by arrival order, the read
            // flag clears and one change is raised.
            sms.AddPart(0, 2, "hello ");
            Assert.False(sms.IsIncomplete);
            Assert.False(sms.IsRead);
            Assert.Equal("hello world", sms.Message);
            Assert.Single(sms.Data);
            Assert.Equal(1, changes);

            // Index 5 is outside a two-part message, so the part is dropped.
            sms.AddPart(5, 2, "dropped");
            Assert.Equal("hello world", sms.Message);
        }

        [Fact]
        public void SimCommandErrorsNameTheCommandAndTheReply()
        {
            Assert.Contains("AT+CPIN?", new SimGeneralException("AT+CPIN?", null).Message);
            var both = new SimGeneralException("AT+CMGS", "+CMS ERROR: 500").Message;
            Assert.Contains("AT+CMGS", both);
            Assert.Contains("+CMS ERROR: 500", both);
            Assert.Contains("ERROR", new SimGeneralException(null, "ERROR").Message);
            // Given an explicit message, the exception uses it as it stands instead of building
            // one from command and reply.
            Assert.Equal("given", new SimGeneralException("AT", "OK", "given", null).Message);
            Assert.Contains("COM3", new SerialPortException("COM3", new IOException(" busy ")).Message);
        }

        [Fact]
        public void SignalStrengthNotifiesOnlyRealChanges()
        {
            var signal = new SignalStrength();
            var names = new List<string>();
            signal.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            signal.Current = 3;
            signal.Current = 3;
            signal.Maximum = 5;

            // Sorted because order is not checked; three names in all means the repeated 3 raises
            // nothing and NotifyValue is raised once across the two real changes.
            names.Sort();
            Assert.Equal(new[] { "Current", "Maximum", "NotifyValue" }, names);
        }

        [Fact]
        public void ThreadSafeListKeepsItsItemsUnderConcurrentWriters()
        {
            var list = new ThreadSafeList<int>();
            // Four writers add 250 values each from disjoint ranges (0 to 249, 250 to 499 and so
            // on), so a lost or doubled add shows as a wrong count or a gap after sorting.
            var writers = new System.Threading.Tasks.Task[4];
            for (int w = 0; w < writers.Length; w++)
            {
                int start = w * 250;
                writers[w] = System.Threading.Tasks.Task.Run(() =>
                {
                    for (int i = start; i < start + 250; i++)
                    {
                        list.Add(i);
                    }
                });
            }
            System.Threading.Tasks.Task.WaitAll(writers);

            Assert.Equal(1000, list.Count);
            list.SortComparer = Comparer<int>.Default;
            list.Sort();
            Assert.Equal(0, list[0]);
            Assert.Equal(999, list[999]);
            Assert.True(list.LoopUntil(i => i == 500, true));
            // Removing 0 shifts every item down one place, so 2 moves from index 2 to index 1.
            list.RemoveAt(0);
            Assert.Equal(1, list.IndexOf(2));
        }

        [Fact]
        public void TraceWriterMasksSecretsAndFiltersByLevel()
        {
            Assert.Equal("****", TraceWriter.Mask("1234"));
            var on = new BooleanSwitch("TestOn", "") { Enabled = true };
            Assert.True(TraceWriter.IsEnabled(TraceWriterLevel.Verbose, on));
            Assert.False(TraceWriter.IsEnabled(TraceWriterLevel.Verbose, new BooleanSwitch("TestOff", "")));
            // Two placeholders but one argument: the test passes only if the call returns without
            // throwing.
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, on, "{0} {1}", "too few");
        }

        [Fact]
        public void PackPathsAndUnitResourcesResolve()
        {
            var helper = new ResourcesHelper { ResourcesAssembly = typeof(Sms).Assembly };
            // Assembly name, then ;component/, then folder and file: the form of a resource linked
            // into a WPF assembly.
            Assert.Equal("DORLATO.Dashboard.Core;component/Resources/Logo.png", helper.GetLinkedResourcePath("Resources", "Logo.png"));
            Assert.Equal("h", ClientResource.ResourceManagers["TimeUnits"].GetString(UnitsKeys.Hours));
            Assert.Equal("Mbit/s", ClientResource.ResourceManagers["SpeedBits"].GetString(UnitsKeys.Mega));
        }
    }
}
