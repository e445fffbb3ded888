namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public partial class WifiInfo
    {
        /// <summary>
        /// Whether a profile is saved for this network, that is, whether it has a profile name.
        /// </summary>
        public bool HasProfile
        {
            get { return !string.IsNullOrEmpty(ProfileName); }
        }
    }
}
