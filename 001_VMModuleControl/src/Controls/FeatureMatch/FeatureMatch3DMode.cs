/*
 * Data holders for 3D feature matching: a node carries 3D image bytes, pattern-point text and a
 * model with pattern bytes, saved ROIs and a row count.
 */
namespace VM.ModuleControl.Controls.FeatureMatch
{
    using Dorderix.Xml;
    using System.Collections.Generic;
    using VM.Core;

    public class FeaturepatMatch3DSdk : BaseNode
    {
        public byte[] CurrentImage3D = null;
        public string PatternPoints;
        public FeatureMatch3DModel Model = null;
    }
    public class FeatureMatch3DModel : BaseNode
    {
        public byte[] PatternDataBytes = null;
        public List<object> SaveRealRoiList = null;
        public int RowNum;
    }
}
