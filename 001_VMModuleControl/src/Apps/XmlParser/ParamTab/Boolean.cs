namespace Apps.XmlParser.ParamTab
{
    public class Boolean : NameValueItem
    {
        public bool CurValue;

        /// <summary>
        /// CurValue with change notice, for bindings.
        /// </summary>
        public bool CurValueA
        {
            get { return CurValue; }
            set
            {
                CurValue = value;
                OnPropertyChanged("CurValueA");
            }
        }

        /// <summary>
        /// Reads "1" or "True" (any case) as true.
        /// </summary>
        protected override string ValueText
        {
            get { return CurValue.ToString(); }
            set { CurValueA = value == "1" || bool.TrueString.Equals(value, System.StringComparison.OrdinalIgnoreCase); }
        }
    }
}
