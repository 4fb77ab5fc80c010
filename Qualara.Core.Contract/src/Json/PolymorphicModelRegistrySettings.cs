/*
 * Process-wide singleton switching the registry between server and client mode; server by default.
 */
namespace Qualara.Core.Contract.Json;

public class PolymorphicModelRegistrySettings
{
    private PolymorphicModelRegistrySettings() { }

    public static readonly PolymorphicModelRegistrySettings Instance = new();

    public bool IsServer { get; set; } = true;
}
