/*
 * Rejects bound text in which any character appears more than once, which keeps a custom character
 * set free of duplicates; null and empty text pass.
 */
using System;
using System.Linq;
using System.Windows.Controls;

namespace VM.ModuleControl
{
    public class OCRFilterRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
                return new ValidationResult(true, null);

            string s = "";
            try
            {
                s = (string)value;
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "Illegal characters or "+e.Message);
            }

            for(int i = 0;i<s.Length;i++)
            {
                // Counts each character's occurrences in the whole string, so "ABA" already fails
                // at i = 0, where 'A' counts 2; the work grows with the square of the length.
                if (s.Where(p => p == s[i]).Count() > 1)
                {
                    return new ValidationResult(false, "Character cannot be repeated");
                }
            }

            return new ValidationResult(true, null);
        }
    }
}
