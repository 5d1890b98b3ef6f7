/*
 * Declares a disposable tool contract whose only member is a readable and writable Name.
 */
using System;

namespace VM.PlatformSDKCS
{
    public interface IBaseTool : IDisposable
    {
        string Name
        {
            get;
            set;
        }
    }
}
