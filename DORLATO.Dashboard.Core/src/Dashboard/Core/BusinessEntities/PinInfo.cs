/*
 * PIN state that adds a SIM lock state, which starts as Other.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class PinInfo : PasswordInfo
    {
        public SimLockState State { get; set; }

        public override bool IsFirstTry
        {
            get
            {
                // Zero remaining tries counts as a first try unless State is Puk. For example,
                // Remaining 0 with State Other gives true.
                return base.IsFirstTry || (Remaining == 0 && State != SimLockState.Puk);
            }
        }

        public PinInfo()
            : base()
        {
            State = SimLockState.Other;
        }
    }
}
