using System;

namespace Broadband.Connectivity
{
    [Flags]
    internal enum NetworkTechnology : uint
    {
        Custom = 0x80000000,
        None = 0x00000000,
        Gprs = 0x00000001,
        Edge = 0x00000002,
        Umts = 0x00000004,
        Hsdpa = 0x00000008,
        Hsupa = 0x00000010,
        Lte = 0x00000020,
        Rtt = 0x00010000,
        Evdo = 0x00020000,
        EvdoReva = 0x00040000,
        Evdv = 0x00080000,
        Rtt3 = 0x00100000,
        EvdoRevb = 0x00200000,
        Umb = 0x00400000,
        SecondG = Gprs | Edge,
        ThreeG = Umts,
        ThreeGPlus = Hsdpa | Hsupa,
        FourG = Lte,
        All = SecondG | ThreeG | ThreeGPlus | FourG
    }
}
