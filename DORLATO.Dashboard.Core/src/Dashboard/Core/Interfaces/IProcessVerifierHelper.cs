/*
 * Declares a check of a byte value at a memory address of a process, and a CanTrust check on a
 * path.
 */
using System;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IProcessVerifierHelper
    {
        bool Verify(int processId, IntPtr memoryAddress, byte[] value);
        bool CanTrust(string path);
    }
}
