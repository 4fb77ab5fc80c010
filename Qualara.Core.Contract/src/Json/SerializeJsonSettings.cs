/*
 * Resolver choice and enum-as-string flag; Default uses the Api resolver with numeric enums.
 */
namespace Qualara.Core.Contract.Json;

public record SerializeJsonSettings(JsonContractResolver ContractResolverSetting, bool SerializeEnumAsString)
{
    public static SerializeJsonSettings Default = new(JsonContractResolver.Api, false);
}
