/*
 * Defines a key buffer type that sets its format to encoding when constructed.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using System.Text;

namespace DORLATO.Dashboard.Interop
{
    internal sealed class
        EncodedKeyBuffer
        : EncodedKeyBase
    {
        public EncodedKeyBuffer(byte[] data)
        {
            SetKeyFormat(EncodedKeyFormat.Encoding);
        }
    }
}
