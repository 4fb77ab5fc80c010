namespace Qualara.Core.Contract.Config
{
    /// <summary>
    /// Configuration values by key; read them with KeyValueConfigurationExtensions.
    /// </summary>
    public interface IKeyValueConfiguration
    {
        IReadOnlyDictionary<string, string> Dictionary { get; }
    }
}
