/*
 * Exercises three small helpers: the run-length mask codec, what one OCR filter position sends to
 * the module, and the display labels of enum members. The codec is reached through a nested
 * subclass because its methods are protected. Its output is read back as 32-bit run lengths.
 */
using System;
using Xunit;

namespace VM.ModuleControl.Tests
{
    /// <summary>
    /// The run-length mask codec, reached through a subclass because its methods are protected.
    /// </summary>
    public class CompressMaskDataTests
    {
        private class Codec : CompressMaskData
        {
            public byte[] Pack(byte[] mask, int flagNum) { return NormalToCompressMask(mask, flagNum); }
            public byte[] Unpack(byte[] data, int flagNum) { return CompressToNormalMask(data, flagNum); }
        }

        /// <summary>
        /// Reads the packed bytes as consecutive 32-bit run lengths in machine byte order. The byte
        /// count must be a multiple of four, or the copy is longer than the int array and throws.
        /// </summary>
        private static int[] Runs(byte[] data)
        {
            int[] runs = new int[data.Length / 4];
            Buffer.BlockCopy(data, 0, runs, 0, data.Length);
            return runs;
        }

        [Fact]
        public void MaskRoundTripsThroughRunLengths()
        {
            Codec codec = new Codec();
            byte[] mask = { 0, 1, 1, 0, 0, 1 };
            byte[] packed = codec.Pack(mask, 1);
            // The runs alternate off and on for label 1: one 0, two 1s, two 0s, one 1.
            Assert.Equal(new[] { 1, 2, 2, 1 }, Runs(packed));
            Assert.Equal(mask, codec.Unpack(packed, 1));
        }

        [Fact]
        public void EachLabelIsOnePassStartingWithAnOffRunAndValuesAboveTenLoseTen()
        {
            Codec codec = new Codec();
            // A mask that starts with a set pixel still opens with an off run, here of length
            // zero.
            Assert.Equal(new[] { 0, 2 }, Runs(codec.Pack(new byte[] { 1, 1 }, 1)));
            byte[] packed = codec.Pack(new byte[] { 1, 2, 0, 12, 11 }, 2);
            // Two labels give two passes over the whole mask. The passes work on {1,2,0,2,1},
            // because 12 and 11 lose ten. The label-1 pass gives 0,1,3,1. The label-2 pass gives
            // off 1, on 1, off 1, on 1, off 1.
            Assert.Equal(new[] { 0, 1, 3, 1, 1, 1, 1, 1, 1 }, Runs(packed));
            // Unpacking gives the reduced values, so the subtraction of ten does not survive the
            // round trip.
            Assert.Equal(new byte[] { 1, 2, 0, 2, 1 }, codec.Unpack(packed, 2));
            // An empty mask packs and unpacks to an empty array.
            Assert.Empty(codec.Unpack(codec.Pack(new byte[0], 1), 1));
            // Five bytes cannot be read as whole runs, so unpacking throws ArgumentException.
            Assert.Throws<ArgumentException>(() => codec.Unpack(new byte[5], 1));
        }
    }

    /// <summary>
    /// What one position of the OCR character filter sends to the module.
    /// </summary>
    public class OcrFilterTests
    {
        [Fact]
        public void PositionsSendTheirCodeAndCustomSetsTheirCharacters()
        {
            // A plain position sends only its code. Code 6, the custom set, adds a colon and its
            // characters.
            Assert.Equal("3", new OCRFilerItem { FilerData = 3 }.GetMsg(true, "NewVersion"));
            Assert.Equal("6:AB1", new OCRFilerItem { FilerData = 6, CustomString = "AB1" }.GetMsg(true, "NewVersion"));
        }

        [Fact]
        public void OnlyTheCustomCodeHeedsVersionAndCodesAboveSevenThrow()
        {
            // With "OldVersion", code 7 sends just "7" even though it has custom characters.
            Assert.Equal("7", new OCRFilerItem { FilerData = 7, CustomString = "A" }.GetMsg(true, "OldVersion"));
            // Code 6 without characters still sends the colon.
            Assert.Equal("6:", new OCRFilerItem { FilerData = 6 }.GetMsg(true, "NewVersion"));
            // Code 8 is outside the known codes and throws a plain Exception.
            Assert.Throws<Exception>(() => new OCRFilerItem { FilerData = 8 }.GetMsg(false, "NewVersion"));
        }
    }

    /// <summary>
    /// Display labels of enum members.
    /// </summary>
    public class EnumRemarkTests
    {
        [Fact]
        public void RemarksListEachMemberInOrder()
        {
            // Labels come back in the order the members are declared.
            Assert.Equal(new[] { "单一模型", "翻转轴对称模型", "旋转轴对称模型" }, SysEnumExtension.GetRemarks(typeof(ModelSystemType)));
        }

        [Fact]
        public void UnmarkedMembersAndUnknownValuesFallBackToTheirTextAndNonEnumsGiveNone()
        {
            // A member without a remark gives its own name.
            Assert.Equal("LocationModel", ModelTrainStep.LocationModel.GetRemark());
            // A value that names no member gives its number as text.
            Assert.Equal("0", ((PcdCoorType)0).GetRemark());
            // A type that is not an enum gives an empty list, not an exception.
            Assert.Empty(SysEnumExtension.GetRemarks(typeof(int)));
        }
    }
}
