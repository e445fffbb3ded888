/*
 * Keeps a single value of type T in its own field and supplies the storage behind the GetValue and
 * SetValue overrides of CultureAware.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// A grouping of data that is aware of its culture.
    /// This class is a simple CultureAware value.
    /// 
    /// NOTE: This class has no child properties.
    /// For more complex data, see <see cref="CultureAware{T}"/>.
    /// </summary>
    public class SelfCultureAware<T> : CultureAware<T>
    {
        #region Private fields
        private T _value;
        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>
        /// The <typeparamref name="T"/> <see cref="Value"/>.
        /// </returns>
        protected override T GetValue()
        {
            return this._value;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void SetValue(T value)
        {
            // Stores through SetProperty and reports the change under the name "Value", the
            // property documented for the base type, even though this method is itself named
            // SetValue.
            this.SetProperty("Value", ref this._value, value);
        }

        #endregion
    }
}
