/*
 * Reads values from the running program's appSettings through System.Configuration's
 * ConfigurationManager.
 */
using System.Configuration;

namespace VM.Utility
{
    public static class ConfigurationHelper
    {
        /// <summary>
        /// 读取运行程序配置文件appSettings中的值，键不存在时返回null
        /// </summary>
        public static string GetConfig(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
