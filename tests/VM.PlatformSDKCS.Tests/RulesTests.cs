/*
 * Checks SDK helpers that work on their own, without the platform: UTF-8 and hex text conversion,
 * IO-name wrapping, IPv4 address conversion, copying module ids into native memory, and deep
 * copying of objects holding lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// The SDK's own rules that run without the platform.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void StringUtilPadsTrimsAndFixesLengths()
        {
            // A zero byte follows the UTF-8 bytes as terminator; given an empty byte array
            // instead, no terminator is added.
            Assert.Equal(new byte[] { 0x61, 0x62, 0 }, StringUtil.UTF8GetBytesPadZero("ab"));
            Assert.Empty(StringUtil.UTF8GetBytesPadZero(new byte[0]));
            // Shorter text is padded with zeros up to the length and longer text is cut; a null
            // string gives null.
            Assert.Equal(new byte[] { 0x61, 0, 0 }, StringUtil.UTF8GetFixLenBytes("a", 3));
            Assert.Equal(new byte[] { 0x61, 0x62 }, StringUtil.UTF8GetFixLenBytes("abc", 2));
            Assert.Null(StringUtil.UTF8GetFixLenBytes(null, 2));
            // Trailing zero bytes are dropped, but a zero between characters stays in the string.
            Assert.Equal("a\0b", StringUtil.UTF8GetString(new byte[] { 0x61, 0, 0x62, 0, 0 }));
            // The count includes the terminator, except for an empty string, which counts 0.
            Assert.Equal(3, StringUtil.GetByteCountWithZero("ab"));
            Assert.Equal(0, StringUtil.GetByteCountWithZero(""));
        }

        [Fact]
        public void StringUtilConvertsHexAndRejectsBadText()
        {
            // Each byte becomes two uppercase hex digits.
            Assert.Equal("0AFF", StringUtil.ByteGetHexString(new byte[] { 0x0A, 0xFF }));
            byte[] bytes = new byte[] { 1 };
            // Either letter case is accepted, and on success the array is replaced with the
            // decoded bytes.
            Assert.True(StringUtil.CheckByteString("0aFF", ref bytes));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, bytes);
            byte[] kept = new byte[] { 7 };
            // Odd length, non-hex characters and empty text all give false and leave the array as
            // it was.
            Assert.False(StringUtil.CheckByteString("abc", ref kept));
            Assert.False(StringUtil.CheckByteString("zz", ref kept));
            Assert.False(StringUtil.CheckByteString("", ref kept));
            Assert.Equal(new byte[] { 7 }, kept);
        }

        [Fact]
        public void RepairIoNameWrapsUnlessBothEndsHavePercent()
        {
            Assert.Equal("%x%", StringUtil.RepairIoName("x"));
            // A name is left as it is only when it both starts and ends with "%"; a single "%"
            // counts as both ends, and empty text throws.
            Assert.Equal("%%x%", StringUtil.RepairIoName("%x"));
            Assert.Equal("%x%", StringUtil.RepairIoName("%x%"));
            Assert.Equal("%", StringUtil.RepairIoName("%"));
            Assert.Throws<InvalidOperationException>(() => StringUtil.RepairIoName(""));
        }

        [Fact]
        public void IpAddressRoundTripsWithFirstPartHighest()
        {
            Assert.Equal(0x7F000001u, IPAddrConvert.StringToInt("127.0.0.1"));
            Assert.Equal("192.168.1.20", IPAddrConvert.IntToString(IPAddrConvert.StringToInt("192.168.1.20")));
        }

        [Fact]
        public void ModuleIdListCopiesIdsToNativeMemoryUntilDisposed()
        {
            var list = new ImvsSdkDefine.IMVS_MODULE_ID_LIST { nNum = 2, anModuleId = new uint[] { 5, 0xFFFFFFFF } };
            // The returned object owns the native copy, so the ids are read inside the using
            // block, before disposal frees them.
            using (list.CoverToExList(out ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX ex))
            {
                Assert.Equal(2, ex.nNum);
                Assert.Equal(5, Marshal.ReadInt32(ex.pnModuleId));
                // Ids are 4 bytes apart, and 0xFFFFFFFF read as a signed int is -1.
                Assert.Equal(-1, Marshal.ReadInt32(ex.pnModuleId, 4));
            }
            // With no ids array, the copy has count 0 and a zero pointer.
            var empty = new ImvsSdkDefine.IMVS_MODULE_ID_LIST();
            using (empty.CoverToExList(out ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX none))
            {
                Assert.Equal(0, none.nNum);
                Assert.Equal(IntPtr.Zero, none.pnModuleId);
            }
        }

        public class Listed
        {
            public List<string> Names = new List<string>();
            /// <summary>
            /// Left null when not set, unlike Names.
            /// </summary>
            public List<int> Sizes;
        }

        [Fact]
        public void DeepCopyKeepsListsOfValuesAndFillsListsTheCopyLacks()
        {
            // The copy must hold equal list contents for both the initialized list and the one set
            // after construction.
            Listed copy = (Listed)MemoryHelper.DeepCopyObject(new Listed { Names = { "a" }, Sizes = new List<int> { 1, 2 } });
            Assert.Equal(new[] { "a" }, copy.Names);
            Assert.Equal(new[] { 1, 2 }, copy.Sizes);
        }
    }
}
