/*
 * A text parameter copied to and from the config unchanged.
 */
namespace Apps.XmlParser.ParamTab
{
    public class String : NameValueItem
    {
        public string CurValue;

        /// <summary>
        /// CurValue with change notice, for bindings.
        /// </summary>
        public string CurValueA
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
            get { return CurValue; }
            // Goes through CurValueA, so bindings update after GetParamUnit reads the config.
            set { CurValueA = value; }
        }
    }
}
