/*
 * Validation rule that accepts a value when its string form matches a configurable regular
 * expression, ignoring case. Null always fails. Failures carry ValidatorErrorMessage, which
 * defaults to "Validation Error".
 */
using System.Windows.Controls;

using System.Text.RegularExpressions;
using System.Globalization;

namespace Titanium.RIAGenerator.Validators
{
    public class RegexValidationRule : ValidationRule
    {
        private Regex regex;
        private string pattern;

        public string Pattern
        {
            get
            {
                return pattern;
            }
            set
            {
                // The regex is rebuilt only when the pattern text changes, so repeated validations
                // reuse one compiled object.
                if (pattern != value)
                {
                    pattern = value;
                    regex = new Regex(pattern, RegexOptions.IgnoreCase);
                }

            }
        }

        public string ValidatorErrorMessage { get; set; }

        public RegexValidationRule()
        {
            ValidatorErrorMessage = "Validation Error";
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Match succeeds on any substring unless the pattern is anchored, e.g. "[0-9]+"
            // accepts "a1"; use ^ and $ to require a whole-value match.
            if ((value == null) || (!regex.Match(value.ToString()).Success ))
            {
                return new ValidationResult(false, ValidatorErrorMessage);
            }
            else
            {
                return new ValidationResult(true, null);
            }
        }
    }
}
