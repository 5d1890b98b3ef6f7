/*
 * Exercises the connection that ServerSDKManager.serverSDKManager opens to the platform. The
 * handle and the SDK-mode flag live in static members of CVmObjectBase, shared by every test in
 * the process. The tests destroy a handle and check that calls then fail with one error code until
 * ReconnectServer is called. They also check which mode each reconnect leaves the connection in.
 * The case without a ServerSetting runs in a separate AppDomain with an empty configuration, so
 * its statics do not touch the main domain. ErrorOf and WriteSolution come from SolutionTests
 * through the static using.
 */
using System;
using System.IO;
using Xunit;
using static VM.PlatformSDKCS.Tests.SolutionTests;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Connection to the platform: handle creation with and without ServerSetting, release and reconnection.
    /// </summary>
    public class ConnectTests
    {
        [Fact]
        public void ConnectsWithServerSetting()
        {
            // Reaching the singleton connects, so the manager and handle exist. With the test
            // configuration the connection is not in SDK mode.
            Assert.NotNull(ServerSDKManager.serverSDKManager.mSolutionManager);
            Assert.NotEqual(IntPtr.Zero, CVmObjectBase.mhandle);
            Assert.False(CVmObjectBase.GetIsSDKMode());
        }

        [Fact]
        public void ConnectsWithoutServerSettingInItsOwnDomain()
        {
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration />");
            // The new domain loads assemblies from the same folder but reads the empty
            // configuration, which has no ServerSetting.
            AppDomain domain = AppDomain.CreateDomain("NoServerSetting", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                // The callback runs inside the other domain. Its result comes back through domain
                // data, because statics are not shared across domains.
                domain.DoCallBack(ConnectAndRelease);
                Assert.Equal(true, domain.GetData("connected"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void ConnectAndRelease()
        {
            ServerSDKManager sdk = ServerSDKManager.serverSDKManager;
            // Without ServerSetting, the connection must be in SDK mode and have a handle.
            AppDomain.CurrentDomain.SetData("connected", CVmObjectBase.GetIsSDKMode() && CVmObjectBase.mhandle != IntPtr.Zero);
            // The handle is released before the domain is unloaded.
            sdk.mVmInterfaceManager.DestoryHandle();
        }

        [Fact]
        public void DestroyedHandleFailsUntilReconnected()
        {
            ServerSDKManager sdk = ServerSDKManager.serverSDKManager;
            int loaded = 0;
            ModuleSolutionLoadEndCallBack onLoaded = info => loaded++;
            // Subscribed before the handle is destroyed, so the count also shows whether the
            // subscription survives reconnecting.
            sdk.mSolutionManager.OnSolutionLoadEndCallBack += onLoaded;
            sdk.mVmInterfaceManager.DestoryHandle();
            // With the handle gone, even closing a solution fails, with 0xE0000006.
            Assert.Equal(unchecked((int)0xE0000006), ErrorOf(() => sdk.mSolutionManager.CloseSolution()));

            int waitingTime = 0;
            // Reconnecting without an address succeeds and, as the last assertion shows, puts the
            // connection in SDK mode.
            Assert.Equal(0u, CVmObjectBase.ReconnectServer(null, ref waitingTime));
            bool sdkMode = CVmObjectBase.GetIsSDKMode();
            sdk.mSolutionManager.LoadSolution(WriteSolution(), "");
            // Reconnecting with an address succeeds and leaves SDK mode.
            Assert.Equal(0u, CVmObjectBase.ReconnectServer("127.0.0.1:8000", ref waitingTime));
            sdk.mSolutionManager.LoadSolution(WriteSolution(), "");
            // Unsubscribed before the assertions, so a failure does not leave the counter attached
            // for later tests.
            sdk.mSolutionManager.OnSolutionLoadEndCallBack -= onLoaded;
            // Both loads after reconnecting raised the load-end callback.
            Assert.Equal(2, loaded);
            Assert.Equal(new[] { true, false }, new[] { sdkMode, CVmObjectBase.GetIsSDKMode() });
        }
    

        [Fact]
        public void DestroyedThirdHandleFailsUntilReconnected()
        {
            ServerSDKManager sdk = ServerSDKManager.serverSDKManager;
            // Destroying the third handle breaks calls with the same error as destroying the main
            // one.
            sdk.mVmInterfaceManager.DestoryThirdHandle();
            Assert.Equal(unchecked((int)0xE0000006), ErrorOf(() => sdk.mSolutionManager.CloseSolution()));
            int waitingTime = 0;
            // A reconnect without an address restores the calls.
            Assert.Equal(0u, CVmObjectBase.ReconnectServer(null, ref waitingTime));
            sdk.mSolutionManager.CloseSolution();
        }
    }
}
