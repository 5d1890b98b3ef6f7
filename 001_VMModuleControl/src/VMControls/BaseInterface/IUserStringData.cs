/*
 * Named text values, read and written through a string-keyed indexer.
 */
namespace VMControls.BaseInterface
{
    public interface IUserStringData
    {
        string this[string name] { get; set; }
    }
}
