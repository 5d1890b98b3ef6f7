namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 字节数组变量值
    /// </summary>
    public class ByteArrayData
    {
        public byte[] ByteData { get; set; }
    }

    /// <summary>
    /// int数组变量值
    /// </summary>
    public class IntDataArray
    {
        public int[] IntVal { get; set; }
    }

    /// <summary>
    /// float数组变量值
    /// </summary>
    public class FloatDataArray
    {
        public float[] FloatVal { get; set; }
    }
}
