/*
 * Works with the platform machine through ServerSDKAPI calls on the SDK handle. It moves files by
 * FTP to and from a remote folder that is unique per test run, turns a local byte array into a
 * module's file parameter and writes it back out, sets and changes the login password, and sets
 * logging and version flags. It also reads the last-error text, which is kept per thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// The platform machine through ServerSDKAPI: FTP (served by the stand-in from its local folder), files between
    /// the client and the platform, the login password, logs, the last error and versions.
    /// </summary>
    public class ServerTests
    {
        /// <summary>
        /// The code the password calls return for a wrong password.
        /// </summary>
        private const int WrongPassword = unchecked((int)0xE0000008);

        /// <summary>
        /// Checks that the SDK singleton exists before returning the shared handle that the API
        /// calls take.
        /// </summary>
        private static IntPtr Handle
        {
            get
            {
                Assert.NotNull(ServerSDKManager.serverSDKManager);
                return CVmObjectBase.mhandle;
            }
        }

        /// <summary>
        /// A new, uniquely named temporary folder for each call.
        /// </summary>
        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void FilesGoUpAreListedRenamedAndComeBackDown()
        {
            IntPtr h = Handle;
            string local = NewFolder(), remote = "/" + Guid.NewGuid().ToString("N") + "/", uploaded = remote;
            Directory.CreateDirectory(Path.Combine(local, "up", "sub"));
            File.WriteAllText(Path.Combine(local, "up", "sub", "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(local, "b.txt"), "beta");
            Assert.True(ServerSDKAPI.FtpInit(h, "127.0.0.1", 21, "user", "pw"));
            // Uploading to a path under a folder that does not exist yet; the listing below shows
            // models/ on the remote side.
            Assert.True(ServerSDKAPI.FtpUploadFile(h, Path.Combine(local, "b.txt"), remote + "models/b.txt"));
            // Given a folder, this overload uploads into it and writes back the full remote path,
            // which begins with "/root".
            Assert.True(ServerSDKAPI.FtpUploadFile(h, Path.Combine(local, "b.txt"), ref uploaded));
            Assert.Equal("/root" + remote + "b.txt", uploaded);
            // Moves b.txt into models as c.txt, so models then holds b.txt and c.txt, which is the
            // file count of 2 checked below.
            Assert.True(ServerSDKAPI.FtpRename(h, remote + "b.txt", remote + "models/c.txt"));
            Assert.True(ServerSDKAPI.FtpCheckFileName(h, remote + "models/c.txt"));
            Assert.True(ServerSDKAPI.FtpUploadDir(h, Path.Combine(local, "up"), remote + "up"));

            int length = 0;
            byte[] names = null;
            // The first call, with a null buffer, gets the length; the second fills a buffer of
            // that size.
            Assert.True(ServerSDKAPI.FtpRemoteList(h, remote, ref length, ref names, true));
            names = new byte[length];
            Assert.True(ServerSDKAPI.FtpRemoteList(h, remote, ref length, ref names, true));
            // Names are newline-separated and directories end in "/"; they are sorted so that the
            // listing order does not matter.
            Assert.Equal(new[] { "models/", "up/" }, Encoding.UTF8.GetString(names).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(n => n));
            ImvsSdkDefine.FTP_REMOTE_FILE_LIST_INFO files = new ImvsSdkDefine.FTP_REMOTE_FILE_LIST_INFO();
            Assert.True(ServerSDKAPI.FtpRemoteFileList(h, remote + "models", ref files));
            Assert.Equal(2, files.FileNum);

            // Downloading a folder recreates its subfolders locally.
            Assert.True(ServerSDKAPI.FtpDownloadDir(h, Path.Combine(local, "down"), remote + "up"));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(local, "down", "sub", "a.txt")));
            Assert.True(ServerSDKAPI.FtpDownloadFile(h, Path.Combine(local, "c.txt"), remote + "models/c.txt"));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(local, "c.txt")));
            Assert.True(ServerSDKAPI.FtpRemoveFile(h, remote + "models/c.txt"));
            // Creates nested folders in one call, then removes the inner one.
            Assert.True(ServerSDKAPI.FtpCreatDir(h, remote + "empty/inner"));
            Assert.True(ServerSDKAPI.FtpRemoveDir(h, remote + "empty/inner"));
        }

        [Fact]
        public void ALocalFileBecomesTheModulesBinaryParameterAndIsWrittenBack()
        {
            IntPtr h = Handle;
            uint module = GlobalTests.AddModule(ServerSDKManager.serverSDKManager.mProcessManager.SyncAddOneProcess("Files").nProcessID, "IMVSFeatureMatchModu", "Match");
            byte[] model = { 1, 2, 3, 250 };
            int length = 0;
            // With a zero pointer, the call returns 0 without writing a platform path.
            Assert.Equal(0, ServerSDKAPI.SetFilePathFromWindows(h, model, "ModelFile", module, IntPtr.Zero, ref length));
            IntPtr buffer = Marshal.AllocHGlobal(256);
            try
            {
                // The buffer receives the ANSI path of a platform file holding the model bytes.
                Assert.Equal(0, ServerSDKAPI.SetFilePathFromWindows(h, model, "ModelFile", module, buffer, ref length));
                string platformFile = Marshal.PtrToStringAnsi(buffer);
                Assert.Equal(model, File.ReadAllBytes(platformFile));
                // Writes the file into a new folder and overwrites the buffer with the local path;
                // the platform file is then gone.
                Assert.Equal(0, ServerSDKAPI.GenerateFileToWindows(h, NewFolder(), "ModelFile", module, buffer));
                Assert.Equal(model, File.ReadAllBytes(Marshal.PtrToStringAnsi(buffer)));
                Assert.False(File.Exists(platformFile));
            }
            finally
            {
                // The unmanaged buffer is freed even when an assertion fails.
                Marshal.FreeHGlobal(buffer);
            }
            Assert.Equal(0, ServerSDKAPI.StartupVmFrontendWindowOnLinux("127.0.0.1"));
        }

        [Fact]
        public void TheLoginPasswordIsSetOnceThenChangedWithTheOldOne()
        {
            uint waitingTime = 2;
            // Status 0 before any password has been set; waitingTime is passed by ref.
            Assert.Equal(0, ServerSDKAPI.CheckServerPasswordStatus("127.0.0.1", 8000, ref waitingTime));
            Assert.Equal(0, ServerSDKAPI.SetServerPassword("127.0.0.1", 8000, "first"));
            Assert.Equal(WrongPassword, ServerSDKAPI.CheckServerPasswordStatus("127.0.0.1", 8000, ref waitingTime));
            // Changing the password needs the current one; a misspelled old password gets the
            // wrong-password code.
            Assert.Equal(WrongPassword, ServerSDKAPI.ModifyServerPassword("frist", "second"));
            Assert.Equal(0, ServerSDKAPI.ModifyServerPassword("first", "second"));
        }

        [Fact]
        public void LogsAndVersionsAreSetAndEachThreadHasItsLastError()
        {
            IntPtr h = Handle;
            Assert.Equal(0, ServerSDKAPI.IMVS_SetLogConfig(h, ImvsSdkDefine.IMVS_LOG_LEVEL.IMVS_LOG_LEVEL_DEBUG, true));
            Assert.Equal(0, ServerSDKAPI.IMVS_VersionUpgradeFlag(h, true));
            ImvsSdkDefine.IMVS_ALGORITHM_VERSION_INFO versions = new ImvsSdkDefine.IMVS_ALGORITHM_VERSION_INFO();
            Assert.Equal(0, ServerSDKAPI.GetAlgorithmVersion(ref versions));
            // A failing FTP check sets the calling thread's last-error text.
            Assert.False(ServerSDKAPI.FtpCheckFileName(h, "/" + Guid.NewGuid().ToString("N") + "/none.txt"));
            Assert.Equal("No object with this id or name.", ServerSDKAPI.IMVS_GetLastError());
            string other = null;
            // A new thread has made no failing call, so its last error reads "Success.", which
            // shows the text is kept per thread.
            Thread thread = new Thread(() => other = ServerSDKAPI.IMVS_GetLastError());
            thread.Start();
            thread.Join();
            Assert.Equal("Success.", other);
        }
    }
}
