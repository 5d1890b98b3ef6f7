/*
 * Data for an array-sort pattern-match dialog: a lazily created point list, a sequence list with
 * an enable flag, a point count and a copy-buffer skip flag.
 */
using System.Collections.Generic;

namespace VM.ModuleControl
{
    using Apps.Data.ShapeDefine;

    public class ArraySortPatMatchDialogData: FeaturepatMatch3DDialogDataBase
    {
        private List<PointXYZ> _PointXYZs;
        public List<PointXYZ> PointXYZs
        {
            // The getter creates an empty list on first read, so reads never return null, though
            // the setter can still store null.
            get
            {
                if (this._PointXYZs==null)
                {
                    this._PointXYZs= new List<PointXYZ>();
                }
                return this._PointXYZs;
            }
            set
            {
                this._PointXYZs = value;
            }
        }

        public List<int> SeqList;

        public bool IsSeqEnable = true;

        public int pointCount = 0;
        public bool IsCopyBufferSkip = false;
    }
}
