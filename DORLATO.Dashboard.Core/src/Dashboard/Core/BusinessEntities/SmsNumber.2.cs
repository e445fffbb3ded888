/*
 * SMS address that keeps its number in international form alongside a display form, and packs its
 * number type and numbering plan into one type byte. Setting Number runs UpdateNumber, which
 * normalizes and formats through a phone-number helper that the factory creates once for the type.
 * UpdateNumberType reclassifies the stored number using the helper's patterns but does not
 * reformat it, so FormattedNumber reflects the type in force when Number was last set.
 */
using DORLATO.DashBoard.Core.Interfaces;
using IPhoneNumberHelper = DORLATO.Dashboard.Core.Interfaces.IPhoneNumberHelper;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class SmsNumber : IUserNumber
    {
        private string _number;

        #region Properties

        public static IPhoneNumberHelper PhoneNumberHelper { get; private set; }

        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public string Number
        {
            get
            {
                return _number;
            }
            set
            {
                UpdateNumber(value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string FormattedNumber { get; private set; }

        /// <summary>
        /// Gets or sets the type of the number.
        /// </summary>
        public SmsNumberType NumberType { get; set; }

        /// <summary>
        /// Gets or sets the numbering plan.
        /// </summary>
        public SmsNumberingPlan NumberingPlan { get; set; }
        #endregion Properties

        static SmsNumber()
        {
            PhoneNumberHelper = Factory.Instance.Helpers.CreatePhoneNumberHelper();
        }

        /// <summary>
        /// Defaults to an empty number, the ISDN plan and the international type.
        /// </summary>
        public SmsNumber()
        {
            _number = string.Empty;
            NumberingPlan = SmsNumberingPlan.Isdn;
            NumberType = SmsNumberType.International;
        }

        #region Methods

        /// <summary>
        /// Splits a type byte: bits 4 to 6 give the number type, the low four bits give the plan,
        /// and bit 7 is dropped. For 0x91 the type value is 0x10 and the plan value is 0x01.
        /// </summary>
        public void SetType(byte value)
        {
            this.NumberType = (SmsNumberType)(value & 0x70);
            this.NumberingPlan = (SmsNumberingPlan)(value & 0x0F);
        }

        /// <summary>
        /// Inverse of SetType with bit 7 always set; a type value of 0x10 and a plan value of 0x01
        /// yield 0x91.
        /// </summary>
        public byte GetByteType()
        {
            return (byte)(0x80 | (byte)this.NumberType | (byte)this.NumberingPlan);
        }

        private void UpdateNumber(string value)
        {
            // Stored in international form; the formatting chosen next depends on the NumberType
            // current at set time, so set NumberType before Number. An alphanumeric sender
            // is kept as given.
            if (NumberType == SmsNumberType.AlphaNumeric)
            {
                _number = value;
                FormattedNumber = value;
                return;
            }

            // A number that is not alphanumeric is normalized first, and the formatters then read
            // the stored international form.
            _number = PhoneNumberHelper.ToInternationalNumber(value);

            if (NumberType == SmsNumberType.NetworkSpecific)
            {
                FormattedNumber = PhoneNumberHelper.FormatLocal(this.Number);
                return;
            }

            FormattedNumber = PhoneNumberHelper.FormatNumber(this.Number);
        }

        #endregion Methods

        #region Update Numbering info

        /// <summary>
        /// A match on either the special pattern or the local pattern gives NetworkSpecific;
        /// anything else becomes International, even an alphanumeric sender.
        /// </summary>
        public void UpdateNumberType()
        {
            if (Utils.IsRegexMatch(Number, PhoneNumberHelper.SpecialNumberPattern))
            {
                NumberType = SmsNumberType.NetworkSpecific;
            }
            else if (Utils.IsRegexMatch(Number, PhoneNumberHelper.LocalNumberPattern))
            {
                NumberType = SmsNumberType.NetworkSpecific;
            }
            else
            {
                NumberType = SmsNumberType.International;
            }
        }
        #endregion Update Numbering info
    }
}
