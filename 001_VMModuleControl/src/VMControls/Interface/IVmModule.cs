using System.Collections;
using VMControls.BaseInterface;

namespace VMControls.Interface
{
    /// <summary>
    /// A module of the host's flow.
    /// </summary>
    public interface IVmModule : IUserData
    {
        string ModuleTypeName { get; }

        IParamsConfig Params { get; }

        /// <summary>
        /// The modules that run before this one.
        /// </summary>
        IEnumerable FrontModules { get; }
    }
}
