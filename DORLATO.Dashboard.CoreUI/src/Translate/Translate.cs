/*
 * One-way binding whose source is its own TranslateContext and whose path is Value, so the bound
 * target shows whatever the context produces for ResourceKey and ResourceFile; both properties are
 * forwarded to that context.
 */
using System.Xml.Serialization;
using System.Windows.Data;
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using System.Windows.Markup;

namespace DORLATO.Dashboard.CoreUI.Translate
{
    /// <summary>
    /// An automatic translate binding to be used to translation strings in .Net
    /// * you must set the desired culture , in app.xaml or xaml inheritance
    /// </summary>
    public class Translate : Binding
    {
        /// <summary>
        /// Lets XAML pass the key positionally to the one-argument constructor.
        /// </summary>
        [ConstructorArgument("ResourceKey")]
        public string ResourceKey
        {
            get { return Context.ResourceKey; }
            set { Context.ResourceKey = value; }
        }

        public string ResourceFile
        {
            get { return Context.ResourceFile; }
            set { Context.ResourceFile = value; }
        }

        public TranslateContext Context { get; private set; }

        public Translate()
            : base()
        {
            Context = new TranslateContext
            {
                ResourceFile = DORLATO.Dashboard.CoreUI.Properties.GlobalResources.TranslateDefaultFile,
                ResourceKey = DORLATO.Dashboard.CoreUI.Properties.GlobalResources.TranslateDefaultKey
            };

            // One-way because TranslateContext rejects writes to its value.
            Mode = BindingMode.OneWay;
            Source = Context;
            Path = new PropertyPath("Value");
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the default file stays and only the
        /// default key is replaced.
        /// </summary>
        public Translate(string resourceKey)
            : this()
        {
            ResourceKey = resourceKey;
        }
    }
}
