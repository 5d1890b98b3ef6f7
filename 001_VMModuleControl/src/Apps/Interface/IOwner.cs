namespace Apps.Interface
{
    /// <summary>
    /// A parameter editor told which window hosts it.
    /// </summary>
    public interface IOwner
    {
        object Owner { get; set; }
    }
}
