/*
 * Result-returning delegates taking zero to three arguments. Their out/in variance lets a
 * Function<string> be assigned to a Function<object>.
 */
namespace DORLATO.Dashboard.Core.Common
{
    public delegate TResult Function<out TResult>();

    public delegate TResult Function<in T, out TResult>(T x);

    public delegate TResult Function<in T1, in T2, out TResult>(T1 x, T2 y);

    public delegate TResult Function<in T1, in T2, in T3, out TResult>(T1 x, T2 y, T3 z);
}
