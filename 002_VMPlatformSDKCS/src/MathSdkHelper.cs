/*
 * Classifies strings with regular expressions, and each call builds new Regex objects. IsNumber
 * rejects null, stray characters and repeated dots or hyphens before applying a final pattern for
 * signed integers and decimals. IsConst returns true when IsInt, IsFloat or IsString accepts the
 * input.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Drawing.Imaging;
using System.Text.RegularExpressions;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 数学计算帮助类
    /// </summary>
    class MathSdkHelper
    {
        /// <summary>
        /// 判断一个字符串是否为合法数字(指整数和小数)
        /// </summary>
        /// <param name="strNumber">源字符串</param>
        /// <returns>合法数字返回true（正整数|正浮点|负整数|负浮点）</returns>
        public static bool IsNumber(String strNumber)
        {
            if (null == strNumber)
            {
                // Only IsNumber checks for null. The other methods pass null on to Regex.IsMatch,
                // which throws ArgumentNullException.
                return false;
            }

            //判断是否含有非数字字符
            Regex notNumberReg = new Regex("[^0-9.-]");

            //判断字符中是否含有多个小数点或者横杠
            bool flag1 = new Regex("[0-9]*[.][0-9]*[.][0-9]*").IsMatch(strNumber);
            // Two dots, as in "1.2.3", set flag1, and two hyphens, as in "1--2", set flag2. Either
            // one rejects the string before the final pattern is applied.
            bool flag2 = new Regex("[0-9]*[-][0-9]*[-][0-9]*").IsMatch(strNumber);

            //判断字符中是否含有非数字字符，同时字符中是否含有多个小数点或者横杠
            if (notNumberReg.IsMatch(strNumber) || flag1 || flag2)
            {
                return false;
            }

            //判断字符的合法性
            string strIsDoubleString = "^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$";
            string strIsIntString = "^[-]?[0-9]+$";
            // The string must start with a digit, "-", or ".", and it must end in a digit. For
            // example, ".5" and "-3.5" pass, "5." fails, and "" fails.
            Regex regularExp = new Regex("(" + strIsDoubleString + ")|(" + strIsIntString + ")");//合法的正负浮点数、正负整数

            return regularExp.IsMatch(strNumber);
        }

        /// <summary>
        /// 检测输入是否为常量，包括全是数字的字符串
        /// </summary>
        /// <param name="strNumber">输入，源字符串</param>
        /// <returns>true 是常量; false 不是常量</returns>
        public static bool IsConst(String strNumber)
        {
            // IsString accepts the empty string, so "" counts as a constant, and so does plain
            // text such as "abc".
            if (IsInt(strNumber) == true
                || IsFloat(strNumber) == true
                || IsString(strNumber) == true)
            {
                //常量
                return true;
            }
            else
            {
                //不是常量
                return false;
            }
        }

        /// <summary>
        /// 检测是否是int类型
        /// </summary>
        /// <param name="strValue">源字符串，输入</param>
        /// <returns>true 是int类型; false 不是int类型</returns>
        public static bool IsInt(String strValue)
        {
            // A leading "+" is allowed here, so "+7" passes this check, although IsNumber rejects
            // it because "+" is not one of its allowed characters.
            Regex sampleRegex = new Regex(@"^[-+]?[0-9]+$"); //整数

            return sampleRegex.IsMatch(strValue);
        }

        /// <summary>
        /// 检测是否为浮点型数据
        /// </summary>
        /// <param name="strValue">源字符串，输入</param>
        /// <returns>true 是浮点类型; false 不是浮点类型</returns>
        public static bool IsFloat(String strValue)
        {
            // Integers also pass, and so does a trailing dot: "12." and "+1.5" are true, while
            // ".5" is false because a digit must come first.
            Regex sampleRegex = new Regex(@"^([-+]?[0-9]+)([.]?[0-9]*)$"); //浮点数

            return sampleRegex.IsMatch(strValue);

        }

        /// <summary>
        /// 检测是否是字符串，只要不包含空格、非ASC数字等其他字符，就为字符串
        /// </summary>
        /// <param name="strValue">源字符串，输入</param>
        /// <returns>true 字符串; false 非字符串</returns>
        public static bool IsString(String strValue)
        {
            Regex sampleRegex = new Regex("^[-A-Za-z0-9\u4e00-\u9fa5_,]*$");//以-|A-Z|a-z|0-9|_|中英文逗号构成的字符串

            return sampleRegex.IsMatch(strValue);
        }
    }
}
