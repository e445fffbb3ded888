/*
 * Update information carrying a UserProfile; it is empty only when Profile is null.
 */
namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class UserProfileUpdateInfo : UpdateInfo
    {
        public UserProfile Profile { get; set; }

        public override bool IsEmpty
        {
            get { return Profile == null; }
        }
    }
}
