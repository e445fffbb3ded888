/*
 * A dialog for editing a wireless profile, whose Apply command is enabled only when validation
 * passes. Validation uses the SSID and key rules from the window's resources. Choosing an
 * authentication algorithm narrows the cipher list. Rule-parameter updates, cipher changes and the
 * Apply check all run ForceValidation, which tests the SSID first and then the key.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DORLATO.Dashboard.Client.Rules;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Logique d'interaction pour ProfileEditor.xaml
    /// </summary>
	public partial class ProfileEditor
	{
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly DependencyProperty ShowAllDetailsProperty =
            DependencyProperty.Register(
                "ShowAllDetails",
                typeof(Boolean),
                typeof(ProfileEditor),
                new UIPropertyMetadata(false));

        public ValidationRule KeyRule { get; set; }

        public ValidationRule SsidRule { get; set; }

        public ProfileEditor()
        {
			InitializeComponent();
            LoadRules();
            Loaded += ProfileEditor_Loaded;
        }

        /// <summary>
        /// Must run after InitializeComponent, because the rules come from resources the XAML
        /// defines. Setting the key rule's Parameters DataContext to this editor lets bindings on
        /// those parameters resolve against its properties.
        /// </summary>
        void LoadRules()
        {
            SsidRule =
                Resources["ssidValidation"] as ValidationRule;
            KeyRule = 
                Resources["keyValidation"] as ValidationRule;
            var wifiRule = 
                KeyRule as WifiKeyValidationRule;

            wifiRule.Parameters.DataContext = this;
        }

        void ProfileEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // These four algorithms are the ones offered for selection. The cipher list is filled
            // later, when an algorithm is chosen.
            AuthAlgorithms = new[] {
                WifiAuthenticationAlgorithm.Open,
                WifiAuthenticationAlgorithm.Shared,
                WifiAuthenticationAlgorithm.Wpa2Psk,
                WifiAuthenticationAlgorithm.Wpa2Eap
            };
        }

        public static readonly DependencyProperty CipherAlgorithmsProperty =
            DependencyProperty.Register(
                "CipherAlgorithms",
                typeof(IList<WifiCipherAlgorithm>),
                typeof(ProfileEditor),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty AuthAlgorithmsProperty =
            DependencyProperty.Register(
                "AuthAlgorithms",
                typeof(IList<WifiAuthenticationAlgorithm>),
                typeof(ProfileEditor),
                new UIPropertyMetadata(null));

		public static readonly DependencyProperty ProfileProperty =
			DependencyProperty.Register(
				"Profile",
				typeof(WifiProfile),
                typeof(ProfileEditor),
				new UIPropertyMetadata(null));

		/// <summary>
		/// Defaults to true, so the editor treats a profile as new unless told otherwise.
		/// </summary>
		public static readonly DependencyProperty IsNewProfileProperty =
			DependencyProperty.Register(
				"IsNewProfile",
				typeof(bool),
                typeof(ProfileEditor),
				new UIPropertyMetadata(true));

		public WifiProfile Profile
		{
            get
            {
                return (WifiProfile)GetValue(ProfileProperty);
            }
			set
			{
				SetValue(ProfileProperty, value);
			}
		}

        public IList<WifiAuthenticationAlgorithm> AuthAlgorithms
        {
            get
            {
                return (IList<WifiAuthenticationAlgorithm>)GetValue(AuthAlgorithmsProperty);
            }
            set
            {
				SetValue(AuthAlgorithmsProperty, value);
            }
        }

        public IList<WifiCipherAlgorithm> CipherAlgorithms
        {
            get
            {
                return (IList<WifiCipherAlgorithm>)GetValue(CipherAlgorithmsProperty);
            }
            set
            {
				SetValue(CipherAlgorithmsProperty, value);
            }
        }

        /// <summary>
        /// A plain property, not a dependency property, because the value lives in the PasswordBox.
        /// Reading or writing it goes straight to keyBox.
        /// </summary>
        public string Key
        {
            get
            {
                return keyBox.Password;
            }
            set
            {
                keyBox.Password = value;
            }
        }

		public bool IsNewProfile
		{
			get
			{
                return (bool)GetValue(IsNewProfileProperty);
			}
			set
			{
				SetValue(IsNewProfileProperty, value);
			}
		}

        public bool ShowAllDetails
        {
            get 
            {
                return (bool)GetValue(ShowAllDetailsProperty);
            }
            set 
            {
                SetValue(ShowAllDetailsProperty, value);
            }
        }

        #region Events Handler
        /// <summary>
        /// When a bound rule parameter changes, validation is run again against the current values.
        /// </summary>
        void validationRuleParams_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            ForceValidation();
        }

        /// <summary>
        /// Reads Profile.AuthAlgorithm rather than the event arguments, so it relies on the binding
        /// having already updated the profile. For example, Shared yields only Wep, and any WPA
        /// variant yields Tkip and Aes.
        /// </summary>
        private void authenticationMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var authType = Profile.AuthAlgorithm;
            switch (authType)
            {
                case WifiAuthenticationAlgorithm.Open:
                    CipherAlgorithms = new [] { WifiCipherAlgorithm.None,WifiCipherAlgorithm.Wep};
                    break;
                case WifiAuthenticationAlgorithm.Shared:
                    CipherAlgorithms = new[] { WifiCipherAlgorithm.Wep };
                    break;
                case WifiAuthenticationAlgorithm.Wpa:
                case WifiAuthenticationAlgorithm.Wpa2Psk:
                case WifiAuthenticationAlgorithm.WpaPsk:
                case WifiAuthenticationAlgorithm.Wpa2Eap: 
                    CipherAlgorithms = new[] { WifiCipherAlgorithm.Tkip,WifiCipherAlgorithm.Aes};
                    break;
                default:
                    CipherAlgorithms = new WifiCipherAlgorithm[] { WifiCipherAlgorithm.None };
                    break;
            }
            // A new cipher list can leave the combo with no selection. The first entry is selected
            // so a cipher is always chosen while options exist.
            if (encryptionMode.SelectedIndex == -1 && encryptionMode.Items.Count > 0)
            {
                encryptionMode.SelectedIndex = 0;
            }
        }

        void encryptionMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ForceValidation();
        }
        #endregion Events Handler

        /// <summary>
        /// Returns false when either rule is missing. The key is checked only if the SSID passes,
        /// and both checks use the current thread culture.
        /// </summary>
        bool ForceValidation()
        {
            if (SsidRule == null || KeyRule == null) return false;
            var validation = 
                SsidRule.Validate(Profile.Ssid, Thread.CurrentThread.CurrentCulture);
            if (!validation.IsValid)
            {
                return false;
            }


            validation =
                KeyRule.Validate(Key, Thread.CurrentThread.CurrentCulture);
            return validation.IsValid;

        }

		#region Event Handler
		void Apply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
            // ForceValidation's result decides whether Apply is enabled.
            e.CanExecute = ForceValidation();

			e.Handled = true;
		}

		void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Closes the dialog with a true result, reached only after CanExecute has allowed the
			// command.
			CloseDialog(true);
			e.Handled = true;
		}
        #endregion Event Handler
	}
}
