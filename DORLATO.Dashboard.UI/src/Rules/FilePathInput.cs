/*
 * Defines an attached boolean property that ties a FrameworkElement to one shared
 * FilePathValidator. Setting it to true registers the element with the InvalidChars list, so
 * typed, spaced or pasted text that contains one of those characters is blocked and the element
 * shows its invalid style. Setting it to false unregisters the element and restores its valid
 * style. Each element is checked against the list that InvalidChars holds when the element is
 * registered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace DORLATO.Dashboard.UI.Rules {
    internal class FilePathInput {
        public static readonly DependencyProperty CheckInvalidCharsProperty =
            DependencyProperty.RegisterAttached(
                "CheckInvalidChars",
                typeof(bool),
                typeof(FilePathInput),
                new UIPropertyMetadata(false, CheckInvalidCharsChanged)
            );

        #region Private Fields

        static FilePathValidator Validator { get; set; }
        public static IList<char> InvalidChars { get; set; }

        #endregion


        #region Static Constructor

        static FilePathInput() {
            Validator = new FilePathValidator();
            // Colon and both slashes are taken out so that drive letters and directory separators
            // can still be typed in a full path. List.Remove drops only the first match and does
            // nothing if the character is absent.
            List<char> list = new List<char>(Path.GetInvalidFileNameChars());
            list.Remove(':');
            list.Remove('\\');
            list.Remove('/');

            InvalidChars = list;
        }

        #endregion


        #region DependencyProperties Accesors

        public static bool GetCheckInvalidChars(DependencyObject obj) {
            return (bool)obj.GetValue(CheckInvalidCharsProperty);
        }

        public static void SetCheckInvalidChars(DependencyObject obj, bool value) {
            obj.SetValue(CheckInvalidCharsProperty, value);
        }

        #endregion


        #region Event Handlers

        /// <summary>
        /// Runs only when the value actually changes. Targets that are not a FrameworkElement are
        /// ignored.
        /// </summary>
        private static void CheckInvalidCharsChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) {
            FrameworkElement frameworkElement = d as FrameworkElement;

            if (frameworkElement != null) {
                bool checkChars = Convert.ToBoolean(e.NewValue);
                if (checkChars)
                    Validator.Register(frameworkElement, InvalidChars);
                else
                    Validator.Unregister(frameworkElement);
            }
        }

        #endregion
    }
}
