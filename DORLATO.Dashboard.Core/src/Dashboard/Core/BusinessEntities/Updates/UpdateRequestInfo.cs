/*
 * Collects what an update check depends on: the user, the environment, the current connection and
 * the mobile registration. Equals and GetHashCode combine these four parts, each of which may be
 * null. Two requests built from the same state compare equal and hash alike, provided the part
 * types define value equality themselves.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Report;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    /// <summary>
    /// Class that contains relevant informations on the current configuration that might affect the behavior of update.
    /// </summary>
    public class UpdateRequestInfo
    {
        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>The user.</value>
        public UpdateRequestUserInfo User { get; set; }

        /// <summary>
        /// Gets or sets the environment.
        /// </summary>
        /// <value>The environment.</value>
        public ReportEnvironmentInfo Environment { get; set; }

        /// <summary>
        /// Gets or sets the current connection.
        /// </summary>
        /// <value>The current connection.</value>
        public UpdateRequestConnectionInfo CurrentConnection { get; set; }

        /// <summary>
        /// Gets or sets the mobile registration info.
        /// </summary>
        /// <value>
        /// The mobile registration info.
        /// </value>
        public MobileRegistrationInfo MobileRegistrationInfo { get; set; }

        /// <summary>
        /// Returns a hash code for this instance
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Starts at 0 and adds the hash of each part that is set. All parts null gives 0, and
            // the sum wraps on overflow.
            int hashCode = 0;
            if (this.User != null) hashCode += this.User.GetHashCode();
            if (this.Environment != null) hashCode += this.Environment.GetHashCode();
            if (this.CurrentConnection != null) hashCode += this.CurrentConnection.GetHashCode();
            if (this.MobileRegistrationInfo != null) hashCode += this.MobileRegistrationInfo.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            UpdateRequestInfo castObject = obj as UpdateRequestInfo;
            if (castObject == null)
            {
                return false; // Not same type
            }
            else
            {
                // object.Equals treats two nulls as equal and otherwise calls the part's own
                // Equals, so the result depends on how those four types define equality.
                // MobileRegistrationInfo compares by value.
                return (object.Equals(castObject.User, User) && object.Equals(castObject.Environment, Environment) && 
                        object.Equals(castObject.CurrentConnection, CurrentConnection) && 
                        object.Equals(castObject.MobileRegistrationInfo, this.MobileRegistrationInfo));
            }
        }
    }
}
