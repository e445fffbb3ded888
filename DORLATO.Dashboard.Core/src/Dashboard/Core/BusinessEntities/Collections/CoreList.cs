/*
 * A generic list that derives from List<T> and adds no members of its own.
 */
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    public class CoreList<T> : List<T>
    {
    }
}
