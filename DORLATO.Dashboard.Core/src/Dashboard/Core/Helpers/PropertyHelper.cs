/*
 * Checks by reflection whether an object's runtime type exposes a public property with a given
 * name.
 */
using System.Reflection;

namespace DORLATO.Dashboard.Core.Helpers
{
    /// <summary>
    /// Property helper.
    /// </summary>
    public static class PropertyHelper
    {
        #region Public methods
        /// <summary>
        /// Check if the property exists in the specified parent.
        /// </summary>
        /// <param name="propertyName">Name of the property to check.</param>
        /// <param name="parent">The parent object.</param>
        /// <returns>
        /// True if the property exists otherwise False.
        /// </returns>
        public static bool PropertyExists(string propertyName, object parent)
        {
            // A null parent or an empty name gives false instead of throwing.
            if (parent == null || string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            // GetProperty matches public instance or static properties by exact, case-sensitive
            // name. It throws AmbiguousMatchException when more than one matches, for example a
            // property hidden with new.
            PropertyInfo propertyInfo = parent.GetType().GetProperty(propertyName) as PropertyInfo;

            return propertyInfo != null;
        }
        #endregion
    }
}
