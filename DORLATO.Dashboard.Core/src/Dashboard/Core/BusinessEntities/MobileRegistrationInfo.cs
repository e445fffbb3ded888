/*
 * Holds a snapshot of a mobile modem's network registration as XML attributes: access technology,
 * registration state, location area and cell strings, and two operator codes. Equals compares all
 * six values, while GetHashCode sums only five of them and leaves out OwnerOperatorCode. Equal
 * objects still produce equal sums, so the pair stays consistent for hash-based lookups; two
 * objects differing only in OwnerOperatorCode simply share a hash.
 */
using System.Xml.Serialization;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Holds informations about the registration situation of a mobile modem.
    /// </summary>
    public class MobileRegistrationInfo
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the cops access technology.
        /// </summary>
        /// <value>
        /// The cops access technology.
        /// </value>
        [XmlAttribute]
        public MobileAccessTechnology CopsAccesTechnology { get; set; }

        /// <summary>
        /// Gets or sets the state of the registration.
        /// </summary>
        /// <value>
        /// The state of the registration.
        /// </value>
        [XmlAttribute]
        public RegistrationState CRegState { get; set; }

        /// <summary>
        /// Gets or sets the Location Area Code (LAC) of the registration.
        /// </summary>
        /// <value>
        /// The Location Area Code.
        /// </value>
        [XmlAttribute]
        public string CRegLac { get; set; }

        /// <summary>
        /// Gets or sets the Cell Id (CellId) of the registration.
        /// </summary>
        /// <value>
        /// The Cell Id
        /// </value>
        [XmlAttribute]
        public string CRegCellInfo { get; set; }

        /// <summary>
        /// Gets or sets the operator code.
        /// </summary>
        /// <value>
        /// The operator code of the operator.
        /// </value>
        [XmlAttribute]
        public int OperatorCode { get; set; }

        /// <summary>
        /// Gets or sets the owner operator code.
        /// </summary>
        /// <value>
        /// The owner operator code.
        /// </value>
        [XmlAttribute]
        public string OwnerOperatorCode { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a hash code for this instance
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Starts from the three value-type fields, which are never null. The int additions
            // here and below wrap around on overflow in the default unchecked context, which only
            // changes the hash value.
            int hashCode = (this.CRegState.GetHashCode() + this.CopsAccesTechnology.GetHashCode() + this.OperatorCode.GetHashCode());
            // Null strings are skipped rather than hashed, which keeps the method from throwing on
            // a freshly created instance.
            if (this.CRegLac != null)
            {
                hashCode += this.CRegLac.GetHashCode();
            }
            if (this.CRegCellInfo != null)
            {
                hashCode += this.CRegCellInfo.GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a MobileRegistrationInfo or a subclass of it, including null,
            // is unequal.
            MobileRegistrationInfo castObject = obj as MobileRegistrationInfo;
            if (castObject == null)
            {
                return false;
            }
            else
            {
                // The string comparisons use string ==, which compares contents and treats two
                // nulls as equal, so two fresh instances with all defaults compare equal.
                // Subclasses that do not override Equals, such as report parts, are compared on
                // these six values only.
                return (
                    (castObject.CopsAccesTechnology == this.CopsAccesTechnology) &&
                    (castObject.CRegState == this.CRegState) &&
                    (castObject.CRegLac == this.CRegLac) &&
                    (castObject.CRegCellInfo == this.CRegCellInfo) &&
                    (castObject.OperatorCode == this.OperatorCode) &&
                    (castObject.OwnerOperatorCode == this.OwnerOperatorCode));
            }
        }

        #endregion
    }
}
