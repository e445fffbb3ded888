using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// Base of the helpers that exchange texts with the modem (contacts, messages): the character
    /// sets the modem is asked to use (AT+CSCS), in order, and the conversion of the texts that a
    /// character set gives in hexadecimal (UCS2: four hex digits a character).
    /// </summary>
    public abstract class ATCharachtersHelper : EmptyATHelper
    {
        internal const string GsmCharacterSet = "GSM";
        internal const string Ucs2CharacterSet = "UCS2";

        private readonly List<string> _characterSets = new List<string>();
        private int _characterSetIndex = -1;

        protected ATCharachtersHelper()
        {
            Ucs2Encoding = Encoding.BigEndianUnicode;
            Gsm7BitEncoding = MessageSplitter.GetGsmEncoding();
        }

        public Encoding Ucs2Encoding { get; set; }

        public Encoding Gsm7BitEncoding { get; set; }

        /// <summary>
        /// Gets the character set selected last, null while none is.
        /// </summary>
        protected string CurrentCharacterSet
        {
            get { return _characterSetIndex >= 0 && _characterSetIndex < _characterSets.Count ? _characterSets[_characterSetIndex] : null; }
        }

        protected bool IsUcs2Selected
        {
            get { return CurrentCharacterSet == Ucs2CharacterSet; }
        }

        /// <summary>
        /// The character sets to try, the GSM alphabet first; the next SelectNextEncoding selects
        /// the first of them.
        /// </summary>
        public void InitializeEncodings(bool allowUcs2)
        {
            _characterSets.Clear();
            _characterSets.Add(GsmCharacterSet);
            if (allowUcs2)
            {
                _characterSets.Add(Ucs2CharacterSet);
            }
            _characterSetIndex = -1;
        }

        /// <summary>
        /// Asks the modem for the next character set; after the last one there is none left.
        /// </summary>
        public void SelectNextEncoding()
        {
            if (_characterSetIndex + 1 >= _characterSets.Count)
            {
                throw new NotSupportedException("No character set is left to select.");
            }
            _characterSetIndex++;
            SimExecutor.ExecuteSimpleCommand(String.Format(CultureInfo.InvariantCulture, "AT+CSCS=\"{0}\"", CurrentCharacterSet), SimErrorMessages.PhonebookReading, null);
        }

        /// <summary>
        /// A name read in UCS2, or from a memory that shows its names in hexadecimal, is decoded;
        /// any other name is given back as it was read.
        /// </summary>
        protected string ConvertIfHexaBasedContactName(string name, PhonebookRange range)
        {
            if (string.IsNullOrEmpty(name) || !(IsUcs2Selected || range.IsHexDisplay))
            {
                return name;
            }
            byte[] bytes = HexHelper.FromHex(name);
            return (IsUcs2Selected ? Ucs2Encoding : range.Encoding).GetString(bytes);
        }

        /// <summary>
        /// The text as the modem reads it in the selected character set.
        /// </summary>
        protected string EncodeText(string text)
        {
            if (!IsUcs2Selected || string.IsNullOrEmpty(text))
            {
                return text;
            }
            return HexHelper.ToHex(Ucs2Encoding.GetBytes(text));
        }
    }
}
