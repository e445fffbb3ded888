/*
 * Input check for RegexInput. It hands each fragment and the element's pattern to
 * RegexHelper.IsRegexMatch and returns that answer unchanged.
 */
using System.Windows;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.UI.Rules {
    internal class RegexValidator : InputValidator<string> {
        protected override bool IsTextValid(string text, string pattern) {
            return RegexHelper.IsRegexMatch(text, pattern);
        }
    }
}
