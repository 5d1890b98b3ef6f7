// Declares the namespace imported by CVmObjectBase.cs; none of its types are used here.
namespace VM.Util.IMVSMessageBox
{
}
