/*
 * Names one setting by path and name and pairs it with a typed value.
 */
using System.Xml.Serialization;
using System.Xml.XPath;

namespace DORLATO.DashBoard.Optimizer
{
    public class Setting<T>
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public T Value { get; set; }
    }
}
