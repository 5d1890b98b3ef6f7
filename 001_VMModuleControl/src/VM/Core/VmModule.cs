using System.Collections;
using VMControls.BaseInterface;
using VMControls.Interface;

namespace VM.Core
{
    /// <summary>
    /// The host's module class; it also hands out 3D range images by IO name.
    /// </summary>
    public abstract class VmModule : IVmModule
    {
        public abstract IUserBytesData UserData { get; }

        public abstract string ModuleTypeName { get; }

        public abstract IParamsConfig Params { get; }

        public abstract IEnumerable FrontModules { get; }

        public abstract IVmRangeImageData GetVmIORangeImageValue(string name);
    }
}
