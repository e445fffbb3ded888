/*
 * String constants naming the access technologies a device can report. Each value equals its field
 * name.
 */
namespace DORLATO.Dashboard.Resources.Generic
{
    /// <summary>
    /// Names of the access technologies that a device reports for its current network.
    /// </summary>
    public static class AccessTechnology
    {
        /// <summary>
        /// As const fields, these values are copied into every assembly that uses them. A changed
        /// value reaches those assemblies only after they are rebuilt.
        /// </summary>
        public const string GSM = "GSM";
        public const string GPRS = "GPRS";
        public const string EGPRS = "EGPRS";
        public const string WCDMA = "WCDMA";
        public const string HSDPA = "HSDPA";
        public const string IS95A = "IS95A";
        public const string IS95B = "IS95B";
        public const string CdmaONEx = "CdmaONEx";
        public const string EvDO = "EvDO";
        public const string CdmonEx_Evdo = "CdmonEx_Evdo";
        public const string EvDOrle = "EvDOrle";
        public const string CdmonEx_EvdoRelA = "CdmonEx_EvdoRelA";
        public const string EvDOrev0 = "EvDOrev0";
        public const string AMPS = "AMPS";
        public const string MCell = "MCell";
        public const string Paging = "Paging";
        public const string hMCell = "hMCell";
        public const string hPCS = "hPCS";
        public const string hIMSI11 = "hIMSI11";
        public const string AGPS = "AGPS";
        public const string AGSP_SPS = "AGSP_SPS";
        public const string Iden = "Iden";
        public const string Idena = "Idena";
        public const string GSMCompact = "GSMCompact";
        /// <summary>
        /// HSDPASupport begins with HSDPA, so a prefix test for HSDPA matches it too. Only an exact
        /// comparison tells the two apart.
        /// </summary>
        public const string HSDPASupport = "HSDPASupport";
        public const string HSUPASupport = "HSUPASupport";
    }
}
