/*
 * Holds one T for each connection kind (Wifi, Mobile and Rtc) and creates a fresh T for each in
 * the constructor, so none of them starts null.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Usage
{
    public class ConnectionsInfo<T> where T : new()
    {
        #region Public Properties

        public T Wifi { get; set; }

        public T Mobile { get; set; }

        public T Rtc { get; set; }

        #endregion

        #region Constructors

        public ConnectionsInfo()
        {
            Wifi = new T();
            Mobile = new T();
            Rtc = new T();
        }

        #endregion
    }
}
