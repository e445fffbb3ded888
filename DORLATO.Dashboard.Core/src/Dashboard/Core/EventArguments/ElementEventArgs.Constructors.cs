/*
 * Constructors of ElementEventArgs: an empty one, or one that sets Element.
 */
namespace DORLATO.DashBoard.Core.EventArguments
{
    public partial class ElementEventArgs<T>
    {
        public ElementEventArgs()
        {
        }

        public ElementEventArgs(T element)
        {
            Element = element;
        }
    }
}
