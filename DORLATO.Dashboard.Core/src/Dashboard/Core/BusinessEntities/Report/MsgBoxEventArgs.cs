/*
 * Carries an identifier and a name, and does not derive from EventArgs.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class MsgBoxEventArgs
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
