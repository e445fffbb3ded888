/*
 * A read-only culture-aware label. Every read of Value looks up ResourceKey in ResourceFile
 * through the culture helper, so the text follows the current culture.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class CultureAwareLabel : CultureAware<string>
    {
        [XmlAttribute]
        public string ResourceKey { get; set; }

        [XmlAttribute]
        public string ResourceFile { get; set; }

        protected override string GetValue()
        {
            // Depends on UICultureHelper having been set by the base constructor.
            return UICultureHelper.GetResourceString(ResourceFile, ResourceKey);            
        }

        protected override void SetValue(string value)
        {
            // Setting Value always throws.
            throw new NotSupportedException();
        }
    }
}
