/*
 * Comparison operators: Equals, NotEquals and the four ordering tests.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    public enum Operator
    {
        Equals,

        LesserThan,
        GreaterThan,
        LesserOrEquals,
        GreaterOrEquals,

        NotEquals
    }
}
