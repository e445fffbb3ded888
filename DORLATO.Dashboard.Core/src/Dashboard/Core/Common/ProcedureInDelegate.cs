/*
 * Void delegates of zero to three arguments; a Procedure<object> converts to a Procedure<string>.
 */
namespace DORLATO.Dashboard.Core.Common
{
    public delegate void Procedure();

    public delegate void Procedure<in T>(T x);

    public delegate void Procedure<in T1, in T2>(T1 x, T2 y);

    public delegate void Procedure<in T1, in T2, in T3>(T1 x, T2 y, T3 z);
}
