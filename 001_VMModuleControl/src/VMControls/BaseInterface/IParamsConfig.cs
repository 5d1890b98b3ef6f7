namespace VMControls.BaseInterface
{
    /// <summary>
    /// A module's parameters. The indexer reads values as text and takes text or bytes, which
    /// also carries commands to the module (for example "ClearCandidate").
    /// </summary>
    public interface IParamsConfig
    {
        string XmlPath { get; }

        dynamic this[string name] { get; set; }
    }
}
