/*
 * Per-fragment check for file path input. It rejects null or empty text, and any text in which one
 * character appears in the given list.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace DORLATO.Dashboard.UI.Rules {
    internal class FilePathValidator : InputValidator<IList<char>> {
        protected override bool IsTextValid(string text, IList<char> parameter) {
            if (String.IsNullOrEmpty(text)) return false;

            foreach (char c in text) {
                if (parameter.Contains(c)) return false;
            }

            return true;
        }
    }
}
