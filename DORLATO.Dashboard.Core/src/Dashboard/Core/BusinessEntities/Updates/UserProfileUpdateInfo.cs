/*
 * Update info carrying a user profile; it counts as empty exactly when Profile is null.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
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
