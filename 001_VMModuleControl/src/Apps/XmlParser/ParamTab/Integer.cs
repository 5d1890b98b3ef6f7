/*
 * An integer parameter whose text form uses invariant-culture digits, so "1234" reads and writes
 * the same under any UI culture.
 */
using System.Globalization;

namespace Apps.XmlParser.ParamTab
{
    public class Integer : NameValueItem
    {
        public int CurValue;

        /// <summary>
        /// CurValue with change notice, for bindings.
        /// </summary>
        public int CurValueA
        {
            get { return CurValue; }
            set
            {
                CurValue = value;
                OnPropertyChanged("CurValueA");
            }
        }

        protected override string ValueText
        {
            get { return CurValue.ToString(CultureInfo.InvariantCulture); }
            // int.Parse throws on empty, non-numeric or out-of-range text; GetParamUnit catches
            // that and returns the error code.
            set { CurValueA = int.Parse(value, CultureInfo.InvariantCulture); }
        }
    }
}
