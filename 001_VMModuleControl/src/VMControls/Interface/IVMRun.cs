/*
 * Reports a running state through the single read-only flag IsRunning.
 */
namespace VMControls.Interface
{
    public interface IVMRun
    {
        bool IsRunning { get; }
    }
}
