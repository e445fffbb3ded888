/*
 * Counts the tries left and the tries allowed for a requested password; the first try is detected
 * by comparing the two.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>Informations on  a requested password.</summary>
    public class PasswordInfo
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the count of the remaining tries.
        /// </summary>
        public int Remaining { get; set; }

        /// <summary>
        /// Gets or sets the count of the total tries.
        /// </summary>
        public int Total { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is the first try.
        /// </summary>
        public virtual bool IsFirstTry
        {
            // True while no try has been used: Remaining 3 of Total 3 gives true, and 2 of 3 gives
            // false. It is also true when both are 0 or when Remaining exceeds Total.
            get { return this.Remaining >= this.Total; }
        }
        #endregion
    }
}
