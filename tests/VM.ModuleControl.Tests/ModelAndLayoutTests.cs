/*
 * Checks how model data is kept and rebuilt. The 3D model and the SDK feature-match data are
 * written to XML and read back. The tests check that runtime types, default values and the root
 * element survive that trip. They also check the setter rules of the HP feature-match parameters,
 * which clamp values, refuse some and raise a rematch. Last, rectangle ROIs are packed into
 * 20-byte native boxes and parsed back. Those tests pin down what the parsers return on short,
 * empty, null or miscounted buffers, and the marshalled sizes of the native records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Apps.XmlParser.ParamTab;
using DorderixPcUI.ImageView;
using VM.ModuleControl.Controls.FeatureMatch;
using Xunit;

namespace VM.ModuleControl.Tests
{
    /// <summary>
    /// Model data written and read back as XML by the model classes.
    /// </summary>
    public class ModelXmlTests
    {
        [Fact]
        public void ExportedThreeDModelFileLoadsBackWithItsRois()
        {
            // The temporary file is removed in the finally block, even when an assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                FeatureMatch3DModel model = new FeatureMatch3DModel { RowNum = 7, PatternDataBytes = new byte[] { 9 } };
                // Sign is set to null on purpose, to check that a null member comes back as null
                // after the round trip.
                model.SaveRealRoiList = new List<object> { new DorderixCoverRoiParameter { Width = 10, Height = 4, Angle = 30, Sign = null } };
                new FeaturepatMatch3DSdk { PatternPoints = "1.5,2;3,4;", Model = model }.Save(file);
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                // LastChild skips the XML declaration and reaches the root element. The root is
                // named after the full type name.
                Assert.Equal("VM.ModuleControl.Controls.FeatureMatch.FeaturepatMatch3DSdk", doc.LastChild.Name);
                FeaturepatMatch3DSdk read = new FeaturepatMatch3DSdk();
                read.loadXmlByString(doc.OuterXml, false);
                Assert.Equal("1.5,2;3,4;", read.PatternPoints);
                // The current 3D image is not part of the saved data, so it is null after loading.
                Assert.Null(read.CurrentImage3D);
                Assert.Equal(7, read.Model.RowNum);
                Assert.Equal(new byte[] { 9 }, read.Model.PatternDataBytes);
                // The ROI list must hold exactly one item, rebuilt as its concrete ROI type and
                // not as a plain object.
                DorderixCoverRoiParameter roi = Assert.IsType<DorderixCoverRoiParameter>(Assert.Single(read.Model.SaveRealRoiList));
                Assert.Equal(new[] { 10d, 4d, 30d }, new[] { roi.Width, roi.Height, roi.Angle });
                Assert.Null(roi.Sign);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SdkDataKeepsRuntimeTypesAndDefaultsAndRejectsAnotherRoot()
        {
            // Both members hold derived data classes. Reading must recreate those runtime types
            // from the XML.
            SDKFeatureMatchData data = new SDKFeatureMatchData
            {
                ModuleModelData = new SDKFeaturetMatchModelData { SDKSetModelName = "Spare2", AddSpareModel_ByteArray = new byte[] { 5 } },
                UserInterfaceData = new SDKFeatureMatchUIData { OtherMask_ByteArray = new byte[] { 0, 1 } }
            };
            SDKFeatureMatchData read = new SDKFeatureMatchData();
            // The text carries an XML declaration, and loadXml takes it as UTF-8 bytes.
            read.loadXml(Encoding.UTF8.GetBytes(data.ToXmlStringWithHead()), true);
            SDKFeaturetMatchModelData model = Assert.IsType<SDKFeaturetMatchModelData>(read.ModuleModelData);
            // SDKClearModelData was never set, yet it reads back as "ClearCandidate", its default
            // value.
            Assert.Equal(new[] { "ClearCandidate", "Spare2" }, new[] { model.SDKClearModelData, model.SDKSetModelName });
            Assert.Equal(new byte[] { 5 }, model.AddSpareModel_ByteArray);
            Assert.Equal(new byte[] { 0, 1 }, read.UserInterfaceData.OtherMask_ByteArray);
            // A byte array left unset stays null after loading.
            Assert.Null(read.UserInterfaceData.PointsData_ByteArray);

            SDKFeaturetMatchModelData partial = new SDKFeaturetMatchModelData();
            // Elements missing from the XML keep their default values. Elements that are present
            // overwrite them.
            partial.loadXmlByString("<VM.ModuleControl.SDKFeaturetMatchModelData><SDKSetModelName>M</SDKSetModelName></VM.ModuleControl.SDKFeaturetMatchModelData>", true);
            Assert.Equal(new[] { "ClearCandidate", "M" }, new[] { partial.SDKClearModelData, partial.SDKSetModelName });
            // XML whose root names a different type is refused with an XmlException.
            Assert.Throws<XmlException>(() => new SDKModelData().loadXmlByString(data.ToXmlStringWithHead(), true));
        }
    }

    /// <summary>
    /// The HP feature-match model's parameter rules.
    /// </summary>
    public class HPModelParameterTests
    {
        [Fact]
        public void PyramidLevelsAndHighThresholdStayInTheirRangesAndRoughCapsFine()
        {
            // The fine level is set to 5 before the rough level changes.
            HPFeaturepatMatchDialogData data = new HPFeaturepatMatchDialogData { FinePyramidscale = 5 };
            data.RoughPyramidscale = 3.74f;
            data.RoughPyramidscale = 21;
            data.FinePyramidscale = 0.5f;
            // The expected 3.7 shows that 3.74 is kept to one decimal and that 21 is refused. The
            // fine level, set to 5, ends at 3, below the rough level.
            Assert.Equal(new[] { 3.7f, 3f }, new[] { data.RoughPyramidscale, data.FinePyramidscale });
            data.HighThreshold = 255;
            data.HighThreshold = 256;
            data.HighThreshold = 0;
            // 255 is accepted, and 256 and 0 both leave it at 255.
            Assert.Equal(255, data.HighThreshold);
        }

        [Fact]
        public void ChainLengthRematchesOnlyWhileResultFilteringIsOn()
        {
            HPFeaturepatMatchDialogData data = new HPFeaturepatMatchDialogData();
            int matches = 0;
            // Counts how many rematches the setters raise.
            data.MatchCommand += () => matches++;
            data.MinChainLen = 6;
            // With the default filtering flag, one change of chain length raises exactly one
            // rematch.
            Assert.Equal(1, matches);
            data.ChainFlag = 0;
            data.MinChainLen = 8;
            // Once ChainFlag is 0, changing the chain length raises no rematch.
            Assert.Equal(1, matches);
        }
    }

    /// <summary>
    /// Rectangle ROIs packed as native boxes, and the parsers of box buffers.
    /// </summary>
    public class BoxLayoutTests
    {
        /// <summary>
        /// Lists the box fields in the order the tests compare them: centre x, centre y, width,
        /// height, angle.
        /// </summary>
        private static float[] Fields(MVBI_BOX_F box)
        {
            return new[] { box.center_x, box.center_y, box.width, box.height, box.angle };
        }

        /// <summary>
        /// Builds a 4-byte count followed by zeroed space for the given number of 20-byte boxes
        /// plus extra bytes. The count does not have to match the space.
        /// </summary>
        private static byte[] Counted(int count, int boxes, int extra)
        {
            return BitConverter.GetBytes(count).Concat(new byte[boxes * 20 + extra]).ToArray();
        }

        [Fact]
        public void RoiBufferHoldsOneBoxThatTheParserReadsBack()
        {
            DorderixCoverRoiParameter roi = new DorderixCoverRoiParameter { Width = 10, Height = 4, CenterX = 5, CenterY = 2, Angle = 30 };
            // The ROI buffer starts with a count, so the counted parser reads it back as a single
            // box.
            MVBI_BOX_F box = Assert.Single(MVBI_BOX_F.GetBoxesWithNum(ModuleCommonMethodMgr.Instance.GetRoiBuffer(roi)));
            Assert.Equal(new[] { 5f, 2f, 10f, 4f, 30f }, Fields(box));
        }

        [Fact]
        public void NoRoiCoversTheImageAndBareBoxesFillWhatFits()
        {
            // With no ROI, the box covers the whole 640×480 image: 20 bytes, centred at 320,240,
            // with no angle.
            byte[] whole = ModuleCommonMethodMgr.Instance.GetOneRoiBuffer(null, 640, 480);
            Assert.Equal(20, whole.Length);
            // The extra 19 bytes are too few for a second 20-byte box, so only one box is parsed.
            Assert.Equal(new[] { 320f, 240f, 640f, 480f, 0f }, Fields(Assert.Single(MVBI_BOX_F.GetBoxesWithoutNum(whole.Concat(new byte[19]).ToArray()))));
            // Fewer than 20 bytes give an empty array, but zero bytes give null.
            Assert.Empty(MVBI_BOX_F.GetBoxesWithoutNum(new byte[19]));
            Assert.Null(MVBI_BOX_F.GetBoxesWithoutNum(new byte[0]));
        }

        [Fact]
        public void CountedBuffersNeedRoomForEveryCountedBox()
        {
            // Three spare bytes after two counted boxes are allowed.
            Assert.Equal(2, MVBI_BOX_F.GetBoxesWithNum(Counted(2, 2, 3)).Length);
            // A count of 3 with room for only 2 boxes gives null, and so does a negative count.
            Assert.Null(MVBI_BOX_F.GetBoxesWithNum(Counted(3, 2, 0)));
            Assert.Null(MVBI_BOX_F.GetBoxesWithNum(Counted(-1, 2, 0)));
            // Three bytes cannot hold the 4-byte count, so the result is null.
            Assert.Null(MVBI_BOX_F.GetBoxesWithNum(new byte[3]));
            Assert.Null(MVBI_BOX_F.GetBoxesWithNum(null));
        }

        [Fact]
        public void NativeRecordsHaveTheSizesTheAlgorithmsUse()
        {
            // These sizes must match the native records. Changing a field would shift every
            // marshalled offset.
            Assert.Equal(20, ModuleDefine.RECT_ROI_SIZE);
            Assert.Equal(104, Marshal.SizeOf(typeof(PATTERNRES)));
            Assert.Equal(20, Marshal.SizeOf(typeof(FEATURE_MATCH_HEAD)));
            Assert.Equal(28, Marshal.SizeOf(typeof(OUTLINE_POINT_INFO)));
        }
    }
}
