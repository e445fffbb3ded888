/*
 * Holds the flags and the _NDIS_Entry_Parma value for an NDIS connect call, exposed through paired
 * get/set methods with no validation.
 */
using BradaBex;

namespace DORLATO
{
    /// <summary>
    /// Class that holds the connection flags
    /// and the <see cref="BradaBex._NDIS_Entry_Parma"/> instance.
    /// </summary>
    internal sealed class NdisConnectParams
    {
        private NdisConnectFlags m_connectionType;
        private _NDIS_Entry_Parma m_connectionParameter;

        /// <summary>
        /// A fresh instance starts with a default _NDIS_Entry_Parma and the AttachOP flag, so it
        /// can be read before either setter is called.
        /// </summary>
        public NdisConnectParams()
        {
            SetParameters(default(_NDIS_Entry_Parma));
            SetFlags(NdisConnectFlags.AttachOP);
        }

        public NdisConnectFlags GetFlags()
        {
            return m_connectionType;
        }

        public void SetFlags(NdisConnectFlags connectionType)
        {
            m_connectionType = connectionType;
        }

        public _NDIS_Entry_Parma GetParameters()
        {
            return m_connectionParameter;
        }

        public void SetParameters(_NDIS_Entry_Parma connectionParameter)
        {
            m_connectionParameter = connectionParameter;
        }
    }
}
