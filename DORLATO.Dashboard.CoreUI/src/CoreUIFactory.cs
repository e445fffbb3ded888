using System.Collections.Generic;
using System.Resources;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Resources;

namespace DORLATO.Dashboard.CoreUI
{
    /// <summary>
    /// Creates the CoreUI services. The client sets one as Factory.Instance.CoreUI at start.
    /// </summary>
    public class CoreUIFactory : ICoreUIFactory
    {
        private readonly object syncRoot = new object();
        private IUICultureHelper uiCultureHelper;

        /// <summary>
        /// The helper shared by the whole application, created on first use.
        /// </summary>
        public IUICultureHelper UICultureHelper
        {
            get
            {
                lock (this.syncRoot)
                {
                    if (this.uiCultureHelper == null)
                    {
                        this.uiCultureHelper = CreateUICultureHelper();
                    }

                    return this.uiCultureHelper;
                }
            }
        }

        /// <summary>
        /// A new helper holding the client's translation tables (ClientResource.ResourceManagers,
        /// by their names); plug-ins register their own tables later.
        /// </summary>
        public IUICultureHelper CreateUICultureHelper()
        {
            var helper = new UICultureHelper();

            foreach (KeyValuePair<string, ResourceManager> table in ClientResource.ResourceManagers)
            {
                helper.Register(table.Value, table.Key);
            }

            return helper;
        }
    }
}
