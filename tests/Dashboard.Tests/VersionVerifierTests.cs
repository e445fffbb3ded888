/*
 * Runs the version-check program's non-public static Handle and Main through reflection against
 * one of the project's own assemblies. Main is checked through Environment.ExitCode, which is
 * reset to 0 so later tests start clean.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Dashboard.Tests
{
    public class VersionVerifierTests
    {
        static readonly Type Program = Type.GetType("DORLATO.DashBoard.VersionVerifier.Program, DORLATO.DashBoard.VersionVerifier", true);

        // A real PE file with a version resource: one of the project's own assemblies (3.0.0.0).
        static readonly string Dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DORLATO.Dashboard.Resources.dll");

        static int Handle(params string[] args)
        {
            // Handle takes one string[] parameter, so the array is wrapped as the single element
            // of the argument array.
            var result = Program.GetMethod("Handle", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            return Convert.ToInt32(result);
        }

        [Theory]
        [InlineData("1.0", 0)]
        [InlineData("3.0.0.0", 0)]
        [InlineData("3.0.0.1", 1)]
        [InlineData("3.1", 1)]
        public void ComparesTheFileVersionWithTheMinimum(string minimum, int exitCode)
        {
            Assert.Equal(exitCode, Handle(Dll, minimum));
        }

        [Fact]
        public void MissingFileAndMissingArgument()
        {
            Assert.Equal(1, Handle("no-such-driver.sys", "1.0"));
            Assert.Equal(2, Handle(Dll));
        }

        [Fact]
        public void MainSetsTheExitCode()
        {
            try
            {
                Program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { Dll, "9.0" } });
                Assert.Equal(1, Environment.ExitCode);
            }
            finally
            {
                Environment.ExitCode = 0;
            }
        }
    }
}
