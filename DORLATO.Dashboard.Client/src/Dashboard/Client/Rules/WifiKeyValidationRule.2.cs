/*
 * Checks a Wi-Fi key typed in the UI against the profile's authentication and cipher. A null
 * Profile or an unlisted algorithm fails validation, and Parameters itself must be set.
 */
using System;
using System.Windows.Controls;
using System.Text;
using System.Globalization;
using DORLATO.DashBoard.Client.Properties;
using DORLATO.DashBoard.Core.BusinessEntities;


namespace DORLATO.DashBoard.Client.Rules
{
	public class WifiKeyValidationRule : ValidationRule
	{
		public WifiKeyValidationParams Parameters { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			var key = Convert.ToString(value);
			if (Parameters.Profile != null)
				switch (Parameters.Profile.AuthAlgorithm)
				{
					case WifiAuthenticationAlgorithm.Open:
						return ValidateOpen(key);
					case WifiAuthenticationAlgorithm.Shared:
						return ValidateShared(key);
					case WifiAuthenticationAlgorithm.WpaPsk:
					case WifiAuthenticationAlgorithm.WpaPskTkip:
						return ValidateWpaPsk(key);
				}
			return new ValidationResult(false, Resources.InvalidKey);
		}

		private ValidationResult ValidateWpaPsk(string key)
		{
			// A WPA passphrase must be 8 to 63 characters long.
			if (key.Length < 8 || key.Length > 63)
				return new ValidationResult(false, Resources.InvalidKey);

			// A key that ASCII can encode passes; otherwise it must encode as UTF-8 and every
			// character must fall between 32 and 126.
			bool isAsciiKey = IsValid(key, Encoding.ASCII);
			if (isAsciiKey)
				return new ValidationResult(true, null);

			bool isUtfKey = IsValid(key, Encoding.UTF8);
			if (isUtfKey)
			{
				foreach (char ch in key)
					if (ch < 32 || ch > 126)
						return new ValidationResult(false, Resources.InvalidKey);
				return new ValidationResult(true, null);
			}

			return new ValidationResult(false, Resources.InvalidKey);
		}

		private ValidationResult ValidateShared(string key)
		{
			if (Parameters.Profile.CipherAlgorithm == WifiCipherAlgorithm.Wep)
			{
				// WEP keys are 5 or 13 text characters, or 10 or 26 hex digits; "1A2B3C4D5E"
				// passes as 10 hex digits. Other lengths and other ciphers fail.
				if (key.Length == 5 || key.Length == 13)
					return new ValidationResult(IsValid(key, Encoding.UTF8), Resources.InvalidKey);
				if (key.Length == 10 || key.Length == 26)
					return new ValidationResult(IsHex(key), Resources.InvalidKey);
			}
			return new ValidationResult(false, Resources.InvalidKey);
		}

		private bool IsHex(string key)
		{
			foreach (char ch in key)
			{
				if (char.IsDigit(ch))
					continue;
				if (ch >= 'A' && ch <= 'F')
					continue;
				if (ch >= 'a' && ch <= 'f')
					continue;
				return false;
			}
			return true;
		}

		private ValidationResult ValidateOpen(string key)
		{
			// Open authentication with no cipher accepts any key, even an empty one; otherwise the
			// WEP rules apply.
			if (Parameters.Profile.CipherAlgorithm == WifiCipherAlgorithm.None)
				return new ValidationResult(true, null);

			return ValidateShared(key);
		}

		static bool IsValid(string key, Encoding encoding)
		{
			try
			{
				var encoder = encoding.GetEncoder();
				// The exception fallback makes GetByteCount throw on any character the encoding
				// cannot represent; counting is enough because no bytes are needed.
				encoder.Fallback = new EncoderExceptionFallback();
				var chars = key.ToCharArray();
				// Flushing at the end also reports a trailing unpaired surrogate instead of
				// holding it back.
				encoder.GetByteCount(chars, 0, chars.Length, true);
				return true;
			}
			catch (EncoderFallbackException)
			{
				return false;
			}
		}
	}
}
