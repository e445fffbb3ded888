/*
 * Accepts a fragment only if int.TryParse parses it: "7" passes, while "-" or "." alone fail. The
 * parameter is unused.
 */
namespace DORLATO.Dashboard.UI.Rules {
    internal class IntegerValidator : InputValidator<int> {
        protected override bool IsTextValid(string text, int parameter) {
            int number;
            return int.TryParse(text, out number);
        }
    }
}
