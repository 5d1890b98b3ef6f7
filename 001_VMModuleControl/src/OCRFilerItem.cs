/*
 * Holds one position of an OCR character filter, as a one-byte class code, an optional custom
 * character set and a drop-down state, for binding in a list owned by OCRFilerUIData. The owner's
 * collection gives the item its position, and IsInterval marks every tenth slot. GetMsg turns the
 * item into the text sent for the filter. For custom code 6 in "OldVersion" mode, GetCustomString
 * and SetByteByCustomString pack the custom characters into a 128-bit mask made of two ulong
 * halves and return it as hexadecimal.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Apps.Localization;
using Apps.Data;
using System.ComponentModel;

namespace VM.ModuleControl
{
    public class OCRFilerItem : NotifyPropertyChangedBase
    {
        private byte _FilerData = 0;
        private string _CustomString = "";


        public byte FilerData
        {
            get { return _FilerData; }
            // A change raises DisplayName, not FilerData, because the shown label is derived from
            // this code.
            set
            {
                if (value != _FilerData)
                {
                    _FilerData = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public string CustomString
        {
            get { return _CustomString; }
            set
            {
                if (value != _CustomString)
                {
                    _CustomString = value;
                    OnPropertyChanged("CustomString");
                }
            }
        }

        public string DisplayName { get { return DataToDisplay(FilerData); } }
        public string MyLanguage { get { return AppLocalizationService.GetLang("Language"); } }


        private bool _IsConfigPanalDropDownOpen = false;

        public bool IsConfigPanalDropDownOpen
        {
            get { return _IsConfigPanalDropDownOpen; }

            set
            {
                if (_IsConfigPanalDropDownOpen != value)
                {
                    _IsConfigPanalDropDownOpen = value;
                    OnPropertyChanged("IsConfigPanalDropDownOpen");
                }
            }
        }


        /// <summary>
        /// Must be set before IsInterval is read, and this item must be in the parent's Collection
        /// to get a position.
        /// </summary>
        public OCRFilerUIData parent = null;

        /// <summary>
        /// True at indices 5, 15, 25 and so on. Index 3 gives (3-5)%10 = -2, which is false. Index
        /// 15 gives 10%10 = 0, which is true. An item not in the collection gives false, and a null
        /// parent throws.
        /// </summary>
        public bool IsInterval
        {
            get
            {
                int offset = 0;
                if (parent == null)
                {
                    throw new Exception();
                }
                offset = parent.Collection.IndexOf(this);

                if (offset < 0)
                {
                    return false;
                }

                if ((offset - 5) % 10 == 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Maps codes 0 to 7 to localized labels through lookup keys; any other code shows "?".
        /// </summary>
        string DataToDisplay(byte flag)
        {
            switch (flag)
            {
                case 0:         return AppLocalizationService.GetLang("全");
                case 1:         return AppLocalizationService.GetLang("数");
                case 2:         return AppLocalizationService.GetLang("英");
                case 3:         return AppLocalizationService.GetLang("大");
                case 4:         return AppLocalizationService.GetLang("小");
                case 5:         return AppLocalizationService.GetLang("特");
                case 6:         return AppLocalizationService.GetLang("自");
                case 7:         return AppLocalizationService.GetLang("空");
                default: return "?";
            }
        }
      
        /// <summary>
        /// Codes 0 to 5 and 7 return just the decimal code, for example "3". Code 6 returns "6:"
        /// followed by the custom data: the hex mask when version is "OldVersion", otherwise the
        /// raw CustomString. Any other code throws.
        /// </summary>
        public string GetMsg(bool filterEnabled,string version)
        {
            switch (FilerData)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 7:
                    {
                        return FilerData.ToString();
                    }
                case 6:
                    {
                        StringBuilder sb = new StringBuilder(FilerData.ToString() + ":");

                        if (version == "OldVersion")
                        {
                            sb.Append(GetCustomString(filterEnabled));
                        }
                        else
                        {
                            sb.Append(CustomString);
                        }
                        return sb.ToString();
                    }
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// An empty custom string is an error only when the filter is enabled; otherwise it yields
        /// "". Each character is looked up in the num, capital, lower and spe tables. Its index is
        /// shifted by the lengths of the tables before it, and the bit at that position is set. A
        /// character found in several tables sets several bits.
        /// </summary>
        private string GetCustomString(bool filterEnabled)
        {
            if (CustomString.Length == 0)
            {
                if (filterEnabled)
                {
                    throw new Exception(AppLocalizationService.GetLang("自定义参数未配置完整"));
                }
                else
                {
                    return "";
                }
            }
            else
            {
                ulong L = 0;
                ulong H = 0;
                int NumCount = CustomPanelConfigUI.num.Length;
                int CapitalCount = CustomPanelConfigUI.capital.Length;
                int LowerCount = CustomPanelConfigUI.lower.Length;
                for (int i = 0; i < CustomString.Length; i++)
                {
                    char c = CustomString[i];
                    int offset = 0;
                    if ((offset = CustomPanelConfigUI.num.ToList().IndexOf(c)) >= 0)
                    {
                        SetByteByCustomString(ref L, ref H, offset, 0);
                    }


                    if ((offset = CustomPanelConfigUI.capital.ToList().IndexOf(c)) >= 0)
                    {
                        SetByteByCustomString(ref L, ref H, offset, NumCount);
                    }
                    if ((offset = CustomPanelConfigUI.lower.ToList().IndexOf(c)) >= 0)
                    {
                        SetByteByCustomString(ref L, ref H, offset, NumCount + CapitalCount);
                    }
                    if ((offset = CustomPanelConfigUI.spe.ToList().IndexOf(c)) >= 0)
                    {
                        SetByteByCustomString(ref L, ref H, offset, NumCount + CapitalCount + LowerCount);
                    }
                }

                // H is written without leading zeros and L as a full 16 hex digits. With H = 0 and
                // only bit 2 set, the result is "0000000000000004". With H = 3 it is "3" followed
                // by the 16 digits of L.
                string CustomStringReturn = H.ToString("X16").TrimStart(new char[] { '0' }) + L.ToString("X16");
                return CustomStringReturn;
            }
        }

        /// <summary>
        /// The combined index picks the bit: 0 to 63 go into L, and 64 and above go into H at
        /// index-64, so index 70 sets bit 6 of H.
        /// </summary>
        private void SetByteByCustomString(ref ulong L, ref ulong H, int index, int offset)
        {
            ulong byetSet = 1;
            index = index + offset;
            if (index < 64)
            {
                byetSet <<= index;

                L = L | byetSet;
            }
            else
            {
                byetSet <<= index - 64;
                H = H | byetSet;
            }
        }
    }
}
