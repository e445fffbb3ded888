/*
 * Checks the UI culture helper made by CoreUIFactory and the duration formatter that reads its
 * unit labels. It covers registering tables under a plug-in name, falling back to the key for
 * missing texts, and coercing any culture to an offered one. The static constructor joins the
 * factory to the shared Factory first.
 */
using System;
using System.Globalization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Formatters;
using DORLATO.Dashboard.CoreUI;
using DORLATO.Dashboard.Resources;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace Dashboard.Tests
{
    // Only the UI culture helper runs here: the rest of CoreUI is WPF, which Mono lacks.
    public class CoreUITests
    {
        /// <summary>
        /// Set only when empty, since Factory is shared with the other test classes in the process.
        /// </summary>
        static CoreUITests()
        {
            // As the client's Initializer joins it; labels made before this would have no helper.
            if (Factory.Instance.CoreUI == null)
            {
                Factory.Instance.CoreUI = new CoreUIFactory();
            }
        }

        [Fact]
        public void DurationIsWrittenWithTheClientsUnitLabels()
        {
            // 1 day, 2 h, 30 min and 15 s cut at Minutes: the seconds are left out.
            Assert.Equal("1d2h30min", TimeSpanFormatter.ToLongString(new TimeSpan(1, 2, 30, 15), TimeUnit.Minutes));
        }

        [Fact]
        public void PluginTablesRegisterOnceAndMissingTextsShowTheirKey()
        {
            var helper = new CoreUIFactory().CreateUICultureHelper();
            var time = ClientResource.ResourceManagers[UnitsKeys.TimeFile];
            var speed = ClientResource.ResourceManagers[UnitsKeys.SpeedBitsFile];

            // TryRegister under a taken name is ignored, and Register accepts the same table again
            // but throws for a different one; Hours therefore still reads from the time table.
            helper.TryRegister(time, "Plugin");
            helper.TryRegister(speed, "Plugin");
            helper.Register(time, "Plugin");
            Assert.Throws<ArgumentException>(() => helper.Register(speed, "Plugin"));
            Assert.Equal("h", helper.GetResourceString("Plugin", UnitsKeys.Hours));

            // A missing key, or a missing table, gives back the key itself.
            Assert.Equal("NoSuchKey", helper.GetResourceString("Plugin", "NoSuchKey"));
            Assert.Equal(UnitsKeys.Hours, helper.GetResourceString("NoSuchTable", UnitsKeys.Hours));
        }

        [Fact]
        public void UICultureIsCoercedToAnOfferedOneAndChangesAreAnnounced()
        {
            var helper = new CoreUIFactory().CreateUICultureHelper();
            helper.CurrentCultureInfo = new CultureInfo("en-GB");
            Assert.Equal("en-US", helper.CurrentCultureInfo.Name);
            int changes = 0;
            helper.CurrentCultureInfoChanged += (s, e) => changes++;

            helper.CurrentCultureInfo = new CultureInfo("fr-CA");
            Assert.Equal("fr-FR", helper.CurrentCultureInfo.Name);
            // Only the first of these two assignments changes the value (fr-CA becomes fr-FR), so
            // exactly one event is raised.
            helper.CurrentCultureInfo = new CultureInfo("fr-FR");
            Assert.Equal(1, changes);

            // A culture with no offered match falls back to the first offered one.
            Assert.Same(helper.Cultures[0], helper.CoerceValue(new CultureInfo("de-DE")));
            helper.CurrentCultureInfo = CultureInfo.InvariantCulture;
            Assert.Same(helper.CoerceValue(CultureInfo.InstalledUICulture), helper.CurrentCultureInfo);
        }
    }
}
