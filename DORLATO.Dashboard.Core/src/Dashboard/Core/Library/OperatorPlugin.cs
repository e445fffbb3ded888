/*
 * Base for plugins that score how well they fit an operator. An exact code match returns
 * SameCodeMetric; otherwise the first IMSI pattern that matches returns its own metric; otherwise
 * FallbackMetric is returned.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.Library
{
    public abstract class OperatorPlugin : IPluginSupport<OperatorSelectionKey>
    {
        public ImsiSelectionMetrics ImsiMetrics { get; private set; }
        public abstract string Code { get; }
        protected int SameCodeMetric { get; set; }
        protected int FallbackMetric { get; set; }

        protected OperatorPlugin()
        {
            ImsiMetrics = new ImsiSelectionMetrics();
            SameCodeMetric = int.MaxValue;
            // These defaults make an exact code match rank highest and a miss rank lowest unless a
            // subclass changes them.
            FallbackMetric = int.MinValue;
        }

        /// <summary>
        /// A null key goes straight to FallbackMetric. Patterns are tried in ImsiMetrics order, so
        /// when several match, the earliest one decides.
        /// </summary>
        public virtual int? GetSupportMetric(OperatorSelectionKey key)
        {
            if (key != null)
            {
                if (key.Code == Code)
                    return SameCodeMetric;
                foreach (ImsiSelectionMetric item in ImsiMetrics)
                    if (RegexHelper.IsRegexMatch(key.Imsi, item.Pattern))
                        return item.Metric;
            }
            return FallbackMetric;
        }
    }
}
