/*
 * Validates bound text so that every character must appear in
 * CustomPanelConfigUI.MVBI_OCR_DL_CHAR_TAB; null and empty text pass.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Controls;

namespace VM.ModuleControl
{
    public class OCRCharRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
                return new ValidationResult(true, null);

            string s = "";
            try
            {
                // A non-string value makes the cast throw, and the catch reports it as invalid
                // with the exception's message.
                s = (string)value;
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "Illegal characters or " + e.Message);
            }

            // Fails on the first character absent from the table; the text passes only if every
            // character is found.
            for (int i = 0; i < s.Length;i++ )
            {
                if (!CustomPanelConfigUI.MVBI_OCR_DL_CHAR_TAB.Contains(s[i]))
                {
                    return new ValidationResult(false, "Please enter an legal characters");
                }
            }

            return new ValidationResult(true, null);
        }
    }
}
