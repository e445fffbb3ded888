/*
 * PIN lock state together with the remaining and total attempt counts.
 */
namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class PinInfo
    {
        public SimLockState State { get; set; }

        public int Remaining { get; set; }

        public int Total { get; set; }

        /// <summary>
        /// True while no attempt has been used, e.g. Remaining 3 with Total 3; it is also true if
        /// Remaining exceeds Total.
        /// </summary>
        public bool IsFirstTry
        {
            get
            {
                return Remaining >= Total;
            }
        }

        public PinInfo()
        {
            State = SimLockState.Other;
        }
    }
}
