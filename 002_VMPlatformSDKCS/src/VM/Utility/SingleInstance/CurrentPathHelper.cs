/*
 * One shared instance reports whether the configuration lacks ServerSetting and gives the
 * directory the program runs from.
 */
using System;

namespace VM.Utility.SingleInstance
{
    public class CurrentPathHelper
    {
        /// <summary>
        /// Built once when the class is first used; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly CurrentPathHelper instance = new CurrentPathHelper();

        private CurrentPathHelper()
        {
        }

        public static CurrentPathHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// SDK模式：配置中没有ServerSetting（与CVmObjectBase选择IMVS_PF_CreateHandle的条件相同）
        /// </summary>
        public bool IsSDKMode
        {
            // Read from the configuration on every access, not cached.
            get { return null == ConfigurationHelper.GetConfig("ServerSetting"); }
        }

        /// <summary>
        /// 运行程序所在目录，以路径分隔符结尾
        /// </summary>
        public string GetCurrentPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
