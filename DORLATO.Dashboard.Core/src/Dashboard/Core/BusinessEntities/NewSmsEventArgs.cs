/*
 * Event data created with a fresh Guid and an empty list of SMS containers. Code raising the event
 * fills the list, which stays mutable through Containers.
 */
using System;
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class NewSmsEventArgs : EventArgs
    {
        private Guid _fetchId;

        public Guid FetchId { get { return _fetchId; } }
        private List<SmsContainer> _containers;

        public List<SmsContainer> Containers { get { return _containers; } }

        public NewSmsEventArgs()
        {
            // Each instance gets its own identifier, so two events never share a FetchId.
            _fetchId = Guid.NewGuid();
            _containers = new List<SmsContainer>();
        }
    }
}
