/*
 * Installs a fallback assembly loader for the current application domain, and only does so when
 * SDK mode is on at the moment the type is first initialized. When the runtime cannot find an
 * assembly, the handler first reuses an already loaded assembly whose full name matches. Otherwise
 * it looks for "<simple name>.dll" in a folder read from the registry, and then in that folder's
 * myLibs subfolder. The folder comes from GetRegistrykeyPath, which falls back to the application
 * base directory. The one instance is created in the static constructor and is exposed through
 * both Instance and GetInstance.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// SDK模式下的程序集加载辅助
    /// </summary>
    public class AssemblyResolveHelper
    {
        /// <summary>
        /// Subkey under HKEY_LOCAL_MACHINE; its default value names the folder searched for DLLs.
        /// </summary>
        private static readonly string _registrykeyPathName;
        private static readonly AssemblyResolveHelper instance;

        public static AssemblyResolveHelper Instance
        {
            get { return instance; }
        }

        public static AssemblyResolveHelper GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Runs once, before the type is first used, so switching SDK mode later neither adds nor
        /// removes the handler.
        /// </summary>
        static AssemblyResolveHelper()
        {
            _registrykeyPathName = "SOFTWARE\\WOW6432Node\\Microsoft\\.NETFramework\\v4.0.30319\\AssemblyFoldersEx\\VisionMaster";
            instance = new AssemblyResolveHelper();
            if (VM.Utility.SingleInstance.CurrentPathHelper.Instance.IsSDKMode)
            {
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            }
        }

        private AssemblyResolveHelper()
        {
        }

        ~AssemblyResolveHelper()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Returning null tells the runtime this handler could not supply the assembly, and the
        /// load then fails as usual.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly result = null;
            AssemblyName assemblyName = new AssemblyName(args.Name);
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (loadedAssemblies == null)
            {
                return result;
            }

            foreach (Assembly loaded in loadedAssemblies)
            {
                // Full display names are compared, so a loaded assembly with the same simple name
                // but a different version does not match.
                if (loaded.FullName.Equals(args.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    result = loaded;
                    break;
                }
            }

            if (result == null)
            {
                string dllPath = GetRegistrykeyPath() + "\\" + assemblyName.Name + ".dll";
                if (File.Exists(dllPath))
                {
                    result = Assembly.LoadFrom(dllPath);
                }
                else
                {
                    // The search folder is read from the registry again here, so this second
                    // candidate is <folder>\myLibs\<name>.dll.
                    string libPath = GetRegistrykeyPath() + "\\myLibs\\" + assemblyName.Name + ".dll";
                    if (File.Exists(libPath))
                    {
                        result = Assembly.LoadFrom(libPath);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return result;
        }

        private static string GetRegistrykeyPath()
        {
            // The base directory is returned unless the registry names an existing directory.
            string path = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;
                if (localMachine != null)
                {
                    RegistryKey subKey = localMachine.OpenSubKey(_registrykeyPathName);
                    if (subKey != null)
                    {
                        // An empty name reads the key's default value; a non-string value keeps
                        // the base directory.
                        object value = subKey.GetValue("");
                        string folder = value as string;
                        if (folder != null)
                        {
                            if (string.IsNullOrWhiteSpace(folder))
                            {
                                subKey.Close();
                                return path;
                            }
                            // A value naming a directory that does not exist is ignored.
                            if (Directory.Exists(folder))
                            {
                                path = folder;
                            }
                        }
                        subKey.Close();
                    }
                    localMachine.Close();
                }
            }
            catch
            {
            }
            // Any exception during the registry read is swallowed, which also leaves the base
            // directory.
            return path;
        }
    }
}
