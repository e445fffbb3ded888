/*
 * Wraps a single value of any type in a settable Element property, which is either left default or
 * set through the constructor.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class NestedElement<T>
    {
        public T Element { get; set; }

        public NestedElement() { }

        public NestedElement(T element)
        {
            Element = element;
        }
    }
}
