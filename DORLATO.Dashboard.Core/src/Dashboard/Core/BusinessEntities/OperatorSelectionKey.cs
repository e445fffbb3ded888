/*
 * Carries an operator code and IMSI that OperatorPlugin scores plugins against.
 */
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class OperatorSelectionKey
    {
        public string Code { get; set; }
        public string Imsi { get; set; }
    }
}
