using System.Collections;
using Dorderix.Xml;
using VMControls.Interface;

namespace Apps.XmlParser
{
    /// <summary>
    /// One displayed value of a module, such as its input image.
    /// </summary>
    public class Object : BaseNode
    {
        public string Name;

        /// <summary>
        /// Kind of value, for example "image" or "pixelinfoimage".
        /// </summary>
        public string Type;

        internal ParamRoot Root;

        public string TypeA
        {
            get { return Type; }
        }

        public object GetValue()
        {
            return GetValue(uint.MaxValue, -1, null);
        }

        /// <summary>
        /// Reads the value named Name from the owner module's parameters; index 0 or more picks one
        /// element of a list value. Null without an owner module.
        /// </summary>
        public object GetValue(uint runIndex, int index, object param)
        {
            IVmModule module = Root?.Owner as IVmModule;
            object value = module?.Params[Name];
            return index >= 0 && value is IList list ? list[index] : value;
        }
    }
}
