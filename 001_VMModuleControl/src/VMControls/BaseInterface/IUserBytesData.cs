namespace VMControls.BaseInterface
{
    /// <summary>
    /// Named byte blocks; a missing name reads as null.
    /// </summary>
    public interface IUserBytesData
    {
        byte[] this[string name] { get; set; }
    }
}
