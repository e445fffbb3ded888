using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.UI;

namespace DORLATO.Dashboard.Client.Factories
{
    /// <summary>
    /// Factory to create collections.
    /// </summary>
    internal class ListsFactory : UI.ListsFactory
    {
        #region Methods

        /// <summary>
        /// Creates the sms collection.
        /// </summary>
        public override ThreadSafeList<Sms> CreateSmsCollection()
        {
            // Overrides the base factory so that SMS collections in the client are SmsList
            // instances.
            return new SmsList();
        }

        #endregion
    }
}
