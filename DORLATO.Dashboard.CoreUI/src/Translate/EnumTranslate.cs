using System;
using System.Windows;
using System.Windows.Data;
using DORLATO.Dashboard.CoreUI.Converters;

namespace DORLATO.Dashboard.CoreUI.Translate
{
    /// <summary>
    /// implements a multi binding for enum translations
    /// </summary>
    public class EnumTranslate : MultiBinding
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the Converter Prefix
        /// </summary>
        public string Prefix
        {
            // Prefix and FallbackKey live on this binding's own converter instance, so each
            // EnumTranslate configures only itself.
            get { return EnumConverter.Prefix; }
            set { EnumConverter.Prefix = value; }
        }

        /// <summary>
        /// Gets or sets the resource file to be used to resolve the translation. The default is the default translations file
        /// </summary>
        public string ResourceFile
        {
            get{ return EnumConversions.ResourceFile;}
            set{ EnumConversions.ResourceFile = value;}
        }

        /// <summary>
        /// Gets or sets the Default Key to use with the EnumTranslate Converter if the enum is null
        /// </summary>
        public string FallbackKey
        {
            get { return EnumConverter.DefaultKey; }
            set { EnumConverter.DefaultKey = value; }
        }

        /// <summary>
        /// Gets or sets the binding path
        /// </summary>
        public PropertyPath BindingPath
        {
            get { return Element.Path; }
            set { Element.Path = value;}
        }

        /// <summary>
        /// Gets the enum translate element of this converter
        /// </summary>
        protected Binding Element { get; private set; }

        /// <summary>
        /// Gets the converter used to translate the enum
        /// </summary>
        protected EnumTranslateConverter EnumConverter { get; private set; }

        /// <summary>
        /// Gets the enum Translation element of this MultiBinding
        /// </summary>
        protected Translate EnumConversions { get; private set; }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumTranslate"/> class.
        /// </summary>
        public EnumTranslate()
        {
            // Binding order matters to the converter: Bindings[0] yields the enum value and
            // Bindings[1] the translation context.
            EnumConverter = new EnumTranslateConverter();
            Converter = EnumConverter;
            Element = new Binding();
            this.Bindings.Add(Element);

            // A null key makes TranslateContext return the resource manager instead of one string,
            // which the converter uses to look up enum names.
            EnumConversions = new Translate(null);
            this.Bindings.Add(EnumConversions);
        }

        #endregion Public Constructors
    }
}
