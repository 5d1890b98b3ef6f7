using System;

namespace VM.Core
{
    /// <summary>
    /// A 3D range image in unmanaged memory with its intensity image and 3D offsets and scales.
    /// </summary>
    public interface IVmRangeImageData
    {
        IntPtr RangeData { get; }

        int RangeDataLenth { get; }

        int RangeWidth { get; }

        int RangeHeight { get; }

        IVmImageData IntensityImageData { get; }

        int Xoffset { get; }

        int Yoffset { get; }

        int Zoffset { get; }

        float Xscale { get; }

        float Yscale { get; }

        float Zscale { get; }
    }

    public interface IVmImageData
    {
        IntPtr Data { get; }

        int DataLenth { get; }
    }
}
