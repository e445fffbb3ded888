/*
 * Splits ConnectionsInfo<T> into Abroad and Local sets, both built in the constructor. As a
 * result, all six T values exist from the start.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Usage
{
    public class ConnectionsInfoByRoamingSituation<T> where T : new()
    {
        #region Public Properties
      
        public ConnectionsInfo<T> Abroad { get; set; }

        public ConnectionsInfo<T> Local { get; set; }

        #endregion

        #region Constructors

        public ConnectionsInfoByRoamingSituation()
        {
            Abroad = new ConnectionsInfo<T>();
            Local = new ConnectionsInfo<T>();
        }

        #endregion
    }
}
