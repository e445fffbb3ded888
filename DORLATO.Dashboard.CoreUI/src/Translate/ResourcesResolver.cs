/*
 * Binding whose converter, a ResourcesResolverConverter, resolves values against a resource
 * manager chosen by file name. Prefix is forwarded to that converter, and setting ResourceFile
 * asks the factory-supplied UI culture helper for the matching ResourceManager and hands it to the
 * converter.
 */
using System;
using System.Windows.Data;
using DORLATO.Dashboard.CoreUI.Converters;

namespace DORLATO.Dashboard.CoreUI.Translate
{
    public class ResourcesResolver : Binding
    {
        private string _resourceFile;

        /// <summary>
        /// Gets or sets the Converter Prefix
        /// </summary>
        public string Prefix
        {
            get { return ResConverter.Prefix; }
            set { ResConverter.Prefix = value; }
        }

        public string ResourceFile
        {
            get {return _resourceFile;}
            set { UpdateResourceManager(value);}
        }

        protected DORLATO.Dashboard.Core.Interfaces.IUICultureHelper UICultureHelper { get; private set; }

        protected DORLATO.Dashboard.CoreUI.Converters.ResourcesResolverConverter ResConverter { get; private set; }

        public ResourcesResolver()
            : base()
        {
            if (DashBoard.Core.Factory.Instance.CoreUI != null)
            {
                UICultureHelper = DashBoard.Core.Factory.Instance.CoreUI.UICultureHelper;
            }

            ResConverter = new ResourcesResolverConverter();
            Converter = ResConverter;
        }

        private void UpdateResourceManager(string resourceFile)
        {

            // Without a UI culture helper the assignment is ignored: neither the stored file name
            // nor the converter's ResourceManager changes, so ResourceFile keeps returning its
            // previous value.
            if (UICultureHelper != null)
            {
                _resourceFile = resourceFile;
                ResConverter.ResourceManager = UICultureHelper.GetResourceManager(resourceFile);
            }

        }

    }

}
