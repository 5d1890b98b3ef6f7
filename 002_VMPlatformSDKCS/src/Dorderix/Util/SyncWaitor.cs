/*
 * Blocks the calling thread until a flag set by a platform callback turns true. The flag is read
 * with a volatile read each round; waits that respond to the UI pump the message queue between
 * rounds when called on an STA (UI) thread.
 */
using System.Diagnostics;
using System.Threading;

namespace Dorderix.Util
{
    public static class SyncWaitor
    {
        /// <summary>
        /// 等待标志置位，期间响应界面消息
        /// </summary>
        public static void Wait(ref bool flag)
        {
            while (!Volatile.Read(ref flag))
            {
                Pause(10, true);
            }
        }

        /// <summary>
        /// 以1毫秒粒度等待标志置位
        /// </summary>
        public static void PrecisionWait(ref bool flag, bool bIsRespondToUI)
        {
            while (!Volatile.Read(ref flag))
            {
                Pause(1, bIsRespondToUI);
            }
        }

        /// <summary>
        /// 等待flags[index]置位，最多nTimeout毫秒
        /// </summary>
        public static void PrecisionWait(bool[] flags, uint index, uint nTimeout, bool bIsRespondToUI)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!Volatile.Read(ref flags[index]) && watch.ElapsedMilliseconds < nTimeout)
            {
                Pause(1, bIsRespondToUI);
            }
        }

        /// <summary>
        /// 等待标志置位，不响应界面消息
        /// </summary>
        public static void SyncWait(ref bool flag)
        {
            while (!Volatile.Read(ref flag))
            {
                Pause(1, false);
            }
        }

        private static void Pause(int milliseconds, bool respondToUI)
        {
            if (respondToUI && ApartmentState.STA == Thread.CurrentThread.GetApartmentState())
            {
                System.Windows.Forms.Application.DoEvents();
            }
            Thread.Sleep(milliseconds);
        }
    }
}
