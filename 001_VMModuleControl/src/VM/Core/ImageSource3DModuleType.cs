namespace VM.Core
{
    /// <summary>
    /// IO names of a 3D image source module.
    /// </summary>
    public enum ImageSource3DModuleType
    {
        SourceImage,
    }
}
