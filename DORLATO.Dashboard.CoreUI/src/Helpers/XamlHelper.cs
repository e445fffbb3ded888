using System.IO;
using System.Windows.Markup;
using DORLATO.Dashboard.CoreUI.Properties;

namespace DORLATO.Dashboard.CoreUI.Helpers
{
    public class XamlHelper
    {
        // Can parse string text containg valid or wrapped xaml text body or xaml data like: <Run>Run content</Run> ,
        // <Bold>Bold content</Bold>, <Paragraph>Paragraph text</Paragraph>
        public static object GetXamlObject(string xamlText)
        {
            // Null or empty input is returned as it is, so the result may be null or a string
            // instead of a parsed object.
            if (string.IsNullOrEmpty(xamlText))
            {
                return xamlText;
            }

            StringReader reader = new StringReader(xamlText);
            // Malformed XAML makes the reader throw, and the exception is not caught here.
            return XamlReader.Load(System.Xml.XmlReader.Create(reader));
        }


        // wrap xaml data like: <Run>Run content</Run> , <Bold>Bold content.</Bold> <Paragraph>Paragraph text</Paragraph>
        // into string body suitable for textblock element
        public static object GetXamlInTextBlock(string xaml)
        {
            // The resource is a format string whose {0} receives the fragment. Any literal braces
            // in the fragment or template must suit string.Format.
            xaml = string.Format(GlobalResources.XamlTextBlockWrap, xaml);
            return GetXamlObject(xaml);
        }
    }
}
