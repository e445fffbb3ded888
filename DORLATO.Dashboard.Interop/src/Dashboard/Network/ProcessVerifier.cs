/*
 * Decides whether an executable file, or the process behind a given process id, may be trusted.
 * CanTrust first accepts paths listed in the TrustedApps settings. Otherwise it calls the private
 * Verify, which accepts a file whose Authenticode signature passes WinVerifyTrust and whose signer
 * is accepted by VerifyCertificate, and otherwise falls back to comparing the file's length and
 * hashes with a signed stored thumbprint. The process overload first checks that bytes in the
 * target process at a caller-given address match an expected SID, then resolves the image path and
 * runs the same file check. The constructor captures the entry assembly's path, directory and
 * signing certificate, and that certificate is the reference publisher for every later check.
 */
namespace DORLATO.Dashboard.Interop
{
    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Helpers;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Interop.Properties;
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Text.RegularExpressions;
    using Factory = DORLATO.DashBoard.Core.Factory;
    using Utils = DORLATO.DashBoard.Core.Utils;

    internal sealed class ProcessVerifier : IProcessVerifierHelper
    {
        private string assemblyDirectory;
        private string assemblyLocation;
        /// <summary>
        /// Reference publisher certificate taken from the entry assembly. It is null when that
        /// assembly is unsigned or reading it failed, and then no signer can equal it, so only the
        /// configured certificate list or the thumbprint route can succeed.
        /// </summary>
        private X509Certificate assemblyPublisherCertificate;
        private IPathsHelper pathsHelper;

        /// <summary>
        /// Releases the handle that the process overload of Verify opens; it is called from that
        /// method's finally block, so every path after a successful open closes it.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// WINTRUST_ACTION_GENERIC_VERIFY_V2: the Authenticode policy, which checks the file's
        /// content against its signature.
        /// </summary>
        private static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// Returns zero when the file's signature is trusted under the given policy;
        /// VerifySignature treats every other value as failure.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid actionId, ref WinTrustData data);

        /// <summary>
        /// Only the size and the path are filled in; the file handle and known subject stay zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WinTrustFileInfo
        {
            public int StructSize;
            public string FilePath;
            public IntPtr File;
            public IntPtr KnownSubject;
        }

        /// <summary>
        /// WINTRUST_DATA for one file, with no UI, no revocation check (the chain check does it)
        /// and no state kept.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public int StructSize;
            public IntPtr PolicyCallbackData;
            public IntPtr SIPClientData;
            public int UIChoice;
            public int RevocationChecks;
            public int UnionChoice;
            public IntPtr FileInfo;
            public int StateAction;
            public IntPtr StateData;
            public IntPtr URLReference;
            public int ProvFlags;
            public int UIContext;
        }

        /// <summary>
        /// The steps run in this order because the directory and the certificate are both derived
        /// from the entry assembly path stored first.
        /// </summary>
        public ProcessVerifier()
        {
            this.SetEntryAssemblyPath(Assembly.GetEntryAssembly().Location);
            this.SetAppDirectory(Path.GetDirectoryName(this.GetEntryAssemblyPath()));
            this.SetSigningCertificate(this.TryGetAssemblyPublisherCertificate(this.GetEntryAssemblyPath()));
            this.SetPathsHelper(Factory.Instance.Helpers.CreatePathsHelper());
        }

        public string GetEntryAssemblyPath()
        {
            return this.assemblyLocation;
        }

        private void SetEntryAssemblyPath(string value)
        {
            this.assemblyLocation = value;
        }

        public string GetAppDirectory()
        {
            return this.assemblyDirectory;
        }

        private void SetAppDirectory(string value)
        {
            this.assemblyDirectory = value;
        }

        public X509Certificate GetSigningCertificate()
        {
            return this.assemblyPublisherCertificate;
        }

        private void SetSigningCertificate(X509Certificate value)
        {
            this.assemblyPublisherCertificate = value;
        }

        public IPathsHelper GetPathsHelper()
        {
            return this.pathsHelper;
        }

        private void SetPathsHelper(IPathsHelper value)
        {
            this.pathsHelper = value;
        }

        /// <summary>
        /// An exact entry in the configured path list skips every signature check; a null list is
        /// treated as empty and the file goes on to Verify.
        /// </summary>
        public bool CanTrust(string imagePath)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString14, imagePath);
            if ((TrustedApps.Default.Paths != null) && TrustedApps.Default.Paths.Contains(imagePath))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString57, imagePath);
                return true;
            }
            return this.Verify(imagePath);
        }

        /// <summary>
        /// Reads exactly sid.Length bytes from the target process at pSid and demands a full read
        /// that matches sid byte for byte; for a 28-byte sid, a read that returns 20 bytes fails.
        /// Only after that is the process's image path resolved and checked like any other file.
        /// </summary>
        public bool Verify(int pid, IntPtr pSid, byte[] sid)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString81, pid);
            IntPtr processHandle = KernelNativeMethods.OpenProcess(NativeHandleKind.VirtualMemoryRead, false, pid);
            // A zero handle means the process could not be opened with the requested access; this
            // counts as untrusted, and there is no handle to close.
            if (processHandle == IntPtr.Zero)
            {
                return false;
            }
            try
            {
                byte[] dst = new byte[sid.Length];
                int bytesRead = 0;
                if (!KernelNativeMethods.ReadProcessMemory(processHandle, pSid, dst, dst.Length, out bytesRead))
                {
                    return false;
                }
                if (bytesRead != dst.Length)
                {
                    return false;
                }
                if (!Utils.ListEquals((IList)sid, (IList)dst))
                {
                    return false;
                }
            }
            finally
            {
                CloseHandle(processHandle);
            }
            // This runs outside the try block, so an exception from GetProcessById reaches the
            // caller instead of yielding false.
            Process processById = Process.GetProcessById(pid);
            string filePathFromProcess = null;
            // Short-circuit order matters: the file is verified only when a path was resolved and
            // the file exists on disk.
            return (this.GetPathsHelper().TryGetProcessPath(processById, out filePathFromProcess) && File.Exists(filePathFromProcess)) && this.Verify(filePathFromProcess);
        }

        /// <summary>
        /// A signed file passes when its certificate was read, its content matches the signature
        /// and the signer is accepted. Any failure on that route, including a valid signature by a
        /// signer that is not accepted, still leaves the thumbprint comparison as a second chance.
        /// </summary>
        private bool Verify(string imagePath)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString94, imagePath);
            X509Certificate imagePublisherCertificate = this.TryGetAssemblyPublisherCertificate(imagePath);
            // The certificate counts only when the file's content matches its signature.
            if ((imagePublisherCertificate != null) && this.VerifySignature(imagePath) && this.VerifyCertificate(imagePublisherCertificate))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString107, imagePath);
                return true;
            }
            bool flag = this.VerifyThumbprint(imagePath);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString112, imagePath, flag);
            return flag;
        }

        /// <summary>
        /// When the chain validates, the signer must equal the reference certificate or match a
        /// configured entry. When the chain fails, only a byte-for-byte copy of the reference
        /// certificate passes, and the configured list is never consulted.
        /// </summary>
        private bool VerifyCertificate(X509Certificate signedAssemblyCertificate)
        {
            X509Certificate2 certificate = new X509Certificate2(signedAssemblyCertificate);
            bool flag = this.VerifyChain(certificate);
            bool isPublisherCertificate;
            if (flag)
            {
                isPublisherCertificate = signedAssemblyCertificate.Equals(this.GetSigningCertificate());
            }
            else
            {
                // VerifyCertificatePublicKey names its parameters the other way round, but its
                // comparison is symmetric, so the argument order does not change the result.
                isPublisherCertificate = this.VerifyCertificatePublicKey(signedAssemblyCertificate, this.GetSigningCertificate());
            }
            if (isPublisherCertificate)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString123, certificate.Subject, certificate.Thumbprint, flag);
                return true;
            }
            if (!flag)
            {
                TraceWriter.WriteLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString153);
                return false;
            }
            if (TrustedApps.Default.Certificates != null)
            {
                // Each entry is tried first as a case-insensitive regular expression against the
                // subject, then as a literal thumbprint compared ignoring case. The first hit
                // accepts, and an exhausted or null list falls through to false.
                foreach (string str in TrustedApps.Default.Certificates)
                {
                    if (RegexHelper.IsRegexMatch(certificate.Subject, str, RegexOptions.IgnoreCase))
                    {
                        TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString164, certificate.Subject, certificate.Thumbprint);
                        return true;
                    }
                    if (string.Equals(str, certificate.Thumbprint, StringComparison.CurrentCultureIgnoreCase))
                    {
                        TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString175, certificate.Subject, certificate.Thumbprint);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The file info is copied into unmanaged memory because WinTrustData refers to it by
        /// pointer.
        /// </summary>
        private bool VerifySignature(string filePath)
        {
            WinTrustFileInfo fileInfo = new WinTrustFileInfo { StructSize = Marshal.SizeOf(typeof(WinTrustFileInfo)), FilePath = filePath };
            IntPtr fileInfoPointer = Marshal.AllocHGlobal(fileInfo.StructSize);
            try
            {
                Marshal.StructureToPtr(fileInfo, fileInfoPointer, false);
                // WTD_UI_NONE (2), WTD_REVOKE_NONE (0), WTD_CHOICE_FILE (1).
                WinTrustData data = new WinTrustData { StructSize = Marshal.SizeOf(typeof(WinTrustData)), UIChoice = 2, RevocationChecks = 0, UnionChoice = 1, FileInfo = fileInfoPointer };
                int result = WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, ref data);
                return result == 0;
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Verbose, TraceSwitches.Debugging, exception);
                return false;
            }
            finally
            {
                // DestroyStructure frees the unmanaged copy of FilePath written by StructureToPtr
                // before the block itself is released; without it that string would stay
                // allocated.
                Marshal.DestroyStructure(fileInfoPointer, typeof(WinTrustFileInfo));
                Marshal.FreeHGlobal(fileInfoPointer);
            }
        }

        /// <summary>
        /// Uses the framework's default chain check on the certificate. An invalid chain and an
        /// exception both produce false, and a chain failure is logged with the subject and
        /// thumbprint.
        /// </summary>
        private bool VerifyChain(X509Certificate2 cert)
        {
            try
            {
                bool flag = cert.Verify();
                if (flag)
                {
                    return true;
                }
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString188, cert.Subject, cert.Thumbprint);
                return false;
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Verbose, TraceSwitches.Debugging, exception);
                return false;
            }
        }

        /// <summary>
        /// Despite its name, this compares the complete raw certificate data, not only the key. Two
        /// references to the same object, including two nulls, count as equal, exactly one null
        /// does not, and any exception counts as a mismatch.
        /// </summary>
        private bool VerifyCertificatePublicKey(X509Certificate expectedCert, X509Certificate signedAssemblyCert)
        {
            try
            {
                if (ReferenceEquals(expectedCert, signedAssemblyCert))
                {
                    return true;
                }
                if ((expectedCert == null) || (signedAssemblyCert == null))
                {
                    return false;
                }
                byte[] rawCertData = expectedCert.GetRawCertData();
                byte[] buffer2 = signedAssemblyCert.GetRawCertData();
                return Utils.ListEquals((IList)rawCertData, (IList)buffer2);
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Verbose, TraceSwitches.Debugging, exception);
                return false;
            }
        }

        /// <summary>
        /// Needs a stored thumbprint that was both loaded for this file and signed; if either is
        /// missing the result is false before the file is hashed. The freshly computed length and
        /// hashes are then compared with the stored element.
        /// </summary>
        private bool VerifyThumbprint(string filePath)
        {
            PersistentSignedElement<ContentThumbprint> element = new PersistentSignedElement<ContentThumbprint> {
                FileName = filePath
            };
            element.Load();
            if (!element.IsElementLoadedFromFile || !element.IsSigned)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString205, filePath, element.IsElementLoadedFromFile, element.IsSigned);
                return false;
            }
            ContentThumbprint thumbprint = this.CalculateThumbprint(filePath);
            return thumbprint.Equals(element.Element);
        }

        /// <summary>
        /// The length is taken before hashing, and the seek rewinds the stream to the start after
        /// the MD5 pass so that SHA1 is also computed from the beginning of the file.
        /// </summary>
        private ContentThumbprint CalculateThumbprint(string filePath)
        {
            ContentThumbprint thumbprint;
            using (FileStream stream = File.OpenRead(filePath))
            {
                thumbprint = new ContentThumbprint {
                    Length = stream.Length,
                    MD5 = HashHelper.GetMD5HashBytes(stream)
                };
                stream.Seek(0L, SeekOrigin.Begin);
                thumbprint.SHA1 = HashHelper.GetSHA1HashBytes(stream);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString216, filePath, thumbprint);
            }
            return thumbprint;
        }

        /// <summary>
        /// Returns the Authenticode signer certificate, or null when none comes back or reading
        /// throws, for example for an unsigned file. Both outcomes are logged, and callers treat
        /// null as not signed.
        /// </summary>
        private X509Certificate TryGetAssemblyPublisherCertificate(string assemblyPath)
        {
            try
            {
                X509Certificate from = X509Certificate.CreateFromSignedFile(assemblyPath);
                if (from != null)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString229, assemblyPath, from.Subject);
                    return from;
                }
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Debugging, Resources.PeriodString240, assemblyPath);
                return from;
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Verbose, TraceSwitches.Debugging, exception);
                return null;
            }
        }
    }
}
