/*
 * Adds an element of type T to an update request and includes it in equality and hashing, on top
 * of the base request's four parts.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    /// <summary>Extended update request.</summary>
    public class ExtendedUpdateRequestInfo<T> : UpdateRequestInfo
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the element.
        /// </summary>
        /// <value>The element.</value>
        public T Element { get; set; }
        #endregion

        #region Functions/methods/actions

        /// <summary>
        /// Returns a hash code for this instance
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            int hashCode = base.GetHashCode();
            // A null element adds nothing, so the hash equals the base request's hash. A non-null
            // element adds its own hash, and the sum wraps on overflow.
            if (this.Element != null) hashCode += this.Element.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // The cast is to the same closed generic type, so a request with a different T, or a
            // plain UpdateRequestInfo, is unequal.
            ExtendedUpdateRequestInfo<T> castObject = obj as ExtendedUpdateRequestInfo<T>;
            if (castObject == null)
            {
                // Not same type
                return false;
            }
            else
            {
                // object.Equals handles a null element on either side. The base comparison checks
                // user, environment, connection and registration first.
                return base.Equals(castObject) && object.Equals(castObject.Element, this.Element);
            }
        }
        #endregion
    }
}
