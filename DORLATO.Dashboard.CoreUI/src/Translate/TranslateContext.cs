/*
 * Culture-aware value source read by Translate: with an empty or null ResourceKey the value is the
 * ResourceManager for ResourceFile, otherwise it is the string for that key.
 */
using System;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.CoreUI.Translate
{
    public class TranslateContext : CultureAware<object>
    {
        #region Public Properties

        [XmlAttribute]
        public string ResourceKey { get; set; }

        [XmlAttribute]
        public string ResourceFile { get; set; }

        #endregion Public Properties

        protected override object GetValue()
        {
            if (String.IsNullOrEmpty(ResourceKey))
            {
                return UICultureHelper.GetResourceManager(ResourceFile);
            }
            else
            {
                return UICultureHelper.GetResourceString(ResourceFile, ResourceKey);
            }
        }

        protected override void SetValue(object value)
        {
            // Writing the value throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
