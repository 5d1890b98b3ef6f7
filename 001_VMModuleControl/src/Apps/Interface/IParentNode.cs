namespace Apps.Interface
{
    /// <summary>
    /// A parameter editor told which parameter node it edits.
    /// </summary>
    public interface IParentNode
    {
        object GetParentNode();

        void SetParentNode(object parentNode);
    }
}
