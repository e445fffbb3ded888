/*
 * Base for PIN and PUK errors; both constructors set Priority 4 for every subclass.
 */
namespace DORLATO.Dashboard.Core.Exceptions
{
    public class SimPasswordException : SimException
    {
        #region Constructors

        public SimPasswordException(string msg)
            : base(msg)
        {
            Priority = 4;
        }

        public SimPasswordException(string msg, System.Exception innerException)
            : base(msg, innerException)
        {
            Priority = 4;
        }

        #endregion
    }
}
