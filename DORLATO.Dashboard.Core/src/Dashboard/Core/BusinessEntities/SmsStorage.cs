/*
 * SmsStorages groups the read, write and receive storages. Each SmsStorage carries a name, counts
 * and its containers, with Containers defaulting to a shared zero-length array.
 */
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SmsStorages
    {
        public SmsStorage Read { get; set; }
        public SmsStorage Write { get; set; }
        public SmsStorage Receive { get; set; }
    }

    public class SmsStorage
    {
        private static readonly SmsContainer[] EmptyContainers = new SmsContainer[0];

        public string Name { get; set; }
        /// <summary>
        /// Nullable, so an unknown count can be told apart from zero.
        /// </summary>
        public int? SmsCount { get; set; }
        public int MaximumSms { get; set; }
        public IList<SmsContainer> Containers { get; set; }
        public bool ContainsOnlyNewContainers { get; set; }

        public SmsStorage()
        {
            // The default array has a fixed size, so calling Add on it throws
            // NotSupportedException; assign a new list before adding.
            Containers = EmptyContainers;
        }
    }
}
