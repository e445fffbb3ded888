/*
 * Checks that the file named by the first argument has at least the version given by the second,
 * looking in the current, Windows and system directories, and reports the outcome only as the
 * process exit code.
 */
using System;

namespace DORLATO.DashBoard.VersionVerifier
{
    /// <summary>
    /// Member values are the exit codes.
    /// </summary>
    enum VerificationResult
    {
        Success = 0,
        OldVersion = 1,
        ArgumentMissing = 2,
        Error = 3,
    }

    class Program
    {
        static void Main(String[] args)
        {
            var result = Handle(args);
            Environment.ExitCode = (int)result;
        }

        static VerificationResult Handle(String[] args)
        {
            // Arguments beyond the first two are ignored.
            if (args.Length < 2)
            {
                return VerificationResult.ArgumentMissing;
            }

            return VerifySafe(args[0], args[1]);
        }

        static VerificationResult VerifySafe(String driverName, String minimalVersion)
        {
            var helper = new VersionHelper();
            // This order sets the search priority, and the first directory that passes ends the
            // search.
            helper.SearchDirectories = new[] { ".", Environment.GetEnvironmentVariable("SystemRoot"), Environment.SystemDirectory };

            try
            {
                var isValid = helper.IsValid(driverName, minimalVersion);

                if (isValid)
                {
                    return VerificationResult.Success;
                }

                return VerificationResult.OldVersion;
            }
            catch
            {
                return VerificationResult.Error;
            }
        }
    }
}
