/*
 * Keeps one process-wide instance, built by the static constructor, which creates seven manager
 * objects and exposes them as public fields.
 */
using System;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 服务端SDK
    /// </summary>
    public class ServerSDKManager
    {
        #region SDK

        /// <summary>
        /// Starts as IntPtr.Zero and is never set in this class; it is protected, so derived
        /// classes can reach it.
        /// </summary>
        protected IntPtr _SDKHandle = IntPtr.Zero;

        private static readonly ServerSDKManager m_SdkManager;

        public static ServerSDKManager serverSDKManager
        {
            get { return m_SdkManager; }
        }

        /// <summary>
        /// The runtime runs this once, before the first access to serverSDKManager, so the getter
        /// does not return null.
        /// </summary>
        static ServerSDKManager()
        {
            m_SdkManager = new ServerSDKManager();
        }

        public ModuleManager mModuleManager;
        public ProcessManager mProcessManager;
        public SolutionManager mSolutionManager;
        public GlobalModuleManager mGlobalModuleManager;
        public VmInterfaceManager mVmInterfaceManager;
        public CollectionManager mCollectionManager;
        public ModuleResultManager mModuleResultManager;

        /// <summary>
        /// Private, so the static constructor builds the only instance, and all seven managers are
        /// created then, not on first use.
        /// </summary>
        private ServerSDKManager()
        {
            mModuleManager = new ModuleManager();
            mProcessManager = new ProcessManager();
            mSolutionManager = new SolutionManager();
            mGlobalModuleManager = new GlobalModuleManager();
            mVmInterfaceManager = new VmInterfaceManager();
            mCollectionManager = new CollectionManager();
            mModuleResultManager = new ModuleResultManager();
        }

   
        #endregion
    }
}
