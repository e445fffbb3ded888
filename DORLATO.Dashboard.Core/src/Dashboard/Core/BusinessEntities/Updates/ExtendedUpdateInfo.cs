/*
 * Wraps an arbitrary element of type T as an update entry that carries UpdateInfo's version and
 * date.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    /// <summary>
    /// Informations on an Extended Update.
    /// </summary>
    public class ExtendedUpdateInfo<T> : UpdateInfo
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the element to update.
        /// It has to be marked with SerializableAttribute.
        /// </summary>
        public T Element { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is empty (not in use).
        /// </summary>
        /// <value>Always <c>false</c>.</value>
        public override bool IsEmpty
        {
            get
            {
                // Never empty, whatever Element holds, even null. ModularUpdaterInfo, by contrast,
                // checks its Name and Url.
                return false;
            }
        }
        #endregion
    }
}
