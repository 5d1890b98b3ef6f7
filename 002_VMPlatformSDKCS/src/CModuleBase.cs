/*
 * Abstract base for vision tool modules. Subclasses supply Clone and Dispose, and both
 * constructors do nothing, the copying one included, so copying state is left to each subclass.
 */
using System;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 视觉小工具基类
    /// </summary>
    public abstract class CModuleBase : CVmObjectBase, IBaseTool, IDisposable, ICloneable
    {
        public abstract object Clone();

        public abstract void Dispose();
        public CModuleBase() { }

        public CModuleBase(CModuleBase cOther) { }
        /// <summary>
        /// 获取工具名称
        /// </summary>
        public virtual string Name { get; set; }

    }


}
