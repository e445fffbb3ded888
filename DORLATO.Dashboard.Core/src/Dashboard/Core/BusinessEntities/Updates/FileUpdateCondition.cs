/*
 * Names a file update by Id and, through VersionIs, states a version comparison to apply; the
 * version and date are inherited from UpdateInfo.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    /// <summary>
    /// Condition of a File Update.
    /// </summary>
    public class FileUpdateCondition : UpdateInfo
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the id of the FileUpdate.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the version condition.
        /// </summary>
        public Operator VersionIs { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is empty (not in use).
        /// </summary>
        /// <value>Always <c>false</c>.</value>
        public override bool IsEmpty
        {
            get
            {
                // Always reports the condition as in use, even when no Id is set.
                return false;
            }
        }
        #endregion
    }
}
