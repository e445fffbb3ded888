/*
 * Static tables of culture-aware unit labels for speeds in bits and in bytes, for byte volumes,
 * and for time. Each label names a resource file and a key to look up. The lists are built once in
 * the static constructor and shared by every caller, so changing an entry changes the labels seen
 * everywhere. Formatters pick labels by position, so the order of each list is part of its
 * contract.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Formatters
{
    public class Units
    {
        #region Public Properties

        public static List<CultureAwareLabel> SpeedBits { get; private set; }

        public static List<CultureAwareLabel> SpeedBytes { get; private set; }

        public static List<CultureAwareLabel> VolumeBytes { get; private set; }

        public static List<CultureAwareLabel> Time { get; private set; }

        #endregion
        
        #region Constructors

        static Units()
        {
            // The three size lists run from the base unit through kilo, mega, giga and tera, one
            // step per index. RateFormatter moves one index for each division by DivideBy, so
            // index 2 must be mega. Reordering or inserting an entry would print the wrong unit
            // for every scaled value.
            SpeedBits = new List<CultureAwareLabel>() 
            { 
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBitsFile, ResourceKey = UnitsKeys.One },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBitsFile, ResourceKey =  UnitsKeys.Kilo },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBitsFile, ResourceKey =  UnitsKeys.Mega },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBitsFile, ResourceKey =  UnitsKeys.Giga },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBitsFile, ResourceKey =  UnitsKeys.Tera }
            };

            SpeedBytes = new List<CultureAwareLabel>() 
            { 
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBytesFile, ResourceKey =  UnitsKeys.One },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBytesFile, ResourceKey =  UnitsKeys.Kilo },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBytesFile, ResourceKey =  UnitsKeys.Mega },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBytesFile, ResourceKey =  UnitsKeys.Giga },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.SpeedBytesFile, ResourceKey =  UnitsKeys.Tera }
            };
            
            VolumeBytes = new List<CultureAwareLabel>() 
            { 
                new CultureAwareLabel() { ResourceFile = UnitsKeys.VolumeBytesFile, ResourceKey =  UnitsKeys.One },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.VolumeBytesFile, ResourceKey =  UnitsKeys.Kilo },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.VolumeBytesFile, ResourceKey =  UnitsKeys.Mega },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.VolumeBytesFile, ResourceKey =  UnitsKeys.Giga },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.VolumeBytesFile, ResourceKey =  UnitsKeys.Tera }
            };

            // Time runs seconds, minutes, hours, days, matching the amounts array in
            // TimeSpanFormatter.ToLongString and the TimeUnit values compared against its index.
            // Adding or reordering entries would shift the labels printed there. It has no fifth
            // entry, so that method must never index past days.
            Time = new List<CultureAwareLabel>() 
            { 
                new CultureAwareLabel() { ResourceFile = UnitsKeys.TimeFile, ResourceKey =  UnitsKeys.Seconds },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.TimeFile, ResourceKey =  UnitsKeys.Minutes },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.TimeFile, ResourceKey =  UnitsKeys.Hours },
                new CultureAwareLabel() { ResourceFile = UnitsKeys.TimeFile, ResourceKey =  UnitsKeys.Days }
            };
        }
        #endregion        
    }
}
