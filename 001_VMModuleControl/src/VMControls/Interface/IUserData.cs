using VMControls.BaseInterface;

namespace VMControls.Interface
{
    /// <summary>
    /// Something that keeps named byte blocks (a module's user data).
    /// </summary>
    public interface IUserData
    {
        IUserBytesData UserData { get; }
    }
}
