/*
 * Returns the string resource of the current WPF application for a key, or the key itself when
 * there is no application, no string resource or an error.
 */
using System;
using System.Runtime.CompilerServices;

namespace Apps.Localization
{
    public static class AppLocalizationService
    {
        /// <summary>
        /// 取本地化文本：查找WPF应用程序资源中以key为键的字符串；未找到（或无WPF应用程序）时返回key本身
        /// </summary>
        public static string GetLang(string key)
        {
            try
            {
                return FindResource(key) ?? key;
            }
            catch (Exception)
            {
                return key;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindResource(string key)
        {
            System.Windows.Application application = System.Windows.Application.Current;
            // A missing key and a resource that is not a string both give null here, which GetLang
            // turns into the key.
            return null == application ? null : application.TryFindResource(key) as string;
        }
    }
}
